using System.Collections.Generic;
using System.Drawing;

namespace RTRSP2
{
    /// <summary>
    /// Die Bilder eines Eintrags der Grafikliste.
    /// </summary>
    public class Bilder
    {
    }

    /// <summary>
    /// Die Bilder eines Objekts, eines je Status.
    /// </summary>
    public class Objektebilder : Bilder
    {
        /// <summary>
        /// The index in the list is the object status, one image per status.
        /// </summary>
        private List<Bild> bilder = new List<Bild>();

        public List<Bild> Bilder
        {
            get { return bilder; }
            set { bilder = value; }
        }
    }

    public class Kästchenbild
    {
        public Bitmap Bitmap { get; set; }

        public Kästchenbild(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }
    }

    public class Gebäudeicons
    {
        public Bitmap Icon32 { get; set; }
        public Bitmap Icon64 { get; set; }
    }
}
