/*
 * Records three rounds of building and then replays them as the replay window does. It compares
 * the objects on the map after each step against the recorded state. objekte turns a map into one
 * string of name, position and Stabilität per object, so comparing two maps means comparing two
 * strings.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace RTRSP2.Tests
{
    public class WiederholungTests
    {
        static string objekte(Karte karte)
        {
            // The order follows Objektliste.Values, so both maps must list their objects in the
            // same order for the strings to match.
            return string.Join(";", karte.Objektliste.Values.Select(o => o.Name + o.Position + o.Stabilität));
        }

        [Fact]
        public void Aufgezeichnete_Runden_werden_wie_im_Wiederholungsfenster_abgespielt()
        {
            var spiel = Daten.neues_spiel();
            var spieler = new Spieler(spiel.Spiellogik);
            // One main house may still be placed, which the build in the first round needs.
            spieler.Spielerinformationen.Noch_zu_setzende_Haupthäuser = 1;
            spieler.Quarz = 1000;
            spieler.lade_karte("Map2");
            string karte = objekte(spieler.Karte);

            // drei Runden: Haupthaus, Mine, Raketenabwehr
            var runden = new List<string>();
            spieler.baue_gebäude((Gebäude)spiel.Spiellogik.Objekttypen["Haupthaus"], new Point(1, 12));
            runden.Add(objekte(spieler.Karte));
            spieler.ende_der_runde();
            spieler.baue_gebäude((Gebäude)spiel.Spiellogik.Objekttypen["Mine"], new Point(4, 13));
            runden.Add(objekte(spieler.Karte));
            spieler.ende_der_runde();
            spieler.baue_gebäude((Gebäude)spiel.Spiellogik.Objekttypen["Raketenabwehr"], new Point(1, 14));
            runden.Add(objekte(spieler.Karte));
            spieler.ende_der_runde();
            // Every round must leave a different state, or a replay that skipped or repeated a
            // round could still pass.
            Assert.Equal(3, runden.Distinct().Count());

            string datei = Path.GetTempFileName();
            spieler.Wiederholungen.speichern(datei);

            // wie Wiederholung.wiederholung_laden_Click und nächste_runde_Click, zweimal geladen
            var zuschauer = new Spieler(spiel.Spiellogik);
            // The same file is loaded twice into the same viewer, so a second laden must start
            // again from the first action.
            for (int i = 0; i < 2; i++)
            {
                zuschauer.Wiederholungen.laden(datei);
                // The first action in a replay is the loading of the map, and its map must match
                // the state before any building.
                zuschauer.Karte = ((Karte_laden_Aktion)zuschauer.Wiederholungen.nächste_aktion()).hole_karte();
                Assert.Equal(spieler.Karte.Größe, zuschauer.Karte.Größe);
                Assert.Equal(karte, objekte(zuschauer.Karte));
                foreach (string runde in runden)
                {
                    Assert.False(zuschauer.Wiederholungen.ist_am_ende());
                    ((Ende_der_Runde_Aktion)zuschauer.Wiederholungen.nächste_aktion()).ausführen();
                    Assert.Equal(runde, objekte(zuschauer.Karte));
                }
                Assert.True(zuschauer.Wiederholungen.ist_am_ende());
                // Past the end, nächste_aktion returns null and does not throw.
                Assert.Null(zuschauer.Wiederholungen.nächste_aktion());
            }
            File.Delete(datei);
        }
    }
}
