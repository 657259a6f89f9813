using System.IO;

namespace RTRSP2
{
    /// <summary>
    /// Eine Datei der Datei-Bereichs, welche mit der einfachen MemoryStream Klasse, Bytes aus oder in den Datei-Bereich schreibt.
    /// entspricht der [Binärdatei] Zeile in Objektsdateien
    /// </summary>
    public class Binärdatei : Datei
    {
        /// <summary>
        /// The first read of Daten with no buffer yet fills it through lese_daten.
        /// </summary>
        private MemoryStream daten = null;
        public MemoryStream Daten
        {
            get
            {
                if (daten == null)
                {
                    lese_daten();
                }
                return daten;
            }
            set
            {
                daten = value;
            }
        }

        public override Datei erzeugen()
        {
            return new Binärdatei();
        }

        #region Daten lesen und schreiben
        protected override void lese_daten_aus_stream(StreamUtil u, int v)
        {
            if (daten == null)
            {
                daten = new MemoryStream();
                // A Datenanfang of zero means the file holds no stored content, so the buffer
                // stays empty.
                if (Datenanfang != 0) //Nur wenn in der Datei auch Daten sind.
                {
                    u.lese_stream(daten);
                }
            }
            // The position is reset on every call, including when the buffer already existed, so
            // readers always start at byte 0.
            daten.Position = 0;
        }

        protected override void schreibe_daten_in_stream(StreamUtil u)
        {
            // Goes through Daten rather than the field, so a file not yet loaded is read before it
            // is written out.
            u.schreibe_stream(Daten);
        }
        #endregion
    }
}
