/*
 * Drives whole games through the real forms by means of Spieltisch, with two players at one
 * machine. The first test follows placing main houses, passing turns, round count and Quarz
 * income. It then builds a Mine, including a click the build menu must ignore, and draws a map
 * whose Mine image is missing. The second test fires a rocket from one player's ramp onto the
 * other's main house, once without and once with a missile defence next to the target.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RTRSP2.Tests
{
    public class SpielTests
    {
        [Fact]
        public void Haupthaus_Baustelle_Gebäude_Quarz_und_Runden()
        {
            // Spielertyp.Lokaler_spieler adds a second player at this machine, so tisch[0] is the
            // player who starts and tisch[1] the other.
            using (Spieltisch tisch = new Spieltisch(Spielertyp.Lokaler_spieler))
            {
                Spieler erster = tisch[0], zweiter = tisch[1];
                Point haus = tisch.freies_feld(erster, "Haupthaus", 0);
                tisch.klicke_feld(haus);
                Assert.IsType<Haupthaus>(erster.Karte.hole_feld(haus).Objekt);
                Assert.Equal(0, erster.Spielerinformationen.Noch_zu_setzende_Haupthäuser);

                // die Runde geht an den zweiten Spieler, dann beginnt die nächste Runde beim ersten
                tisch.runde_beenden();
                Assert.Same(zweiter, tisch.Spiel.Spiellogik.Aktueller_spieler);
                // Between turns the form for the next player is the shown subform, and ok() closes
                // it before the next player can click.
                Assert.Same(tisch.Hauptformular.Nächster_Spieler, tisch.Hauptformular.Unterformular);
                tisch.ok();
                tisch.klicke_feld(tisch.freies_feld(zweiter, "Haupthaus", 0));
                tisch.runde_beenden();
                Assert.Same(erster, tisch.Spiel.Spiellogik.Aktueller_spieler);
                Assert.Equal(1, tisch.Spiel.Spiellogik.Rundenanzahl);
                // 1400 is the starting Quarz and 200 is what the first player holds more after the
                // first full round.
                Assert.Equal(1400 + 200, erster.Quarz);
                tisch.ok();

                // ein Klick rechts neben das Raster des Baumenüs wählt kein Gebäude der nächsten Zeile
                Point mine = tisch.freies_feld(erster, "Mine", haus.X + 3);
                Kartenobjekt vorher = erster.Karte.hole_feld(mine).Objekt;
                // x = 128 is the first pixel past the fourth 32-pixel column. Read as a grid index
                // it would be 4, the first entry of the second row.
                tisch.klicke_menü(0, new Point(4 * 32, 5));
                tisch.klicke_feld(mine);
                Assert.Same(vorher, erster.Karte.hole_feld(mine).Objekt);

                // eine Mine: erst eine Baustelle, nach der Bauzeit die Mine
                tisch.klicke_menü(0, 0);
                tisch.klicke_feld(mine);
                Assert.IsType<Kleine_Baustelle>(erster.Karte.hole_feld(mine).Objekt);
                // The Mine costs 300, taken from the 1600 at once when the building site is
                // placed.
                Assert.Equal(1600 - 300, erster.Quarz);
                // Each pass ends the turn of both players, so the three passes take Rundenanzahl
                // from 1 to 4.
                for (int runde = 0; runde < 3; runde++)
                {
                    tisch.runde_beenden();
                    tisch.ok();
                    tisch.runde_beenden();
                    tisch.ok();
                }
                // nach zwei Runden steht die Mine, in der dritten bringt sie Quarz
                Assert.IsType<Mine>(erster.Karte.hole_feld(mine).Objekt);
                Assert.Equal(4, tisch.Spiel.Spiellogik.Rundenanzahl);
                // The sum is 2000.
                Assert.Equal(1300 + 200 + 200 + 200 + 100, erster.Quarz);

                // ohne geladene Grafik der Mine wird die Karte trotzdem gezeichnet
                tisch.Spiel.Grafikliste.Bilder.Remove("Mine");
                // Exceptions thrown in event handlers while DoEvents runs go to
                // Application.ThreadException and not to the test. The handler catches them, and
                // the assert fails if drawing threw.
                Exception fehler = null;
                ThreadExceptionEventHandler melden = (s, e) => fehler = e.Exception;
                Application.ThreadException += melden;
                tisch.klicke_feld(haus);
                Application.ThreadException -= melden;
                Assert.Null(fehler);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Rakete_trifft_oder_wird_abgewehrt(bool abwehr)
        {
            using (Spieltisch tisch = new Spieltisch(Spielertyp.Lokaler_spieler))
            {
                Spieler angreifer = tisch[0], verteidiger = tisch[1];
                tisch.klicke_feld(tisch.freies_feld(angreifer, "Haupthaus", 0));
                // The ramp is created from its type and entered directly, without building or
                // paying, so the test can fire at once.
                Raketenrampe rampe = (Raketenrampe)tisch.Spiel.Spiellogik.Objekttypen["Raketenrampe"].erzeugen();
                rampe.Spieler = angreifer;
                rampe.Position = tisch.freies_feld(angreifer, "Raketenrampe", 0);
                angreifer.Karte.objekt_eintragen(rampe);
                // Ending the turn and confirming gives the move to the defender, who places the
                // main house that serves as the target.
                tisch.runde_beenden();
                tisch.ok();

                Point ziel = tisch.freies_feld(verteidiger, "Haupthaus", 0);
                tisch.klicke_feld(ziel);
                Raketenabwehr schutz = null;
                if (abwehr)
                {
                    // eine Raketenabwehr nahe am Ziel, die dort sicher trifft
                    Objekt typ = tisch.Spiel.Spiellogik.Objekttypen["Raketenabwehr"];
                    typ.Eigenschaften["Genauigkeit"] = "10";
                    schutz = (Raketenabwehr)typ.erzeugen();
                    schutz.Spieler = verteidiger;
                    // The offsets -2 to 3 on each axis give 36 candidate fields around the target.
                    // First throws if none of them can be built on.
                    schutz.Position = Enumerable.Range(-2, 6).SelectMany(x => Enumerable.Range(-2, 6).Select(y => new Point(ziel.X + x, ziel.Y + y)))
                        .First(p => schutz.kann_gebaut_werden(verteidiger, p));
                    verteidiger.Karte.objekt_eintragen(schutz);
                    schutz.ende_der_runde();
                    typ.Eigenschaften["Genauigkeit"] = "0.8";
                }
                tisch.runde_beenden();
                tisch.ok();

                // die Rampe wählen, Rakete abschießen, die Rakete wählen und auf die Karte des Verteidigers zielen
                tisch.klicke_feld(rampe.Position);
                tisch.klicke_menü(1, 0);
                Angriffsobjekt rakete = Assert.Single(angreifer.Angriffsobjektliste);
                tisch.klicke_menü(1, 2);
                tisch.wähle_karte(1);
                tisch.klicke_feld(ziel);
                Assert.Same(verteidiger, rakete.Verteidiger);
                // Karten[1] is the attacker's copy of the defender's map, picked in the ComboBox
                // one line earlier.
                Assert.Same(angreifer.Karten[1], rakete.Gegnerische_karte);

                // The hit is checked only after the attacker ends, the defender confirms and ends
                // too, so the rocket has passed the defender's turn.
                tisch.runde_beenden();
                tisch.ok();
                tisch.runde_beenden();

                Kartenobjekt getroffen = verteidiger.Karte.hole_feld(ziel).Objekt;
                if (abwehr)
                {
                    // kein Schaden; der Angreifer sieht auf seiner Kopie die Abwehr, die seine Rakete abgeschossen hat
                    Assert.Equal(getroffen.Maximal_Stabilität, getroffen.Stabilität);
                    Assert.IsType<Raketenabwehr>(angreifer.Karten[1].hole_feld(schutz.Position).Objekt);
                }
                else
                {
                    Assert.True(getroffen.Stabilität < getroffen.Maximal_Stabilität);
                    // The attacker's copy must show the same damaged Stabilität as the defender's
                    // own map.
                    Assert.Equal(getroffen.Stabilität, angreifer.Karten[1].hole_feld(ziel).Objekt.Stabilität);
                }
                // Whether the rocket hit or was shot down, it no longer counts as an attack object
                // of the attacker.
                Assert.Empty(angreifer.Angriffsobjektliste);

                // die Animation zeigt die Kopie der gegnerischen Karte, deren Objekte ihre Timer ausführen
                tisch.ok();
                Assert.Same(angreifer.Karten[1], tisch.Spiel.Aktuelle_karte);
                // One run of the timers on that copy must not throw.
                tisch.Spiel.timer_ausführen();
            }
        }
    }
}
