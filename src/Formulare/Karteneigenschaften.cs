using System;
using System.Windows.Forms;

namespace RTRSP2.Formulare
{
    /// <summary>
    /// Zeigt die Eigenschaften der Karte im Karteneditor und lässt sie ändern.
    /// </summary>
    public class Karteneigenschaften : Unterformular
    {
        private PropertyGrid eigenschaften = new PropertyGrid();
        private Button zurück = new Button();

        public Karteneigenschaften()
        {
            eigenschaften.Dock = DockStyle.Fill;
            zurück.Text = "Zurück zum Karteneditor";
            zurück.Dock = DockStyle.Bottom;
            zurück.Click += new EventHandler(zurück_Click);
            Controls.Add(eigenschaften);
            Controls.Add(zurück);
            VisibleChanged += new EventHandler(Karteneigenschaften_VisibleChanged);
            // erst beim Anzeigen sichtbar, damit VisibleChanged schon beim ersten Mal die Eigenschaften zeigt
            Visible = false;
        }

        private void Karteneigenschaften_VisibleChanged(object sender, EventArgs e)
        {
            // Hauptformular is null until the form is attached. With no game yet the grid stays
            // empty.
            Spiel spiel = Hauptformular == null ? null : Hauptformular.Karteneditor.Spiel;
            // The grid is refreshed only on becoming visible, so it shows the map current at that
            // moment.
            if (Visible)
                eigenschaften.SelectedObject = spiel == null ? null : spiel.Aktuelle_karte.Eigenschaften;
        }

        private void zurück_Click(object sender, EventArgs e)
        {
            Hauptformular.unterformular_anzeigen(Hauptformular.Karteneditor);
        }
    }
}
