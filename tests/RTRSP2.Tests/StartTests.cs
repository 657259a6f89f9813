using System.Linq;
using System.Windows.Forms;
using RTRSP2.Formulare;
using Xunit;

namespace RTRSP2.Tests
{
    public class StartTests
    {
        [Fact]
        public void Hauptformular_zeigt_Hauptmenü_mit_eigenem_Spieler()
        {
            Daten.ins_arbeitsverzeichnis();
            using (Hauptformular hauptformular = new Hauptformular())
            {
                hauptformular.Show();
                Application.DoEvents();
                Assert.Same(hauptformular.Hauptmenü, hauptformular.Unterformular);
                Assert.Equal(Eigene_Informationen.standard_name, hauptformular.Hauptmenü.Lobby.Spielerliste.hole_spieler(0).Name);
            }
        }
    }
}
