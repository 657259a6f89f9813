/*
 * Tests the main form right after startup without starting a game: the main menu with the lobby's
 * own player, adding a local player, and the Quarz text box of a player row. The last test checks
 * that a too large entry is refused and the old value shown again. It also checks that changing a
 * player's Quarz updates the box and raises Spielerinformationen_geändert exactly once.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RTRSP2.Formulare;
using Xunit;

namespace RTRSP2.Tests
{
    public class StartTests
    {
        [Fact]
        public void Hauptformular_zeigt_Hauptmenü_mit_eigenem_Spieler_und_legt_lokalen_Spieler_an()
        {
            Daten.ins_arbeitsverzeichnis();
            using (Hauptformular hauptformular = new Hauptformular())
            {
                hauptformular.Show();
                Application.DoEvents();
                Assert.Same(hauptformular.Hauptmenü, hauptformular.Unterformular);
                Assert.Equal(Eigene_Informationen.standard_name, hauptformular.Hauptmenü.Lobby.Spielerliste.hole_spieler(0).Name);

                hauptformular.Hauptmenü.Controls.OfType<Button>().First(b => b.Text == "Neuer lokaler Spieler").PerformClick();
                Assert.Equal(2, hauptformular.Hauptmenü.Lobby.Spielerliste.Anzahl);
                Assert.Equal(Spielertyp.Konstanten.lokaler_spieler, hauptformular.Hauptmenü.Lobby.Spielerliste.hole_spieler(1).Typ.Typ);
                // flowLayoutPanel1 holds one row per player, so adding a player must also add a
                // row.
                Assert.Equal(2, hauptformular.Hauptmenü.flowLayoutPanel1.Controls.Count);
            }
        }

        [Fact]
        public void Spielerzeile_weist_zu_große_Quarzzahl_ab_und_Änderungen_werden_gemeldet()
        {
            Daten.ins_arbeitsverzeichnis();
            using (Hauptformular hauptformular = new Hauptformular())
            {
                hauptformular.Show();
                Application.DoEvents();
                Spielerliste liste = hauptformular.Hauptmenü.Lobby.Spielerliste;
                int meldungen = 0;
                liste.Spielerinformationen_geändert += (s, e) => meldungen++;
                // Controls[0] is the row of the first player.
                TextBox geld = hauptformular.Hauptmenü.flowLayoutPanel1.Controls[0].Controls.OfType<TextBox>().First(t => t.Name == "geld");

                geld.Text = "99999999999";
                using (KarteneditorTests.bestätige_meldung())
                    typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(geld, new object[] { new KeyPressEventArgs('\r') });
                Assert.Equal("1400", geld.Text);
                // The refused value must not be reported as a change.
                Assert.Equal(0, meldungen);

                // This goes the other way, from the player data to the text box.
                liste.hole_spieler(0).Quarz = 2000;
                Assert.Equal("2000", geld.Text);
                Assert.Equal(1, meldungen);
            }
        }
    }
}
