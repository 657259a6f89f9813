/*
 * Plays a game at one machine through the real WinForms forms, the way a user would. It shows a
 * Hauptformular and adds players in the lobby, then starts the game. After every action it calls
 * Application.DoEvents, so the forms process the resulting messages before the test reads state.
 * Clicks go to the game field and the command menus as mouse events at pixels computed from fields
 * or menu slots. Controls are found by a recursive search of the game form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RTRSP2.Formulare;

namespace RTRSP2.Tests
{
    /// <summary>
    /// Spielt ein Spiel an diesem Rechner über die Formulare, so wie ein Spieler klickt.
    /// </summary>
    class Spieltisch : IDisposable
    {
        /// <summary>
        /// The Spieltisch owns this form and disposes of it in Dispose.
        /// </summary>
        public Hauptformular Hauptformular;

        public Spiel Spiel
        {
            get { return Hauptformular.Spiel; }
        }

        public Spieler this[int id]
        {
            get { return Spiel.Spiellogik.Spielerliste[id]; }
        }

        /// <summary>
        /// Legt zum eigenen Spieler die weiteren Plätze an, startet das Spiel und klickt OK.
        /// </summary>
        public Spieltisch(params Spielertyp[] weitere)
        {
            Daten.ins_arbeitsverzeichnis();
            Hauptformular = new Hauptformular();
            Hauptformular.Show();
            Application.DoEvents();
            foreach (Spielertyp typ in weitere)
                Hauptformular.Hauptmenü.Lobby.Spielerliste.spieler_anlegen("Platz_" + typ.nach_kürzel(), typ, "Map2", true, 1400);
            Hauptformular.Hauptmenü.Lobby.starte_spiel();
            // Starting the game shows the next-player form first, which is confirmed here so the
            // first player can act at once.
            ok();
        }

        public void ok()
        {
            Hauptformular.Nächster_Spieler.ok.PerformClick();
            Application.DoEvents();
        }

        public void runde_beenden()
        {
            finde<Button>(Hauptformular.Spielformular).First(b => b.Text == "Runde beenden").PerformClick();
            Application.DoEvents();
        }

        public void klicke_feld(Point feld)
        {
            DirectX_Spielfeld spielfeld = finde<DirectX_Spielfeld>(Hauptformular.Spielformular).First();
            // Adding (32, 48) aims at the middle of the field image and not at the corner of its
            // box, the same offset RegelTests uses.
            Point pixel = (spielfeld.feld_nach_fensterpixel(feld) + new Vector(32, 48)).toPoint();
            klicke(spielfeld, pixel);
        }

        /// <summary>
        /// Klickt den Befehl nr im Baumenü (menü 0) oder im Befehlsmenü (menü 1).
        /// </summary>
        public void klicke_menü(int menü, int nr)
        {
            // Menus are four 32-pixel slots wide and 5 pixels go into each slot: nr 2 gives (69,
            // 5) and nr 5 gives (37, 37).
            klicke_menü(menü, new Point(nr % 4 * 32 + 5, nr / 4 * 32 + 5));
        }

        public void klicke_menü(int menü, Point pixel)
        {
            // Menu 0 and menu 1 are the first and second Befehlsmenü in the depth-first order of
            // finde.
            klicke(finde<Befehlsmenü>(Hauptformular.Spielformular).ElementAt(menü), pixel);
        }

        public void wähle_karte(int id)
        {
            finde<ComboBox>(Hauptformular.Spielformular).First().SelectedIndex = id;
        }

        /// <summary>
        /// Das erste Feld der eigenen Karte, auf dem der Typ gebaut werden kann.
        /// </summary>
        public Point freies_feld(Spieler spieler, string typ, int ab_x)
        {
            Kartenobjekt objekt = (Kartenobjekt)Spiel.Spiellogik.Objekttypen[typ];
            // x has no upper bound. Columns are scanned rightward from ab_x, each from top to
            // bottom, and the first point kann_gebaut_werden accepts is returned.
            for (int x = ab_x; ; x++)
                for (int y = 0; y < spieler.Karte.Größe.Y; y++)
                    if (objekt.kann_gebaut_werden(spieler, new Point(x, y)))
                        return new Point(x, y);
        }

        private static void klicke(Control control, Point pixel)
        {
            // OnMouseClick is protected, so it is called by reflection. This raises the control's
            // MouseClick handling at the pixel with the left button and one click.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, pixel.X, pixel.Y, 0) });
            Application.DoEvents();
        }

        private static System.Collections.Generic.IEnumerable<T> finde<T>(Control control) where T : Control
        {
            // The search is depth-first: a control comes before its own children, which decides
            // what First and ElementAt return.
            foreach (Control c in control.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T t in finde<T>(c))
                    yield return t;
            }
        }

        public void Dispose()
        {
            Hauptformular.Dispose();
        }
    }
}
