/*
 * Holds a command's image and info text. Its ausführen does nothing here and is the hook that
 * derived commands such as Ereignisbefehl override to react to a click point.
 */
using System;
using System.Drawing;

namespace RTRSP2
{
	[Serializable]
    public class Befehl
    {
        private Bitmap bitmap;
        private string infotext;

        public Bitmap Bitmap
        {
            get { return bitmap; }
            set { bitmap = value; }
        }

        public string Infotext
        {
            get { return infotext; }
            set { infotext = value; }
        }

        public Befehl(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        /// <summary>
        /// The parameterless constructor leaves both the image and the info text null.
        /// </summary>
        public Befehl() { }

        public virtual void ausführen(Point klick) { }
    }
}
