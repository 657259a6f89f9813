/*
 * Base for container entries: a name (default empty string), the parent folder and the owning
 * MemoryMultifile that file operations use.
 */
namespace RTRSP2
{
    public class Eintrag
    {
        private string name="";

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private Ordner vater;

        public Ordner Vater
        {
            get { return vater; }
            set { vater = value; }
        }
        private MemoryMultifile mf;

        internal MemoryMultifile Mf
        {
            get { return mf; }
            set { mf = value; }
        }
    }
}
