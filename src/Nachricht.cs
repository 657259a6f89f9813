/*
 * Keeps one player's message list, stamps each new message with the current time and raises
 * Geändert when messages are added or expire.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RTRSP2
{
    /// <summary>
    /// Diese Klasse verwaltet Nachrichten. Jeder Spieler besitzt sie und Nachrichten können durch Integratoren an Spieler ausgeliefert werden.
    /// </summary>
    public class Nachrichten
    {
        /// <summary>
        /// Cut-off time shared between entferne_ältere_nachrichten and the predicate
        /// nachricht_neuer. It is set just before FindAll uses it.
        /// </summary>
        private DateTime tick;

        /// <summary>
        /// Empties the list without raising Geändert.
        /// </summary>
        public void leeren()
        {
            Nachrichtenliste.Clear();
        }

        /// <summary>
        /// Keeps only messages stamped within the last 10 seconds: a message exactly 10 seconds old
        /// stays, one 11 seconds old is dropped. FindAll builds a new list, and Geändert fires only
        /// if at least one message was dropped.
        /// </summary>
        public void entferne_ältere_nachrichten()
        {
            int alte_anzahl = nachrichtenliste.Count;
            tick = DateTime.Now - new TimeSpan(0, 0, 10);


            nachrichtenliste = nachrichtenliste.FindAll(new Predicate<Nachricht>(nachricht_neuer));


            if (nachrichtenliste.Count < alte_anzahl)
            {
                sende_geändert();
            }
        }

        public List<Nachricht> Nachrichtenliste
        {
            get { return nachrichtenliste; }
            set { nachrichtenliste = value; }
        }

        public void neue_nachricht(string nachricht)
        {
            Nachricht neue_nachricht = new Nachricht();
            neue_nachricht.Text = nachricht;
            neue_nachricht.Tick = DateTime.Now;
            nachrichtenliste.Add(neue_nachricht);
            // Always raises Geändert after adding.
            sende_geändert();

        }

        private bool nachricht_neuer(Nachricht n)
        {
            return n.Tick >= tick;
        }

        
        public event EventHandler Geändert;
        private void sende_geändert()
        {
            if (Geändert != null)
            {
                Geändert(this, new EventArgs());
            }
        }

        public bool ist_leer()
        {
            return nachrichtenliste.Count == 0;
        }

        public int anzahl()
        {
            return nachrichtenliste.Count;
        }
        /// <summary>
        /// Read-only in effect, because the setter ignores the value. An index out of range throws
        /// ArgumentOutOfRangeException from the list.
        /// </summary>
        public Nachricht this[int id]
        {
            get { return nachrichtenliste[id]; }
            set { }
        }
        
        private List<Nachricht> nachrichtenliste = new List<Nachricht>();
    }
}

namespace RTRSP2
{
    /// <summary>
    /// Eine Nachricht mit dem Zeitpunkt, zu dem sie kam.
    /// </summary>
    public class Nachricht
    {
        public string Text { get; set; }
        public DateTime Tick { get; set; }
    }
}
