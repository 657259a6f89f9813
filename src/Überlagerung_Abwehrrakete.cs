using System.Drawing;

namespace RTRSP2
{
    public class Überlagerung_Abwehrrakete : Überlagerung
    {
        public Überlagerung_Abwehrrakete(Spielfeld spielfeld, Point position)
            : base(spielfeld, "Abwehrrakete", 0, position)
        {
        }
    }
}
