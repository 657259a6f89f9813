/*
 * Exercises the computer player in two ways. The first goes through a Spieltisch, where the human
 * sets a Haupthaus and ends the round so the Ki acts. The second calls Ki.mache_runde directly:
 * first on Map with mine and missile defence scored down, then on an 8 by 8 map with no building
 * site.
 */
using System.Linq;
using RTRSP2.KI;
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
                // Quarz must equal 1400 minus the construction-site costs plus 200. For example,
                // costs of 600 leave 1000.
                Assert.Equal(1400 - kosten + 200, ki.Quarz);
                // Equivalent to 1400 − kosten ≥ 0: the computer player never spends more than it
                // had.
                Assert.True(ki.Quarz - 200 >= 0);
            }
        }

        /// <summary>
        /// Sind Mine und Raketenabwehr schlechter bewertet als die übrigen Gebäude, baut der Computerspieler eines der übrigen;
        /// auf einer Karte ohne Bauplatz (nur Wasser) setzt er nichts und behält sein Quarz.
        /// </summary>
        [Fact]
        public void Computerspieler_baut_auch_andere_Gebäude_und_hört_ohne_Platz_auf()
        {
            Spiel spiel = Daten.neues_spiel();
            Ki ki = new Ki();
            ki.Spieler = new Spieler(spiel.Spiellogik);
            ki.Spieler.Karte.lade_rdf_karte(spiel.Dateisystem, "/Karten/Map", ki.Spieler);
            ki.Spieler.Quarz = 1400;
            ki.Parameter.mine.start_solleinkommen = -1000;
            ki.Parameter.raketenabwehr.startwert = -1000;
            ki.mache_runde();
            Assert.NotEmpty(ki.Spieler.Karte.Objektliste.Values.OfType<Baustelle>());
            Assert.True(ki.Spieler.Quarz < 1400);

            ki.Spieler = new Spieler(spiel.Spiellogik);
            ki.Spieler.Karte.neue_karte_erzeugen(8, 8);
            // The player still owes one Haupthaus, so the empty Objektliste shows that even this
            // placement was skipped.
            ki.Spieler.Spielerinformationen.Noch_zu_setzende_Haupthäuser = 1;
            ki.Spieler.Quarz = 1400;
            ki.mache_runde();
            Assert.Empty(ki.Spieler.Karte.Objektliste);
            Assert.Equal(1400, ki.Spieler.Quarz);
        }
    }
}
