using System.Linq;
using Xunit;

namespace RTRSP2.Tests
{
    public class KiTests
    {
        [Fact]
        public void Computerspieler_setzt_Haupthaus_und_baut_von_seinem_Quarz()
        {
            using (Spieltisch tisch = new Spieltisch(Spielertyp.Künstliche_intelligenz))
            {
                Spieler ki = tisch[1];
                tisch.klicke_feld(tisch.freies_feld(tisch[0], "Haupthaus", 0));
                tisch.runde_beenden();

                Assert.Equal(1, tisch.Spiel.Spiellogik.Rundenanzahl);
                Assert.Single(ki.Karte.Objektliste.Values.OfType<Haupthaus>());
                int kosten = ki.Karte.Objektliste.Values.OfType<Baustelle>().Sum(b => b.Typ.Kosten);
                Assert.True(kosten > 0);
                Assert.Equal(1400 - kosten + 200, ki.Quarz);
                Assert.True(ki.Quarz - 200 >= 0);
            }
        }
    }
}
