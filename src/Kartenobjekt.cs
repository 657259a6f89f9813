/*
 * Describes an object placed on the map grid, with a top-left position, a square size, stability
 * and an animation status. kann_gebaut_werden checks every field of the Größe×Größe square. Each
 * field must exist and have an allowed landscape type. Optionally, any object already on it must
 * allow building. Saving appends Position, Status and Stabilität after the base data, and loading
 * reads them back in the same order. lese_eigenschaften sets size, timer and both stability values
 * from the property table.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RTRSP2
{
    public class Kartenobjekt : Objekt
    {
        protected int größe;
        protected Point position;
        protected int stabilität, maximal_stabilität;
        protected int status;
        protected int timer;
        protected String multifile;
        private bool setzbar;
        /// <summary>
        /// Landscape values on which this object may stand, checked by ist_in_landschaftstypen.
        /// </summary>
        protected int[] Landschaftstypen { get; set; }
        private Spieler spieler;

        public bool Setzbar
        {
            get
            {
                return setzbar;
            }

            set
            {
                setzbar = value;
            }
        }

        public int Größe
        {
            get
            {
                return größe;
            }

            set
            {
                größe = value;
            }
        }

        public Point Position
        {
            get
            {
                return position;
            }

            set
            {
                position = value;
            }
        }

        public int Stabilität
        {
            get
            {
                return stabilität;
            }

            set
            {
                stabilität = value;
            }
        }

        public int Maximal_Stabilität
        {
            get
            {
                return maximal_stabilität;
            }

            set
            {
                maximal_stabilität = value;
            }
        }

        public int Status
        {
            get
            {
                return status;
            }

            set
            {
                status = value;
            }
        }

        public int Timer
        {
            get
            {
                return timer;
            }

            set
            {
                timer = value;
            }
        }

        public string Multifile
        {
            get
            {
                return multifile;
            }

            set
            {
                multifile = value;
            }
        }

        public Spieler Spieler
        {
            get
            {
                return spieler;
            }

            set
            {
                spieler = value;
            }
        }

        public Kartenobjekt()
            : base()
        {
            // Defaults to the runtime class name; Raketenrampe replaces it with "angriff".
            Multifile = GetType().Name;
            Größe = 1;
            Status = 0;
            Timer = 0;

            Bebaubar = true;
            Setzbar = true;

            Landschaftstypen = new int[] { 0, 1, 2 };
        }

        private bool auswählbar;

        public bool Auswählbar
        {
            get
            {
                return auswählbar;
            }

            set
            {
                auswählbar = value;
            }
        }

        public virtual void timer_ausführen()
        {

        }

        /// <summary>
        /// Stability is not clamped, so it can go negative; Gebäude treats zero or below as
        /// destroyed.
        /// </summary>
        public virtual void schaden_nehmen(int schaden)
        {
            Stabilität -= schaden;
        }

        private bool bebaubar;
        public bool Bebaubar
        {
            get
            {
                return bebaubar;
            }

            set
            {
                bebaubar = value;
            }
        }

        protected override Objekt erstellen()
        {
            return new Kartenobjekt();
        }

        /// <summary>
        /// Throws InvalidCastException if erzeugen returns something other than a Kartenobjekt.
        /// </summary>
        public Kartenobjekt kartenobjekt_erzeugen()
        {
            return (Kartenobjekt)erzeugen();
        }

        /// <summary>
        /// The write order must match lese_aus_stream exactly, or loaded values land in the wrong
        /// properties.
        /// </summary>
        public override void schreibe_in_stream(StreamUtil daten)
        {
            base.schreibe_in_stream(daten);
            daten.schreibe_point(Position);
            daten.schreibe_int32(Status);
            daten.schreibe_int32(Stabilität);
        }

        public override void lese_aus_stream(StreamUtil daten, int version)
        {
            base.lese_aus_stream(daten, version);
            Position = daten.lese_point();
            Status = daten.lese_int32();
            Stabilität = daten.lese_int32();
        }

        /// <summary>
        /// Größe, Timer and Multifile are not copied here. The Spieler reference is shared, so the
        /// copy belongs to the same player.
        /// </summary>
        public virtual Kartenobjekt kopieren()
        {
            Kartenobjekt rückgabe = (Kartenobjekt)erzeugen();

            rückgabe.Position = Position;
            rückgabe.Stabilität = Stabilität;
            rückgabe.Maximal_Stabilität = Maximal_Stabilität;
            rückgabe.Status = Status;
            rückgabe.Spieler = Spieler;

            return rückgabe;
        }

        public bool kann_gebaut_werden(Spieler spieler, Point pos)
        {
            return kann_gebaut_werden(spieler.Karte, pos, true);
        }

        /// <summary>
        /// Example: Größe 2 at (5,3) checks (5,3), (5,4), (6,3) and (6,4). Any null field, such as
        /// one returned for a position off the map, rejects placement at once. The Spieler overload
        /// always sets beachte_bebaubar to true.
        /// </summary>
        public bool kann_gebaut_werden(Karte karte, Point pos, bool beachte_bebaubar)
        {
            for (int x = 0; x < Größe; x++)
                for (int y = 0; y < Größe; y++)
                {
                    Feld feld = karte.hole_feld(new Point(pos.X + x, pos.Y + y));
                    if (feld == null || !ist_in_landschaftstypen(feld.Landschaft) || (beachte_bebaubar && feld.Objekt != null && !feld.Objekt.Bebaubar))
                        return false;
                }
            return true;
        }

        /// <summary>
        /// Linear scan; an empty array yields false for every value.
        /// </summary>
        public bool ist_in_landschaftstypen(int wert)
        {
            for (int i = 0; i < Landschaftstypen.Length; i++)
                if (Landschaftstypen[i] == wert)
                    return true;
            return false;
        }

        public override void lese_eigenschaften()
        {
            base.lese_eigenschaften();
            Größe = int.Parse(Eigenschaften["Größe"]);
            Timer = int.Parse(Eigenschaften["Timer"]);
            // The chained assignment makes each object start at full stability. The "Größe",
            // "Timer" and "Stabilität" entries must hold integers.
            Maximal_Stabilität = Stabilität = int.Parse(Eigenschaften["Stabilität"]);
        }

        public virtual int ki_erwartetes_einkommen()
        {
            return 0;
        }
    }
}
