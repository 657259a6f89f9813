using System.Windows.Forms;

namespace RTRSP2
{
    /// <summary>
    /// Ein Steuerelement, das ein Spiel darstellt.
    /// </summary>
    public class Darstellung : UserControl
    {
        public Spiel Spiel { get; set; }
    }
}
