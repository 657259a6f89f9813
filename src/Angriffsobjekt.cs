using System.Drawing;

namespace RTRSP2
{
    /// <summary>
    /// Ein Objekt, das ein Spieler auf die Karte eines anderen Spielers schießt.
    /// </summary>
    public class Angriffsobjekt : Objekt
    {
        public Spieler Angreifer { get; set; }
        public Spieler Verteidiger { get; set; }

        /// <summary>
        /// Das Gebäude, von dem das Angriffsobjekt abgeschossen wird.
        /// </summary>
        public Gebäude Gebäude { get; set; }
        public int Stabilität { get; set; }

        /// <summary>
        /// Das Zielfeld auf der gegnerischen Karte; X = -1, solange kein Ziel gesetzt ist.
        /// </summary>
        public Point Zielposition { get; set; }
        public Karte Gegnerische_karte { get; set; }

        /// <summary>
        /// Der Radius um die Zielposition, in dem das Angriffsobjekt sieht und Schaden macht.
        /// </summary>
        public int Radius { get; protected set; }

        public Angriffsobjekt()
        {
            Zielposition = new Point(-1, -1);
        }

        protected override Objekt erstellen()
        {
            return new Angriffsobjekt();
        }

        public Angriffsobjekt angriffsobjekt_erzeugen()
        {
            return (Angriffsobjekt)erzeugen();
        }

        /// <summary>
        /// Gibt an, ob das Feld (relativ zur Zielposition) gesehen wird.
        /// </summary>
        public virtual bool sieht(int x, int y)
        {
            return false;
        }

        /// <summary>
        /// Gibt den Schaden auf dem Feld (relativ zur Zielposition) zurück.
        /// </summary>
        public virtual int macht_schaden(int x, int y)
        {
            return 0;
        }

        public override void schreibe_in_stream(StreamUtil daten)
        {
            base.schreibe_in_stream(daten);
            daten.schreibe_int32(Angreifer.Spielerinformationen.Spielerid);
            daten.schreibe_int32(Verteidiger == null ? -1 : Verteidiger.Spielerinformationen.Spielerid);
            daten.schreibe_int32(Stabilität);
            daten.schreibe_point(Zielposition);
        }

        /// <summary>
        /// Liest das Angriffsobjekt; Angreifer und Verteidiger werden die Spieler der Spiellogik.
        /// </summary>
        public virtual void lese_aus_stream(Spiellogik spiellogik, StreamUtil daten)
        {
            base.lese_aus_stream(daten);
            Angreifer = spiellogik.Spielerliste[daten.lese_int32()];
            int verteidiger = daten.lese_int32();
            Verteidiger = verteidiger < 0 ? null : spiellogik.Spielerliste[verteidiger];
            Stabilität = daten.lese_int32();
            Zielposition = daten.lese_point();
        }
    }
}
