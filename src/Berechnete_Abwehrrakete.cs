/*
 * Holds the outcome of one fired defence missile (strength, type, hit flag and building index) and
 * copies it to and from a StreamUtil in a fixed field order.
 */
namespace RTRSP2
{
    /// <summary>
    /// Eine abgeschossene Abwehrrakete mit ihrem Ergebnis. Gebäude_nr ist der Index in Abwehrmodell.Abwehrobjektliste.
    /// </summary>
    public class Berechnete_Abwehrrakete
    {
        public int Stärke { get; private set; }
        public int Typ { get; private set; }
        public bool Trifft { get; private set; }
        public int Gebäude_nr { get; private set; }

        /// <summary>
        /// The parameterless constructor leaves all values at 0 and false until lese_aus_stream
        /// fills them.
        /// </summary>
        public Berechnete_Abwehrrakete()
        {
        }

        public Berechnete_Abwehrrakete(int stärke, int typ, bool trifft, int gebäude_nr)
        {
            Stärke = stärke;
            Typ = typ;
            Trifft = trifft;
            Gebäude_nr = gebäude_nr;
        }

        /// <summary>
        /// Writes Stärke, Typ, Trifft and Gebäude_nr in this order, which is the order
        /// lese_aus_stream reads, so both methods must change together.
        /// </summary>
        public void schreibe_in_stream(StreamUtil daten)
        {
            daten.schreibe_int32(Stärke);
            daten.schreibe_int32(Typ);
            daten.schreibe_bool(Trifft);
            daten.schreibe_int32(Gebäude_nr);
        }

        public void lese_aus_stream(StreamUtil daten)
        {
            Stärke = daten.lese_int32();
            Typ = daten.lese_int32();
            Trifft = daten.lese_bool();
            Gebäude_nr = daten.lese_int32();
        }
    }
}
