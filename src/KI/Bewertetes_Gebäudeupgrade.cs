/*
 * Rated output, as Bewertete_Ausgabe, that carries one building rather than a type.
 */
namespace RTRSP2.KI
{
    public class Bewertetes_Gebäudeupgrade : Bewertete_Ausgabe
    {
        private Gebäude gebäude;

        public Gebäude Gebäude
        {
            get { return gebäude; }
            set { gebäude = value; }
        }
    }
}
