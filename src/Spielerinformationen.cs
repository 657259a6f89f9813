/*
 * Holds one player's name, quarz, type, map, view point, ready flag and round flag, and raises
 * informationen_geändert after each of these is assigned, even when the value is unchanged.
 * Spielerid and Noch_zu_setzende_Haupthäuser change without an event. Spielerliste listens to this
 * event to forward changes to its own listeners.
 */
using System;
using System.Drawing;

namespace RTRSP2
{
    public class Spielerinformationen
    {
        /// <summary>
        /// Starting quarz used by the short form of Spielerliste.spieler_anlegen.
        /// </summary>
        public const int standard_quarz = 1400;
        
        private int noch_zu_setzende_haupthäuser = 0;

        public int Noch_zu_setzende_Haupthäuser
        {
            get { return noch_zu_setzende_haupthäuser; }
            set { noch_zu_setzende_haupthäuser = value; }
        }


        private int spielerid;
        private string name;
        private int quarz;
        private Point blickpunkt;
        private string karte;
        /// <summary>
        /// A new Spielertyp starts with the enum's first member, lokaler_spieler.
        /// </summary>
        private Spielertyp typ = new Spielertyp();

        public int Spielerid
        {
            get
            {
                return spielerid;
            }
            set
            {
                spielerid = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                sende_informationen_geändert();
            }
        }

        public int Quarz
        {
            get
            {
                return quarz;
            }
            set
            {
                // Every assignment, including each += on Quarz, raises the event once.
                quarz = value;
                sende_informationen_geändert();
            }
        }

        public Spielertyp Typ
        {
            get
            {
                return typ;
            }
            set
            {
                typ = value;
                sende_informationen_geändert();
            }
        }

        public Point Blickpunkt
        {
            get
            {
                return blickpunkt;
            }
            set
            {
                blickpunkt = value;
                sende_informationen_geändert();
            }
        }

        public string Karte
        {
            get
            {
                return karte;
            }
            set
            {
                karte = value;
                sende_informationen_geändert();
            }
        }

        public event EventHandler informationen_geändert;
        /// <summary>
        /// Raises the event only when someone has subscribed; the event carries no data, so
        /// listeners have to read the fields they need from the sender.
        /// </summary>
        private void sende_informationen_geändert()
        {
            if (informationen_geändert != null)
            {
                informationen_geändert(this, new EventArgs());
            }
        }

        private bool ist_bereit = false;

        public bool Ist_bereit
        {
            get { return ist_bereit; }
            set { ist_bereit = value; sende_informationen_geändert(); }
        }
        
        private bool hat_runde_beendet;
        
        public bool Hat_runde_beendet
        {
            get { return hat_runde_beendet; }
            set
            {
                hat_runde_beendet = value;
                // Also prints the new flag to the console each time it is set.
                Console.WriteLine("Debug: " + Name + " Rundebendet? " + value.ToString());
                sende_informationen_geändert();
            }
        }

    }
}
