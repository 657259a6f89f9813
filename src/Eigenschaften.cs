/*
 * Holds named string properties in a dictionary whose keys match regardless of letter case. The
 * properties are moved to and from a StreamUtil as a 32-bit count followed by that many key/value
 * pairs of Unicode strings, written in dictionary order and read back in the same shape.
 */
using System;
using System.Collections.Generic;

namespace RTRSP2
{
    /// <summary>
    /// Entspricht der [Eigenschaften]-Zeile in Objektdateien
    /// 
    /// Speichert und liest die Eigenschaften aus Dateien.
    /// </summary>
    public class Eigenschaften
    {
        /// <summary>
        /// Compares keys by their upper-case form, so "Quarz" and "QUARZ" hit the same entry;
        /// GetHashCode uses the same form so equal keys land in the same bucket.
        /// </summary>
        private class großbuchstabenvergleich : IEqualityComparer<string>
        {
            public bool Equals(string x, string y)
            {
                return x.ToUpper() == y.ToUpper();
            }

            public int GetHashCode(string obj)
            {
                return obj.ToUpper().GetHashCode();
            }
        }

        private Dictionary<string, string> eigenschaften = new Dictionary<string, string>(new großbuchstabenvergleich());
        public Dictionary<string, string> Daten
        {
            get { return eigenschaften; }
            // A dictionary assigned here replaces the case-insensitive one and keeps whatever
            // comparer it was built with.
            set { eigenschaften = value; }
        }
        public void lese_eigenschaften_aus_stream(StreamUtil u, int v)
        {
            // Clears first, so a read replaces the properties rather than merging them; a repeated
            // key in the stream, even one differing only in case, makes Add throw.
            eigenschaften.Clear();
            int anz = u.lese_int32();
            for (int i = 0; i < anz; i++)
            {
                string bezeichner = u.lese_string_unicode();
                string wert = u.lese_string_unicode();
                eigenschaften.Add(bezeichner, wert);
            }
        }

        public void schreibe_eigenschaften_in_stream(StreamUtil u)
        {
            u.schreibe_int32(eigenschaften.Count);
            foreach (KeyValuePair<string, string> kvp in eigenschaften)
            {
                u.schreibe_string_unicode(kvp.Key);
                u.schreibe_string_unicode(kvp.Value);
            }
        }

        public string this[string schlüssel]
        {
            get
            {
                // A missing key throws rather than returning null.
                return eigenschaften[schlüssel];
            }
            set
            {
                eigenschaften[schlüssel] = value;
            }
        }
    }
}
