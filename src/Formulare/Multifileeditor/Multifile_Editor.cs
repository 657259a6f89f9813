/*
 * Shows the multifile file system held by the main form as a tree and switches in an image editor
 * when an image file is selected. Toolbar commands import a disk folder, put the selected entry
 * into a new multifile, save, reload or go back. Importing, creating a multifile and reloading all
 * end by rebuilding the tree from Hauptformular.Dateisystem, so node Tags refer to the current
 * objects. The tree is first built when the control gets a parent, not in the constructor.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace RTRSP2.Formulare.Multifileeditor
{
    /// <summary>
    /// Zeigt alle Multifiles des Dateisystems als Baum, zeigt und ersetzt Bilder, importiert Ordner,
    /// legt Einträge in neue Multifiles, speichert und lädt neu.
    /// </summary>
    public class Multifile_Editor : Unterformular
    {
        /// <summary>
        /// Each node's Tag holds the Ordner or Datei it shows. The commands below read the
        /// selection through it.
        /// </summary>
        public TreeView ordner = new TreeView();
        private ToolStrip befehle = new ToolStrip();
        private Panel anzeige = new Panel();
        private Bildeditor bildeditor = new Bildeditor();
        private FolderBrowserDialog ordnerauswahl = new FolderBrowserDialog();

        public Multifile_Editor()
        {
            befehle.Items.Add("Ordner importieren", null, new EventHandler(importieren_Click));
            befehle.Items.Add("In neue Multifile", null, new EventHandler(neue_mf_Click));
            befehle.Items.Add("Speichern", null, new EventHandler(speichern_Click));
            befehle.Items.Add("Neu laden", null, new EventHandler(neu_laden_Click));
            befehle.Items.Add("Zurück zum Hauptmenü", null, new EventHandler(zurück_Click));
            ordner.Dock = DockStyle.Left;
            ordner.Width = 250;
            ordner.HideSelection = false;
            ordner.AfterSelect += new TreeViewEventHandler(ordner_AfterSelect);
            anzeige.Dock = DockStyle.Fill;
            Controls.Add(anzeige);
            Controls.Add(ordner);
            Controls.Add(befehle);
            // The fill area is handed to the base class as panel. The image editor is registered
            // as a sub-form so ordner_AfterSelect can switch it in.
            panel = anzeige;
            Unterformulare.Add("bildeditor", bildeditor);
            ParentChanged += new EventHandler(Multifile_Editor_ParentChanged);
        }

        private void Multifile_Editor_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
                baum_aufbauen();
        }

        /// <summary>
        /// Baut den Baum neu aus dem Dateisystem auf; der Wurzelordner ist danach ausgewählt.
        /// </summary>
        private void baum_aufbauen()
        {
            // Clearing drops every stale node. Selecting the root afterwards raises AfterSelect,
            // which hides the image editor because the root's Tag is an Ordner.
            ordner.Nodes.Clear();
            ordner.Nodes.Add(knoten(Hauptformular.Dateisystem.Root));
            ordner.Nodes[0].Expand();
            ordner.SelectedNode = ordner.Nodes[0];
        }

        /// <summary>
        /// Recursively mirrors a folder: first its subfolders, then its files as leaf nodes tagged
        /// with their Datei, each in the order of the dictionaries' Values.
        /// </summary>
        private TreeNode knoten(Ordner o)
        {
            TreeNode k = new TreeNode(o.Name);
            k.Tag = o;
            foreach (Ordner u in o.Unterordner.Values)
            {
                k.Nodes.Add(knoten(u));
            }
            foreach (Datei d in o.Dateien.Values)
            {
                k.Nodes.Add(d.Name).Tag = d;
            }
            return k;
        }

        private void ordner_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag is Bilddatei)
            {
                bildeditor.pictureBox1.Image = ((Bilddatei)e.Node.Tag).Bild;
                unterformular_anzeigen(bildeditor);
            }
            else
            {
                unterformular_anzeigen(null);
            }
        }

        private void importieren_Click(object sender, EventArgs e)
        {
            // Importing needs a selected folder node. With a file node selected, the folder dialog
            // is not opened at all.
            if (ordner.SelectedNode.Tag is Ordner && ordnerauswahl.ShowDialog() == DialogResult.OK)
            {
                importieren(ordnerauswahl.SelectedPath);
            }
        }

        /// <summary>
        /// Legt den Ordner der Festplatte mit seinen Bildern als Unterordner in den ausgewählten Ordner.
        /// </summary>
        internal void importieren(string pfad)
        {
            Ordner ziel = (Ordner)ordner.SelectedNode.Tag;
            string name = Path.GetFileName(pfad);
            // When neuer_ordner returns null, the existing subfolder is looked up under the
            // upper-cased folder name and the import goes into it.
            Hauptformular.Dateisystem.importiere_ordner(pfad, ziel.neuer_ordner(name) ?? ziel.Unterordner[name.ToUpper()]);
            baum_aufbauen();
        }

        private void neue_mf_Click(object sender, EventArgs e)
        {
            // The suggested name is the selected node's text in lower case plus .rdf, so a node
            // GRAFIK suggests grafik.rdf. If the user cancels, null comes back and nothing
            // happens.
            string name = Eingabefenster.eingabe("Neue Multifile", "Name der neuen Multifile in Data/", ordner.SelectedNode.Text.ToLower() + ".rdf");
            if (name != null)
            {
                neue_mf(name);
            }
        }

        /// <summary>
        /// Legt den ausgewählten Ordner oder die ausgewählte Datei in die neue Multifile ./Data/name;
        /// erstelle_neue_mf speichert alle Multifiles, danach wird neu geladen.
        /// </summary>
        internal void neue_mf(string name)
        {
            // The selected Tag is cast to Eintrag whether a folder or a file is selected. The path
            // is relative to the working directory.
            Hauptformular.Dateisystem.erstelle_neue_mf((Eintrag)ordner.SelectedNode.Tag, "./Data/" + name);
            neu_laden();
        }

        private void speichern_Click(object sender, EventArgs e)
        {
            Hauptformular.Dateisystem.speichern();
        }

        private void neu_laden_Click(object sender, EventArgs e)
        {
            neu_laden();
        }

        private void neu_laden()
        {
            // The file system is emptied and then loaded again from ./Data/. The tree is rebuilt
            // so its Tags point at the newly loaded objects.
            Hauptformular.Dateisystem.leeren();
            Hauptformular.Dateisystem.lade_mfs("./Data/");
            baum_aufbauen();
        }

        private void zurück_Click(object sender, EventArgs e)
        {
            // The question is asked only when ist_geändert reports changes. Answering No leaves
            // without saving, and the main menu is shown in either case.
            if (Hauptformular.Dateisystem.ist_geändert() && MessageBox.Show("Die Multifiles wurden geändert. Sollen sie gespeichert werden?", "Multifile Editor", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Hauptformular.Dateisystem.speichern();
            }
            Hauptformular.unterformular_anzeigen(Hauptformular.Hauptmenü);
        }
    }
}
