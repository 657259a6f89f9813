/*
 * Keeps this computer's player id and admin and host flags; each property setter stores the value
 * and then raises informationen_geändert, so listeners hear of every assignment, even one that
 * sets the old value again.
 */
using System;

namespace RTRSP2.Formulare
{
    /// <summary>
    /// Die Informationen über den Spieler an diesem Rechner. Wer keinem Server beigetreten ist, ist Admin seiner eigenen Lobby.
    /// </summary>
    public class Eigene_Informationen
    {
        public static string standard_name = "Spieler";
        public static string standard_karte = "Map";

        private int spielerid;
        /// <summary>
        /// Starts true while ist_host starts false, matching a player who has their own lobby and
        /// has joined no server.
        /// </summary>
        private bool ist_admin = true;
        private bool ist_host;

        public event EventHandler informationen_geändert;

        public int Spielerid
        {
            get { return spielerid; }
            set { spielerid = value; geändert(); }
        }

        public bool Ist_admin
        {
            get { return ist_admin; }
            set { ist_admin = value; geändert(); }
        }

        public bool Ist_host
        {
            get { return ist_host; }
            set { ist_host = value; geändert(); }
        }

        private void geändert()
        {
            if (informationen_geändert != null)
                informationen_geändert(this, new EventArgs());
        }
    }
}
