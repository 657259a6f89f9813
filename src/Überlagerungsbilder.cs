using System.Collections.Generic;
using System.Drawing;

namespace RTRSP2
{
    public class Überlagerungsbilder : Bilder
    {
        /// <summary>
        /// Die einzelnen Animationsbilder, die in das Bild geschrieben werden.
        /// </summary>
        private List<Bitmap> animationsbilder;

        public List<Bitmap> Animationsbilder
        {
            get { return animationsbilder; }
            set { animationsbilder = value; }
        }

        /// <summary>
        /// The animation list stays null until assigned through Animationsbilder, so callers must
        /// set it first.
        /// </summary>
        public Überlagerungsbilder()
            : base()
        {
        }
    }
}
