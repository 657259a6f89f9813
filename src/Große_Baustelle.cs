/*
 * Describes a construction site of size 2 instead of the base Baustelle size.
 */
namespace RTRSP2
{
    class Große_Baustelle : Baustelle
    {
        public Große_Baustelle()
            : base()
        {
            Größe = 2;
        }

        /// <summary>
        /// Factory override, so a caller of erstellen gets a new Große_Baustelle rather than a
        /// plain Baustelle.
        /// </summary>
        protected override Objekt erstellen()
        {
            return new Große_Baustelle();
        }
    }
}
