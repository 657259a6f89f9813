/*
 * Image entry of the multifile that loads its Bitmap lazily. The first read of Bild with no bitmap
 * in memory calls the base class's lese_daten, and lese_daten_aus_stream fills the bitmap from the
 * stored bytes. Writing always encodes the current bitmap as PNG.
 */
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace RTRSP2
{
    public class Bilddatei : Datei
    {
        private Bitmap bild;
        public Bitmap Bild
        {
            get {
                if (bild == null)
                    lese_daten();
                return bild; 
            }
            set { bild = value; }
        }
        public override Datei erzeugen()
        {
            return new Bilddatei();
        }

        protected override void lese_daten_aus_stream(StreamUtil u, int v)
        {
            if (bild != null) //Ein Bild im Speicher (neu oder ersetzt) wird nicht neu gelesen.
            {
                return;
            }
            // Datenanfang 0 means no data is stored yet, so the bitmap stays null; otherwise the
            // stored bytes are copied into memory and rewound before decoding.
            if (Datenanfang != 0)
            {
                MemoryStream bildstream = new MemoryStream();
                u.lese_stream(bildstream);
                bildstream.Position = 0;
                bild = new Bitmap(bildstream);
            }
            else
            {
                bild = null;
            }
        }

        protected override void schreibe_daten_in_stream(StreamUtil u)
        {
            MemoryStream bildstream = new MemoryStream();
            Bild.Save(bildstream, ImageFormat.Png);
            u.schreibe_stream(bildstream);
        }
    }
}
