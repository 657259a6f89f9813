using System.IO;

namespace RTRSP2
{
    /// <summary>
    /// schickt von Server an Client die wichtigsten Informationen zur Lokalisierung der Datei, die Karteninformationen Enthält
    /// </summary>
    public class Karte_laden_Aktion : Aktion 
    {
        System.IO.MemoryStream karte = new MemoryStream();
        /// <summary>
        /// die Karte im Memorystream für die Karte von Spieler entsprechend
        /// </summary>
        public System.IO.MemoryStream Karte
        {
            get { return karte; }
            set { karte = value; }
        }

        /// <summary>
        /// Konstruktor für den Server
        /// </summary>
        public Karte_laden_Aktion()
     	{
            
        }
        /// <summary>
        /// Konstruktor für den Server
        /// </summary>
        /// <param name="karte">zu schickende Karte</param>
        public Karte_laden_Aktion(Karte karte)
        {
            // Serialises the given map into this action's own stream.
            karte.schreibe_in_stream(new StreamUtil(this.Karte));
        }

        public override Aktion erzeugen()
        {
            // Returns an empty instance whose map stream is only filled later by lese_aus_stream.
            return new Karte_laden_Aktion();
        }
        internal override void lese_aus_stream(StreamUtil u, int v)
        {
            base.lese_aus_stream(u, v);
            // Must read in the same order as schreibe_in_stream writes: base fields first, then
            // the map stream.
            u.lese_stream(Karte);
        }
        internal override void schreibe_in_stream(StreamUtil u)
        {
            base.schreibe_in_stream(u);
            u.schreibe_stream(Karte); 
        }

        /// <summary>
        /// holt die Karte aus dem Memotystream und gibt sie zurück
        /// </summary>
        /// <returns>die karte</returns>
        public Karte hole_karte()
        {
            Karte karte = new Karte();
            StreamUtil su = new StreamUtil(Karte);
            // Rewinds to the start, because writing the map in the constructor or receiving it
            // leaves the stream position at its end.
            su.Position = 0;
            karte.lese_aus_stream(su, Spieler);
            return karte;
        }

    }
}
