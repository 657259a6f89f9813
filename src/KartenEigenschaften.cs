/*
 * Map settings with a single random-objects flag. The attributes describe it for a property grid,
 * and it is serialised as one bool.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace RTRSP2
{
    class KartenEigenschaften
    {

        private bool zufallsobjekte = false;
        [Description("Sollen Zufallsobjekte gesetzt werden?")]
        [DefaultValue(false)]
        [Category("Map")]
        public bool Zufallsobjekte
        {
            get { return zufallsobjekte; }
            set { zufallsobjekte = value; }
        }

        public void schreibe_in_stream(StreamUtil u)
        {
            u.schreibe_bool(Zufallsobjekte);
        }
        public void lese_aus_stream(StreamUtil u,int v)
        {
            // Streams below version 2 carry no flag, so the current value stays, which is false on
            // a new instance.
            if (v >= 2)
            {
                Zufallsobjekte = u.lese_bool();
            }
        }
    }
}
