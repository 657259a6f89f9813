/*
 * Holds a recorded sequence of Aktion objects for one Spieler and hands them out one at a time
 * through a position cursor. A file or stream starts with version 1 and a count, and then each
 * action writes itself. When reading, every entry must begin with a UTF-16 type name. That name is
 * looked up among prototype actions registered in the constructor, and the new action then reads
 * its own data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RTRSP2;

namespace RTRSP2
{
    public class Wiederholungen
    {
        private Spieler spieler;
        public Spieler Spieler
        {
            get { return spieler; }
            set { spieler = value; }
        }
        private List<Aktion> aktionen = new List<Aktion>();
        public List<Aktion> Aktionen
        {
            get { return aktionen; }
            protected set { aktionen = value; }
        }
        /// <summary>
        /// Maps each type name to a prototype whose erzeugen supplies new instances during loading;
        /// Add throws if two prototypes share a Name.
        /// </summary>
        private Dictionary<string, Aktion> aktionstypen = new Dictionary<string, Aktion>();
        public Dictionary<string, Aktion> Aktionstypen
        {
            get { return aktionstypen; }
            set { aktionstypen = value; }
        }
        public Wiederholungen(Spieler spieler)
        {
            this.Spieler = spieler;
            alle_aktionstypen_registrieren();
        }
        public void neue_aktion(Aktion aktion)
        {
            Aktionen.Add(aktion);
        }
        public void speichern(string datei)
        {
            // FileMode.Create overwrites an existing file, and the finally block closes it even if
            // writing throws.
            FileStream f = new FileStream(datei, FileMode.Create, FileAccess.Write, FileShare.None);
            StreamUtil u = new StreamUtil(f);
            try
            {
                schreibe_in_stream(u);
            }
            finally
            {
                f.Close();
            }
        }

        public void laden(string datei)
        {
            FileStream f = new FileStream(datei, FileMode.Open, FileAccess.Read, FileShare.Read);
            StreamUtil u = new StreamUtil(f);
            try
            {
                lese_aus_stream(u);
            }
            finally
            {
                f.Close();
            }
        }
        public void schreibe_in_stream(StreamUtil u)
        {
            // version
            int version = 1;
            u.schreibe_int32(version);
            // aktionen
            u.schreibe_int32(Aktionen.Count);
            foreach (Aktion a in Aktionen)
            {
                a.schreibe_in_stream(u);
            }
        }
        public void lese_aus_stream(StreamUtil u)
        {
            Aktionen.Clear();
            // Rewinds the cursor so that nächste_aktion starts again at the first loaded action.
            Position = -1;
            int version = u.lese_int32();
            // Any version other than 1 leaves the list empty and reads nothing further.
            if (version == 1)
            {
                // aktionen
                int anzahl = u.lese_int32();
                for (int i = 0; i < anzahl; i++)
                {
                    string typ = u.lese_string_unicode();
                    // An unknown type name makes the indexer throw KeyNotFoundException and stops
                    // the load; actions read before it stay in the list.
                    Aktion a = Aktionstypen[typ].erzeugen();
                    a.Spieler = spieler;
                    a.lese_aus_stream(u, version);
                    Aktionen.Add(a);
                }
            }
        }
        private void neuer_aktionstyp(Aktion a)
        {
            Aktionstypen.Add(a.Name, a);
        }
        private void alle_aktionstypen_registrieren()
        {
            neuer_aktionstyp(new Aktion());
            neuer_aktionstyp(new Ende_der_Runde_Aktion());
            neuer_aktionstyp(new Karte_laden_Aktion());
        }
        private int position = -1;

	    public int Position
	    {
		    get { return position;}
		    set { position = value;}
	    }
	
        /// <summary>
        /// Advances before reading. With two actions, Position goes from -1 to 0 and then to 1,
        /// returning each action; the next call moves it to 2 and returns null.
        /// </summary>
        public Aktion nächste_aktion()
        {
            Position++;
            if(Position < Aktionen.Count)
            {
                return (Aktionen[Position]);
            }
            return null;
        }
        /// <summary>
        /// True when no action follows: with two actions this holds at Position 1, and for an empty
        /// list it already holds at -1.
        /// </summary>
        public bool ist_am_ende()
        {
            return (Position + 1 >= Aktionen.Count);
        }
    }
}
