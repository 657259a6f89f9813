/*
 * Holds the image resources of one building: an icon set, a list of menu icon bitmaps and an
 * optional name.
 */
using System.Collections.Generic;

namespace RTRSP2
{
    public class Gebäudebilder : Objektebilder
    {
        private string name;

        private Gebäudeicons icons = new Gebäudeicons();
        public Gebäudeicons Icons
        {
            get
            {
                return icons;
            }

            set
            {
                icons = value;
            }
        }

        /// <summary>
        /// The name is kept only in this private field; the parameterless constructor leaves it
        /// null.
        /// </summary>
        public Gebäudebilder(string name): base() {
            this.name = name;
        }

        public Gebäudebilder()
        {

        }

        private List<System.Drawing.Bitmap> menüicons = new List<System.Drawing.Bitmap>();

        public List<System.Drawing.Bitmap> Menüicons
        {
            get
            {
                return menüicons;
            }

            set
            {
                menüicons = value;
            }
        }
    }
}
