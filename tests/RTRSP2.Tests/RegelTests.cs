/*
 * Checks game rules without opening any form. It tests the conversion between fields and window
 * pixels on the Spielfeld and the round trip of a map with objects through a MemoryStream. It also
 * tests the descending sort of ratings and how a Spiellogik loads the maps of other players into
 * the Karten list of one player.
 */
using System.Collections.Generic;
using System.Drawing;
using RTRSP2.KI;
using Xunit;

namespace RTRSP2.Tests
{
    public class RegelTests
    {
        [Theory]
        [InlineData(3, 5)]
        [InlineData(-1, 0)]
        public void Feld_wird_zum_Fensterpixel_und_zurück(int x, int y)
        {
            Spielfeld spielfeld = new Spielfeld();
            // The view point is nonzero so that the test also covers the offset; both directions
            // must use it the same way for the round trip to hold.
            spielfeld.Blickpunkt = new Point(100, 40);
            // die Mitte des Feldbilds (64x32, unter dem oberen Rand des 64x64-Kastens)
            Vector mitte = spielfeld.feld_nach_fensterpixel(new Point(x, y)) + new Vector(32, 48);
            Assert.Equal(new Point(x, y), spielfeld.hole_feld_an_bildpunkt(mitte.toPoint()).abrunden().toPoint());
        }

        [Fact]
        public void Karte_mit_Objekten_wird_geschrieben_und_gelesen()
        {
            Spiel spiel = Daten.neues_spiel();
            Spieler spieler = new Spieler(spiel.Spiellogik);
            Karte karte = spieler.Karte;
            // The map is 5 fields wide and 4 high, so Felder[4][0] is the last column of the first
            // row and Felder is indexed [x][y].
            karte.neue_karte_erzeugen(5, 4);
            karte.Felder[2][3].Landschaft = 0;
            karte.Felder[2][3].Landschaftsbild = 0;
            karte.Felder[2][3].Landschaftsvariation = 2;
            spieler.setze_objekt((Kartenobjekt)spiel.Spiellogik.Objekttypen["Baum"], new Point(0, 0));
            spieler.setze_objekt((Kartenobjekt)spiel.Spiellogik.Objekttypen["Mine"], new Point(3, 1));
            // ein Leer räumt sein Feld und wird nicht gespeichert
            karte.objekt_eintragen(new Leer(0, 0));

            System.IO.MemoryStream daten = new System.IO.MemoryStream();
            karte.schreibe_in_stream(new StreamUtil(daten));
            // The stream is rewound because lese_aus_stream reads from the current position, which
            // writing left at the end.
            daten.Position = 0;
            Karte gelesen = new Karte();
            gelesen.lese_aus_stream(new StreamUtil(daten), spieler);

            Assert.Equal(new Point(5, 4), gelesen.Größe);
            Assert.Equal(2, gelesen.Felder[2][3].Landschaftsvariation);
            Assert.Equal(0, gelesen.Felder[2][3].Landschaft);
            // Field (4, 0) was never changed, so this value and its Position come back from what
            // neue_karte_erzeugen set.
            Assert.Equal(31, gelesen.Felder[4][0].Landschaftsbild);
            Assert.Equal(new Point(4, 0), gelesen.Felder[4][0].Position);
            Assert.Null(gelesen.Felder[0][0].Objekt);
            Kartenobjekt mine = Assert.Single(gelesen.Objektliste.Values);
            Assert.IsType<Mine>(mine);
            // Same instance, not just an equal one: reading must put the object in Objektliste and
            // on its field as one object.
            Assert.Same(mine, gelesen.Felder[3][1].Objekt);
        }

        [Fact]
        public void Bewertungen_stehen_nach_dem_Sortieren_absteigend()
        {
            List<Bewertete_Ausgabe> ausgaben = new List<Bewertete_Ausgabe>();
            ausgaben.Add(new Bewertetes_Gebäude(new Mine(), 900));
            ausgaben.Add(new Bewertetes_Gebäude(new Raketenabwehr(), 1000));
            ausgaben.Add(new Bewertetes_Gebäude(new Radar(), 0));
            // List.Sort uses the elements' own comparison, so this pins that comparison to put the
            // higher Wert first, for buildings as for fields.
            ausgaben.Sort();
            Assert.Equal(new float[] { 1000, 900, 0 }, ausgaben.ConvertAll(a => a.Wert).ToArray());

            List<Bewertetes_Feld> felder = new List<Bewertetes_Feld>();
            felder.Add(new Bewertetes_Feld(0.2f, new Feld()));
            felder.Add(new Bewertetes_Feld(0.7f, new Feld()));
            felder.Sort();
            Assert.Equal(0.7f, felder[0].Wert);
        }

        /// <summary>
        /// Kommt ein Spieler hinzu, lädt A dessen Karte an den Index seiner Spielerid nach; eine Datei, die keine Karte ist, bleibt ungeladen.
        /// </summary>
        [Fact]
        public void Gegnerische_Karten_werden_nachgeladen()
        {
            Spiel spiel = Daten.neues_spiel();
            Spiellogik spiellogik = spiel.Spiellogik;
            Spieler a = new Spieler(spiellogik), b = new Spieler(spiellogik);
            a.Karte.lade_rdf_karte(spiel.Dateisystem, "/Karten/Map", a);
            b.Karte.lade_rdf_karte(spiel.Dateisystem, "/Karten/Map2", b);
            spiellogik.Spielerliste.Add(a);
            // The first call runs while only a is in Spielerliste and the second after b has
            // joined. The second call must add b's map at index 1, while slot 0 keeps a's own
            // Karte instance and not a copy.
            spiellogik.gegnerische_karten_nachladen(a);
            spiellogik.Spielerliste.Add(b);
            spiellogik.gegnerische_karten_nachladen(a);

            Assert.Same(a.Karte, a.Karten[0]);
            Assert.Equal("/Karten/Map2", a.Karten[1].Pfad);
            Assert.False(new Karte(spiel.Dateisystem, "/Gebäude/Mine/Eigenschaften", a, true).Geladen);
        }
    }
}
