/*
 * Drives the map editor through a real Hauptformular. Buttons are looked up on the editor's top
 * tool strip by Text or Name and clicked, while field clicks go straight to the private
 * Karte_ändern through reflection. Modal windows stop the calling code until they close, so a
 * polling timer that answers an Eingabefenster or closes a message box must be started before the
 * click that opens it. One test paints, places objects, saves into a temporary working directory
 * and compares the result after a fresh Hauptformular loads it. The others check erasing at the
 * map edge and the editor's behaviour without a map.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RTRSP2.Formulare;
using RTRSP2.Formulare.Multifileeditor;
using Xunit;

namespace RTRSP2.Tests
{
    public class KarteneditorTests
    {
        /// <summary>
        /// Öffnet den Karteneditor wie aus dem Hauptmenü.
        /// </summary>
        private static Karteneditor öffne_editor(Hauptformular hauptformular)
        {
            hauptformular.Show();
            hauptformular.unterformular_anzeigen(hauptformular.Karteneditor);
            Application.DoEvents();
            return hauptformular.Karteneditor;
        }

        private static ToolStripItem knopf(Karteneditor editor, string text)
        {
            // Looks only at the first ToolStripContainer and its first top ToolStrip. First throws
            // when no item matches, which fails the test.
            return editor.Controls.OfType<ToolStripContainer>().First().TopToolStripPanel.Controls.OfType<ToolStrip>().First().Items.Cast<ToolStripItem>().First(k => k.Text == text || k.Name == text);
        }

        /// <summary>
        /// Ein Mausklick des Spielfelds auf ein Feld, wie ihn editor_Feld_Mausklick weitergibt.
        /// </summary>
        private static void klick(Karteneditor editor, int x, int y)
        {
            // If Karte_ändern is renamed, GetMethod returns null and Invoke throws
            // NullReferenceException.
            typeof(Karteneditor).GetMethod("Karte_ändern", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { new Point(x, y) });
        }

        /// <summary>
        /// Beantwortet das nächste Eingabefenster mit dem Text oder bricht es ab (null).
        /// </summary>
        private static Timer antworte(string text)
        {
            return beim_nächsten_fenster(() => Application.OpenForms.OfType<Eingabefenster>().FirstOrDefault(), fenster =>
            {
                fenster.Controls.OfType<TextBox>().First().Text = text;
                // Text goes into the first TextBox. A null answer clicks "Abbrechen", anything
                // else clicks "OK".
                fenster.Controls.OfType<Button>().First(b => b.Text == (text == null ? "Abbrechen" : "OK")).PerformClick();
            });
        }

        /// <summary>
        /// Schließt die nächste Meldung (MessageBox).
        /// </summary>
        internal static Timer bestätige_meldung()
        {
            // Message boxes are found only by their runtime type name.
            return beim_nächsten_fenster(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm"), meldung => meldung.Close());
        }

        /// <summary>
        /// Ein modales Fenster hält den Aufrufer an: ein Timer wartet, bis es offen ist, und bedient es dann einmal.
        /// </summary>
        private static Timer beim_nächsten_fenster(Func<Form> finde, Action<Form> bedienen)
        {
            // This is a Windows Forms timer, so its ticks run on the UI thread inside the message
            // loop of the open modal window.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                Form fenster = finde();
                // Until the window appears, the timer keeps checking every 50 ms.
                if (fenster == null)
                    return;
                // Disposed before bedienen, so the timer cannot act on a second window later.
                timer.Dispose();
                bedienen(fenster);
            };
            timer.Start();
            // Returned so callers can wrap it in using when the window might never open, otherwise
            // it would keep polling and answer some later window.
            return timer;
        }

        private static string landschaft(Karte karte)
        {
            // Flattens all fields row by row into
            // "Landschaft,Landschaftsbild,Landschaftsvariation" triples joined with ';', so two
            // maps compare as one string.
            return string.Join(";", karte.Felder.SelectMany(f => f).Select(f => f.Landschaft + "," + f.Landschaftsbild + "," + f.Landschaftsvariation));
        }

        private static string objekte(Karte karte)
        {
            // The order follows the enumeration of Objektliste.Values, so the comparison after
            // reload also checks that order.
            return string.Join(";", karte.Objektliste.Values.Select(o => o.Name + o.Position + o.Status));
        }

        [Fact]
        public void Gemalte_Karte_mit_Objekten_wird_gespeichert_und_nach_Neustart_gleich_geladen()
        {
            Daten.ins_arbeitsverzeichnis();
            string arbeitsverzeichnis = Directory.GetCurrentDirectory();
            // A fresh folder whose Data holds only root.rdf, so saved maps can be counted with
            // Directory.GetFiles("Data").
            string ordner = Path.Combine(Path.GetTempPath(), "karteneditor_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(ordner, "Data"));
            File.Copy("Data/root.rdf", Path.Combine(ordner, "Data", "root.rdf"));
            try
            {
                // From here on, the relative paths "Data" and "Data/root.rdf" refer to the
                // temporary folder. The finally block restores the previous directory before
                // deleting it.
                Directory.SetCurrentDirectory(ordner);
                string landschaft_vorher, objekte_vorher;
                using (Hauptformular hauptformular = new Hauptformular())
                {
                    Karteneditor editor = öffne_editor(hauptformular);
                    // toolStripButton1 builds a new map from the size in toolStripTextBox1. The
                    // reload below expects 60 by 60.
                    knopf(editor, "toolStripButton1").PerformClick();
                    Karte karte = editor.Spiel.Aktuelle_karte;

                    knopf(editor, "Gras").PerformClick();
                    editor.Pinselgröße = 5;
                    klick(editor, 10, 10);
                    knopf(editor, "Gebirge").PerformClick();
                    editor.Pinselgröße = 3;
                    klick(editor, 20, 20);
                    knopf(editor, "Matsch").PerformClick();
                    editor.Pinselgröße = 1;
                    klick(editor, 30, 10);
                    knopf(editor, "Haupthaus").PerformClick();
                    klick(editor, 9, 9);
                    knopf(editor, "Mine").PerformClick();
                    klick(editor, 12, 12);
                    knopf(editor, "Baum").PerformClick();
                    klick(editor, 8, 12);
                    // One object each for Haupthaus, Mine and Baum.
                    Assert.Equal(3, karte.Objektliste.Count);

                    // Landschaft neben den Objekten malen lässt Objekte auf weiter gültigem Land stehen
                    knopf(editor, "Gras").PerformClick();
                    klick(editor, 11, 12);
                    Assert.Equal(3, karte.Objektliste.Count);

                    // toolStripButton4 opens the map properties, whose PropertyGrid edits
                    // karte.Eigenschaften itself and not a copy.
                    knopf(editor, "toolStripButton4").PerformClick();
                    PropertyGrid eigenschaften = hauptformular.Karteneigenschaften.Controls.OfType<PropertyGrid>().First();
                    Assert.Same(karte.Eigenschaften, eigenschaften.SelectedObject);
                    ((KartenEigenschaften)eigenschaften.SelectedObject).Zufallsobjekte = true;
                    // The first button of the properties form has to bring back the editor as
                    // Unterformular.
                    hauptformular.Karteneigenschaften.Controls.OfType<Button>().First().PerformClick();
                    Assert.Same(editor, hauptformular.Unterformular);

                    // Cancelling the name prompt must write nothing: Data still holds only
                    // root.rdf.
                    antworte(null);
                    knopf(editor, "Speichern").PerformClick();
                    Assert.Single(Directory.GetFiles("Data"));

                    // Saved as "Testkarte". The reference strings are taken from the map right
                    // after saving.
                    antworte("Testkarte");
                    knopf(editor, "Speichern").PerformClick();
                    landschaft_vorher = landschaft(karte);
                    objekte_vorher = objekte(karte);
                }

                // A new Hauptformular starts without the old map in memory, so equal strings show
                // the saved file holds the data.
                using (Hauptformular hauptformular = new Hauptformular())
                {
                    Karteneditor editor = öffne_editor(hauptformular);
                    antworte("Testkarte");
                    knopf(editor, "Laden").PerformClick();
                    Karte karte = editor.Spiel.Aktuelle_karte;
                    Assert.Equal(new Point(60, 60), karte.Größe);
                    Assert.Equal(landschaft_vorher, landschaft(karte));
                    Assert.Equal(objekte_vorher, objekte(karte));
                    // Zufallsobjekte, set through the PropertyGrid before saving, must come back
                    // as true.
                    Assert.True(karte.Eigenschaften.Zufallsobjekte);
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(arbeitsverzeichnis);
                Directory.Delete(ordner, true);
            }
        }

        [Fact]
        public void Objekte_löschen_am_Kartenrand_entfernt_nur_die_Objekte_unter_dem_Pinsel()
        {
            Daten.ins_arbeitsverzeichnis();
            using (Hauptformular hauptformular = new Hauptformular())
            {
                Karteneditor editor = öffne_editor(hauptformular);
                knopf(editor, "toolStripButton1").PerformClick();
                Karte karte = editor.Spiel.Aktuelle_karte;
                knopf(editor, "Gras").PerformClick();
                editor.Pinselgröße = 5;
                // Grass with brush size 5 at (2,2), then trees with the same brush: 25 trees, one
                // per field of a 5 by 5 square.
                klick(editor, 2, 2);
                knopf(editor, "Baum").PerformClick();
                klick(editor, 2, 2);
                Assert.Equal(25, karte.Objektliste.Count);

                knopf(editor, "Objekte löschen").PerformClick();
                // The size-5 brush at the corner (0,0) reaches only fields 0 to 2 on both axes: 3
                // × 3 = 9 trees removed, 25 − 9 = 16 left.
                klick(editor, 0, 0);
                Assert.Equal(16, karte.Objektliste.Count);
                Assert.True(karte.Objektliste.Values.All(o => o.Position.X > 2 || o.Position.Y > 2));
                // No field may still point to an object that was removed from Objektliste.
                Assert.True(karte.Felder.SelectMany(f => f).All(f => f.Objekt == null || karte.Objektliste.ContainsValue(f.Objekt)));

                // eine neue Karte beginnt leer, ihre Felder kennen ihre Position
                knopf(editor, "toolStripButton1").PerformClick();
                // The assertions use the karte reference taken before the click, so that object
                // itself must now have no objects and fields that know their positions.
                Assert.Empty(karte.Objektliste);
                Assert.Equal(new Point(4, 7), karte.hole_feld(new Point(4, 7)).Position);
            }
        }

        [Fact]
        public void Ohne_Karte_stürzen_Doppelklick_Speichern_und_neue_Karte_mit_falscher_Größe_nicht_ab()
        {
            Daten.ins_arbeitsverzeichnis();
            using (Hauptformular hauptformular = new Hauptformular())
            {
                Karteneditor editor = öffne_editor(hauptformular);
                // The playfield is the DirectX_Spielfeld in the container's ContentPanel.
                DirectX_Spielfeld spielfeld = editor.Controls.OfType<ToolStripContainer>().First().ContentPanel.Controls.OfType<DirectX_Spielfeld>().First();
                bool doppelklick = false;
                spielfeld.MouseDoubleClick += (s, e) => doppelklick = true;
                // OnMouseDoubleClick is protected, so reflection raises the event as a real double
                // click would, with no map loaded. A handler that throws would surface through
                // Invoke and fail the test.
                typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(spielfeld, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0) });
                Assert.True(doppelklick);

                // using disposes the timer even if no input window opens, so it cannot answer a
                // later one.
                using (antworte("Ohne_Karte"))
                    knopf(editor, "Speichern").PerformClick();
                Assert.False(File.Exists("Data/Ohne_Karte.rdf"));

                // An empty size makes creating a new map fail. The message box is closed by the
                // timer, and Spiel stays null.
                knopf(editor, "toolStripTextBox1").Text = "";
                using (bestätige_meldung())
                    knopf(editor, "toolStripButton1").PerformClick();
                Assert.Null(editor.Spiel);
            }
        }
    }
}
