/*
 * A Baustelle of Größe 1 whose erstellen override makes another Kleine_Baustelle.
 */
namespace RTRSP2
{
    class Kleine_Baustelle : Baustelle
    {
        public Kleine_Baustelle()
        {
            Größe = 1;
        }

        protected override Objekt erstellen()
        {
            return new Kleine_Baustelle();
        }
    }
}
