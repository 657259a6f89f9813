/*
 * Couples a building type with a rating, as a rated output for the AI.
 */
namespace RTRSP2.KI
{
    public class Bewertetes_Gebäude : Bewertete_Ausgabe
    {
        private Gebäude gebäudetyp;

        public Bewertetes_Gebäude(Gebäude typ, float wert)
        {
            Gebäudetyp = typ;
            Wert = wert;
        }

        public Gebäude Gebäudetyp
        {
            /**
             * Ausgabe des Gebäudetyps
             */ 
            get { return gebäudetyp; }
            set { gebäudetyp = value; }
        }
        public override string ToString()
        {
            // Gebäudetyp must be set here, because its Name is read to build the text.
            return "Wert: " + Wert + " Gebäudetyp: " + Gebäudetyp.Name;
        }
    }
}
