using System.Drawing;

namespace RTRSP2
{
    public class Überlagerung_Explosion : Überlagerung
    {
        public Überlagerung_Explosion(Point position)
            : base("Explosion", 0, position)
        {
        }
    }
}
