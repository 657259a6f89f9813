using System.Drawing;

namespace RTRSP2
{
    /// <summary>
    /// Steht für ein leeres Feld: eingetragen räumt es das Feld, gespeichert wird es nicht.
    /// </summary>
    public class Leer : Kartenobjekt
    {
        public Leer()
        {
            // Unlike the Kartenobjekt default, Leer is created with Setzbar false.
            Setzbar = false;
        }

        public Leer(int x, int y)
            : this()
        {
            Position = new Point(x, y);
        }

        /// <summary>
        /// Returning Leer keeps erzeugen and kopieren from yielding a plain Kartenobjekt.
        /// </summary>
        protected override Objekt erstellen()
        {
            return new Leer();
        }
    }
}
