using System;

namespace RTRSP2.KI
{
    /// <summary>
    /// Ein Wert, nach dem die KI sortiert: die beste Bewertung steht nach dem Sortieren vorne.
    /// </summary>
    public class Bewertung : IComparable<Bewertung>
    {
        public float Wert { get; set; }

        public int CompareTo(Bewertung other)
        {
            // The order is reversed, so sorting puts the highest Wert first: 0.9 comes before 0.2.
            return other.Wert.CompareTo(Wert);
        }
    }
}
