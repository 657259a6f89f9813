namespace RTRSP2
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Ereignisbefehl, der mit einer Rakete verknüpft ist.
    /// </summary>
    public class Raketenbefehl : RTRSP2.Ereignisbefehl
    {
        /// <summary>
        /// Gibt an zur Rakete gehört.
        /// </summary>
        private Angriffsobjekt rakete;

        /// <summary>
        /// Erstellt einen neuen Raketenbefehl.
        /// </summary>
        /// <param name="bitmap">Icon, der im Menü angezeigt werden soll.</param>
        /// <param name="rakete">Zugehöriges Raketenobjekt.</param>
        public Raketenbefehl(Bitmap bitmap, Angriffsobjekt rakete)
            : base(bitmap)
        {
            // Assigned through the property, so construction and later reassignment take the same
            // path; a null rocket is stored unchanged.
            this.Rakete = rakete;
        }
        /// <summary>
        /// Gibt die damit verknüpfte Rakete zurück oder legt sie fest.
        /// </summary>
        public Angriffsobjekt Rakete
        {
            get { return rakete; }
            // Stores the value without any check, so the linked rocket can be replaced or cleared
            // at any time.
            set { rakete = value; }
        }
    }
}
