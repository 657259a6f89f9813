using System.Collections.Generic;
using System.IO;

namespace RTRSP2
{
    /// <summary>
    /// Eine Datei der Datei-Bereichs, welche mit der einfachen TextReader- und TextWriter-Klasse, Text aus oder in den Datei-Bereich schreibt.
    /// entspricht der [Textdatei] Zeile in Objektsdateien
    /// </summary>
    public class Textdatei : Datei
    {
        private List<string> strings;
        public List<string> Strings
        {
            get
            {
                // The first read with no list yet fills it through lese_daten.
                if (strings == null)
                {
                    lese_daten();
                }
                return strings;
            }
            set
            {
                strings = value;
            }
        }

        public override Datei erzeugen()
        {
            return new Textdatei();
        }

        #region Daten lesen und schreiben
        protected override void lese_daten_aus_stream(StreamUtil u, int v)
        {
            //hier wird nur der Text gelesen.
            if (this.strings == null)
            {
                // An existing list is reused, not replaced.
                this.strings = new List<string>();
            }

            // A Datenanfang of zero means no stored content, so the list stays empty.
            if (this.Datenanfang != 0) //Nur wenn in der Datei auch Daten sind.
            {
                // Strings is not null at this point, so this does not call lese_daten again.
                u.lese_strings_unicode(this.Strings);
            }
        }

        protected override void schreibe_daten_in_stream(StreamUtil u)
        {
            // Goes through Strings, so a file not yet loaded is read before it is written.
            u.schreibe_strings_unicode(this.Strings);
        }
        #endregion
    }
}
