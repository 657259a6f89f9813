using System.Collections.Generic;
using System.Windows.Forms;

namespace RTRSP2.Formulare
{
    /// <summary>
    /// Ein Formular, das im Hauptformular (oder in einem anderen Unterformular) angezeigt wird.
    /// </summary>
    public class Unterformular : UserControl
    {
        private Dictionary<string, Unterformular> unterformulare = new Dictionary<string, Unterformular>();

        /// <summary>
        /// Das Unterformular, das im panel angezeigt wird.
        /// </summary>
        private Unterformular angezeigtes_unterformular;

        /// <summary>
        /// In diesem Panel werden die eigenen Unterformulare angezeigt.
        /// </summary>
        protected Panel panel;

        public Hauptformular Hauptformular { get; set; }

        public Dictionary<string, Unterformular> Unterformulare
        {
            get { return unterformulare; }
        }

        /// <summary>
        /// Gibt das Hauptformular an die eigenen Unterformulare weiter und lässt sie ihre Befehle registrieren.
        /// </summary>
        public virtual void netzwerkbefehle_registrieren()
        {
            foreach (Unterformular uf in Unterformulare.Values)
            {
                // Set before the recursive call, so each child and, through it, its own children
                // see the main form while registering.
                uf.Hauptformular = Hauptformular;
                uf.netzwerkbefehle_registrieren();
            }
        }

        /// <summary>
        /// Shows one child at a time: the previous one is hidden and detached from the panel.
        /// Passing null just clears it. panel must be set before a non-null form is passed.
        /// </summary>
        public void unterformular_anzeigen(Unterformular form)
        {
            if (angezeigtes_unterformular != null)
            {
                angezeigtes_unterformular.Visible = false;
                angezeigtes_unterformular.Parent = null;
            }
            angezeigtes_unterformular = form;
            if (form != null)
            {
                form.BorderStyle = BorderStyle.None;
                form.Parent = panel;
                // Sized to the panel as it is at the time of this call.
                form.Size = panel.Size;
                form.Visible = true;
            }
        }
    }
}
