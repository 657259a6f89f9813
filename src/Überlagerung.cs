using System.Drawing;

namespace RTRSP2
{
    /// <summary>
    /// Ein Bild, das über die Karte gezeichnet wird (Raketen, Rauch, Explosionen).
    /// Die Position ist in globalen Pixeln (Spielfeld) oder relativ zum Objekt (Objektdarstellung).
    /// </summary>
    public class Überlagerung
    {
        private Spielfeld spielfeld;

        public string Name { get; private set; }
        public int Bild { get; set; }
        public Vector Position { get; set; }
        public float Drehung { get; set; }
        public bool Zum_löschen_markiert { get; private set; }

        public Überlagerung(Spielfeld spielfeld, string name, int bild, Point position)
            : this(name, bild, position)
        {
            this.spielfeld = spielfeld;
        }

        public Überlagerung(string name, int bild, Point position)
        {
            Name = name;
            Bild = bild;
            Position = new Vector(position);
        }

        public virtual void timer_ausführen()
        {
        }

        public bool in_spielfeld()
        {
            return spielfeld.ist_globaler_pixel_im_spielfeld(Position);
        }

        public void löschen()
        {
            Zum_löschen_markiert = true;
        }
    }
}
