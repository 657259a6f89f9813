using System.Linq;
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
                Assert.Equal(2, hauptformular.Hauptmenü.flowLayoutPanel1.Controls.Count);
            }
        }
    }
}
