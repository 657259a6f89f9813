namespace RTRSP2
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Erzeuigen eines Gebäudebefehls. Dieser unterstützt so die Events.
    /// </summary>
    public class Gebäudebefehl : Befehl
    {
        #region außen
        #region Delegaten
        /// <summary>
        /// onAusführen Event
        /// </summary>
        public event EventHandler onAusführen
        {
            // Explicit accessors over a private delegate. Removing a handler that was never added
            // leaves the list unchanged.
            add
            {
                ausführen_ereignis = (EventHandler)Delegate.Combine(ausführen_ereignis, value);
            }
            remove
            {
                ausführen_ereignis = (EventHandler)Delegate.Remove(ausführen_ereignis, value);
            }
        }

        /// <summary>
        /// onAusführen Event
        /// </summary>
        private EventHandler ausführen_ereignis;
        #endregion
        #region Konstruktoren
        /// <summary>
        /// erstellt einen neuen Baubefehl
        /// </summary>
        /// <param name="bitmap">Das Bild.</param>
        /// <param name="ausführen">Der Event-Handler.</param>
        public Gebäudebefehl(Bitmap bitmap, EventHandler ausführen)
        {
            Bitmap = bitmap;
            // The handler passed here becomes the only one; more can be added later through
            // onAusführen.
            ausführen_ereignis = ausführen;
        }
        /// <summary>
        /// erstellt einen neuen Befehl
        /// </summary>
        /// <param name="bitmap">Bild für die Schaltfläche.</param>
        /// <param name="infotext">Infotext, der angezeigt wird, wenn sich die Maus über den zugehörigen Button befindet.</param>
        /// <param name="ausführen">Auszuführende Methode.</param>
        public Gebäudebefehl(Bitmap bitmap, string infotext, EventHandler ausführen)
        {
            Bitmap = bitmap;
            ausführen_ereignis = ausführen;
            Infotext = infotext;
        }
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public Gebäudebefehl()
        { }
        #endregion
        #region Befehl
        /// <summary>
        /// löst das Event aus.
        /// </summary>
        /// <param name="klick">Das Feld.</param>
        public override void ausführen(Point klick)
        {
            // The base action runs before the handlers. The handlers receive this command, not a
            // building, as sender. With no handler, as after the default constructor, only the
            // base action runs.
            base.ausführen(klick);

            if (ausführen_ereignis != null)
                ausführen_ereignis(this, new EventArgs());

        }
        #endregion
        #endregion
    }
}
