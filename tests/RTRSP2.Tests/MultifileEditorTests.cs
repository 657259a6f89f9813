/*
 * Builds a temporary working folder that holds root.rdf plus a PNG and a BMP under
 * Import/Objekte/Baum. The images are imported through the multifile editor into the existing
 * /Objekte/Baum, and then the Baum and Karten folders are each moved into a new multifile. Finally
 * a fresh Kontainer reads ./Data/ and checks that each folder now belongs to its new file, and
 * that the map bytes and image sizes are unchanged.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RTRSP2.Formulare;
using RTRSP2.Formulare.Multifileeditor;
using Xunit;

namespace RTRSP2.Tests
{
    public class MultifileEditorTests
    {
        private static TreeNode knoten(TreeNode vater, string name)
        {
            // First throws when no child has that text, so a missing node fails the test.
            return vater.Nodes.Cast<TreeNode>().First(k => k.Text == name);
        }

        [Fact]
        public void Editor_importiert_legt_Karten_in_neue_mf_und_Kontainer_lädt_alles_wieder()
        {
            Daten.ins_arbeitsverzeichnis();
            string arbeitsverzeichnis = Directory.GetCurrentDirectory();
            string ordner = Path.Combine(Path.GetTempPath(), "mfe_test_" + System.Guid.NewGuid().ToString("N"));
            string bilder = Path.Combine(ordner, "Import", "Objekte", "Baum");
            Directory.CreateDirectory(Path.Combine(ordner, "Data"));
            Directory.CreateDirectory(bilder);
            File.Copy("Data/root.rdf", Path.Combine(ordner, "Data", "root.rdf"));
            // A 3 by 2 bitmap, so width and height can be told apart after reloading.
            using (Bitmap bmp = new Bitmap(3, 2))
            {
                bmp.Save(Path.Combine(bilder, "eins.png"), ImageFormat.Png);
                bmp.Save(Path.Combine(bilder, "zwei.bmp"), ImageFormat.Bmp);
            }
            try
            {
                Directory.SetCurrentDirectory(ordner);
                long kartenlänge;
                using (Hauptformular hauptformular = new Hauptformular())
                {
                    hauptformular.Show();
                    hauptformular.unterformular_anzeigen(hauptformular.Multifile_Editor);
                    Application.DoEvents();
                    TreeView baum = hauptformular.Multifile_Editor.ordner;
                    // Map length recorded before the move, for comparison after reloading from
                    // disk.
                    kartenlänge = ((Binärdatei)hauptformular.Dateisystem.hole_datei("/Karten/Map")).Daten.Length;

                    // /Objekte und /Objekte/Baum gibt es schon: der Import muss in die vorhandenen Ordner gehen
                    baum.SelectedNode = baum.Nodes[0];
                    hauptformular.Multifile_Editor.importieren(Path.Combine(ordner, "Import", "Objekte"));
                    // Imported files appear without their extension: zwei.bmp becomes the node
                    // "zwei", tagged with a Bilddatei.
                    Assert.NotNull(knoten(knoten(knoten(baum.Nodes[0], "Objekte"), "Baum"), "zwei").Tag as Bilddatei);

                    // Ungespeichert importierte Bilder gehen mit ihrem Ordner in die neue Multifile
                    baum.SelectedNode = knoten(knoten(baum.Nodes[0], "Objekte"), "Baum");
                    hauptformular.Multifile_Editor.neue_mf("baum.rdf");

                    baum.SelectedNode = knoten(baum.Nodes[0], "Karten");
                    hauptformular.Multifile_Editor.neue_mf("karten.rdf");
                    // After neue_mf the Karten node must still be tagged with the same folder
                    // object from the Dateisystem.
                    Assert.Same(hauptformular.Dateisystem.gehe_zu_pfad("/Karten"), knoten(baum.Nodes[0], "Karten").Tag);
                    // ist_geändert is false, so the moves leave nothing unsaved.
                    Assert.False(hauptformular.Dateisystem.ist_geändert());
                }

                // A new Kontainer sees only what was written to disk.
                Kontainer dateisystem = new Kontainer("./Data/");
                Assert.EndsWith("karten.rdf", dateisystem.gehe_zu_pfad("/Karten").Mf.Dateiname);
                Assert.EndsWith("baum.rdf", dateisystem.gehe_zu_pfad("/Objekte/Baum").Mf.Dateiname);
                Assert.Equal(kartenlänge, ((Binärdatei)dateisystem.hole_datei("/Karten/Map")).Daten.Length);
                Assert.Equal(3, ((Bilddatei)dateisystem.hole_datei("/Objekte/Baum/eins")).Bild.Width);
                Assert.Equal(2, ((Bilddatei)dateisystem.hole_datei("/Objekte/Baum/zwei")).Bild.Height);
                // The folder's existing Eigenschaften file, which was not imported, has to be
                // present here as well.
                Assert.NotNull(dateisystem.hole_datei("/Objekte/Baum/Eigenschaften"));
            }
            finally
            {
                Directory.SetCurrentDirectory(arbeitsverzeichnis);
                Directory.Delete(ordner, true);
            }
        }
    }
}
