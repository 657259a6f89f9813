/*
 * Holds the match settings for team play, shared money, shared attacks, buildable headquarters and
 * the number of headquarters. Each setter stores its value and then raises Werte_geändert, even
 * when the value has not changed, so listeners can react to any edit. All flags start false and
 * the headquarters count starts at 1.
 */
namespace RTRSP2
{
    public class Spielinformationen
    {
        private bool teamspiel;
        private bool gemeinsames_geld;
        private bool gemeinsame_angriffe;
        private bool haupthäuser_baubar;
        /// <summary>
        /// Starts at 1; the setter accepts any int, including zero or negative values.
        /// </summary>
        private int anzahl_haupthäuser = 1;

        public event System.EventHandler Werte_geändert;

        public bool Teamspiel
        {
            get { return teamspiel; }
            set
            {
                teamspiel = value;
                werte_geändert();
            }
        }

        public bool Gemeinsames_Geld
        {
            get { return gemeinsames_geld; }
            set
            {
                gemeinsames_geld = value;
                werte_geändert();
            }
        }

        public bool Gemeinsame_Angriffe
        {
            get { return gemeinsame_angriffe; }
            set
            {
                gemeinsame_angriffe = value;
                werte_geändert();
            }
        }

        public bool Haupthäuser_baubar
        {
            get { return haupthäuser_baubar; }
            set
            {
                haupthäuser_baubar = value;
                werte_geändert();
            }
        }

        public int Anzahl_Haupthäuser
        {
            get { return anzahl_haupthäuser; }
            set
            {
                anzahl_haupthäuser = value;
                werte_geändert();
            }
        }

        /// <summary>
        /// Checks for subscribers first, since raising an event that has no handlers would throw a
        /// NullReferenceException, then sends an empty EventArgs.
        /// </summary>
        private void werte_geändert()
        {
            if (this.Werte_geändert != null)
            {
                Werte_geändert(this, new System.EventArgs());
            }
        }
    }
}
