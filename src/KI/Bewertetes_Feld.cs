/*
 * Pairs a map field with a rating value so that lists of candidate fields can be sorted; CompareTo
 * hands the comparison straight to Bewertung's own ordering.
 */
using System;

namespace RTRSP2.KI
{
    // sortierbares Feld mit Wertung/Bewertung

    public class Bewertetes_Feld : Bewertung, IComparable<Bewertetes_Feld>
    {
        private Feld feld;

        public Feld Feld
        {
            get { return feld; }
            set { feld = value; }
        }
        public Bewertetes_Feld(float wert, Feld feld)
        {
            Wert = wert;
            Feld = feld;
        }

        public int CompareTo(Bewertetes_Feld other)
        {
            return base.CompareTo(other);
        }
    }
}
