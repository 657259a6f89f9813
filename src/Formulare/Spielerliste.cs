/*
 * Keeps the players of a game in a list whose index is the player id. It raises
 * Spielerliste_geändert when entries are added, cleared or removed, and
 * Spielerinformationen_geändert when any player created by spieler_anlegen reports a change of its
 * own fields. Removal sets the slot to null instead of shrinking the list, so the ids of the other
 * players stay valid, and lookups and enumeration have to cope with null entries.
 */
using System;
using System.Collections.Generic;

namespace RTRSP2.Formulare
{
    class Spielerliste: IEnumerable<Spielerinformationen>
    {
        private List<Spielerinformationen> mitspielerliste = new List<Spielerinformationen>();

        public event EventHandler Spielerliste_geändert;
        public event EventHandler Spielerinformationen_geändert;


        public List<Spielerinformationen> Mitspielerliste
        {
            get { return mitspielerliste; }
            set { mitspielerliste = value; }
        }

        public Hauptformular Hauptformular;
        public Spielerinformationen hole_spieler(string name)
        {
            foreach (Spielerinformationen spieler in mitspielerliste)
            {
                // Null slots left by lösche_spieler are skipped; the first player with an exactly
                // equal name is returned, and null means no match.
                if (spieler != null && spieler.Name == name)
                {
                    return spieler;
                }
            }
            return null;
        }

        public Spielerinformationen hole_spieler(int id)
        {
            // The id is used directly as the list index; an id out of range throws, and a deleted
            // id returns null.
            return Mitspielerliste[id];
        }

        public bool existiert_spieler(string name)
        {
            return (hole_spieler(name) != null);
        }

        public int Anzahl
        {
            // Counts deleted (null) slots too, so this is the id the next new player will get, not
            // the number of live players; the setter ignores its value.
            get { return Mitspielerliste.Count; }
            set { }
        }

        #region Verwaltung der Liste der Spielerinformationen

        public void spieler_umbenennen(int spielerid, string neuer_name)
        {
            // Renaming goes through the Name setter, which fires the player's change event and
            // therefore Spielerinformationen_geändert.
            mitspielerliste[spielerid].Name = neuer_name;
        }

        public void alle_spieler_löschen()
        {
            mitspielerliste.Clear();
            if (Spielerliste_geändert != null)
            {
                Spielerliste_geändert(this, new EventArgs());
            }
        }

        public int spieler_anlegen(string name, Spielertyp typ, string karte)
        {
            return spieler_anlegen(name, typ, karte, false, Spielerinformationen.standard_quarz);
        }


        

        public int spieler_anlegen(string name, Spielertyp typ, string karte, bool bereit, int quarz)
        {
            Spielerinformationen neuerSpieler = new Spielerinformationen();
            mitspielerliste.Add(neuerSpieler);
            // The id equals the new index, e.g. the fourth player added gets id 3, and the same
            // value is returned below.
            neuerSpieler.Spielerid = mitspielerliste.Count - 1;
            neuerSpieler.Name = name;
            neuerSpieler.Typ = typ;
            neuerSpieler.Karte = karte;
            neuerSpieler.Ist_bereit = bereit;
            neuerSpieler.Quarz = quarz;
            // Subscribed only after the fields above are set, so those initial assignments raise
            // no Spielerinformationen_geändert.
            neuerSpieler.informationen_geändert += new EventHandler(Spielerinformationen_informationen_geändert);

            if (Spielerliste_geändert != null)
            {
                Spielerliste_geändert(this, new EventArgs());
            }
            return (mitspielerliste.Count - 1);
        }

        #region Eventhnadling

        private void Spielerinformationen_informationen_geändert(object sender, EventArgs e)
        {
            if (Spielerinformationen_geändert != null)
            {
                Spielerinformationen_geändert(this, new EventArgs());
            }
        }

        #endregion

        public void lösche_spieler(int id)
        {
            // Setting null instead of calling RemoveAt keeps every later player at its index.
            Mitspielerliste[id] = null;

            if (Spielerliste_geändert != null)
            {
                Spielerliste_geändert(this, new EventArgs());
            }
        }


        #endregion

        #region Enumerable
        public IEnumerator<Spielerinformationen> GetEnumerator()
        {
            return Mitspielerliste.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Mitspielerliste.GetEnumerator();
        }
        #endregion
    }
}
