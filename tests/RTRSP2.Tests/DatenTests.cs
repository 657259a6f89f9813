using System.Linq;
using Xunit;

namespace RTRSP2.Tests
{
    public class DatenTests
    {
        [Fact]
        public void Data_root_rdf_liefert_Objekttypen_Grafiken_und_Karten()
        {
            Spiel spiel = Daten.neues_spiel();
            spiel.initialisieren();
            Grafikliste grafik = spiel.Grafikliste;

            foreach (Kartenobjekt o in spiel.Spiellogik.Objekttypen.Values.OfType<Kartenobjekt>().Where(o => o is Gebäude || o is Materialobjekte))
            {
                Assert.True(o.Stabilität > 0 && o.Größe > 0, o.Name);
                Assert.NotNull(grafik.grafik_holen(o.Name, 0, 0));
                Assert.NotNull(grafik.grafik_holen(o.Name, o.Status, 0));
                if (o is Gebäude)
                {
                    Assert.True(((Gebäude)o).Kosten > 0, o.Name);
                    Assert.True(!o.Setzbar || grafik.gebäudeicons_holen(o.Name).Icon32 != null, o.Name);
                }
            }
            Assert.Equal(2, ((Kartenobjekt)spiel.Spiellogik.Objekttypen["Große_Baustelle"]).Größe);
            Assert.NotNull(grafik.menüicon_holen("Gebäude", 1));
            Assert.NotNull(grafik.menüicon_holen("Raketenabwehr", 2));
            for (int k = 0; k < 120; k++)
            {
                Assert.NotNull(grafik.grafik_holen("Landschaften", k / 3, k % 3));
            }
            Assert.NotNull(grafik.überlagerungsgrafik_holen("rakete", 2));
            Assert.NotNull(grafik.überlagerungsgrafik_holen("Kraftwerkrauch", 10));
            Assert.NotNull(grafik.überlagerungsgrafik_holen("Explosion", 0));
            Assert.NotNull(grafik.überlagerungsgrafik_holen("Abwehrrakete", 0));
            Assert.True(spiel.Landschaften_geladen);

            Assert.Equal(new[] { "Map", "Map2" }, spiel.Dateisystem.gehe_zu_pfad("/Karten").Dateien.Values.Select(d => d.Name).OrderBy(n => n));
            foreach (string name in new[] { "Map", "Map2" })
            {
                Karte karte = new Karte(spiel.Dateisystem, name, new Spieler(spiel.Spiellogik));
                Assert.True(karte.berechne_bebaubare_felder() > 0, name);
            }
        }
    }
}
