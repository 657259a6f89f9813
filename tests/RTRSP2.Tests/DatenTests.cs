/*
 * Checks three separate pieces of the data layer. First, the data loaded through Daten.neues_spiel
 * gives buildings and material objects with positive values and graphics, and it provides the
 * menu, landscape and overlay graphics and two maps with buildable fields. Second, StreamUtil
 * reads back everything it wrote, even when the underlying stream returns at most three bytes per
 * Read. Third, Multifiles.Multifile opens an old folder table with 135-byte entries from temporary
 * .fat and .dat files.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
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

            // Only buildings and material objects are checked. Each one needs positive Stabilität
            // and Größe and a graphic for status 0 and for its current Status.
            foreach (Kartenobjekt o in spiel.Spiellogik.Objekttypen.Values.OfType<Kartenobjekt>().Where(o => o is Gebäude || o is Materialobjekte))
            {
                Assert.True(o.Stabilität > 0 && o.Größe > 0, o.Name);
                Assert.NotNull(grafik.grafik_holen(o.Name, 0, 0));
                Assert.NotNull(grafik.grafik_holen(o.Name, o.Status, 0));
                if (o is Gebäude)
                {
                    Assert.True(((Gebäude)o).Kosten > 0, o.Name);
                    // A building with Setzbar false needs no 32-pixel icon, but a placeable one
                    // must have Icon32.
                    Assert.True(!o.Setzbar || grafik.gebäudeicons_holen(o.Name).Icon32 != null, o.Name);
                }
            }
            Assert.Equal(2, ((Kartenobjekt)spiel.Spiellogik.Objekttypen["Große_Baustelle"]).Größe);
            Assert.NotNull(grafik.menüicon_holen("Gebäude", 1));
            Assert.NotNull(grafik.menüicon_holen("Raketenabwehr", 2));
            // 120 lookups cover landscape indices 0 to 39, each with variations 0 to 2. For
            // example, k = 7 asks for grafik_holen("Landschaften", 2, 1).
            for (int k = 0; k < 120; k++)
            {
                Assert.NotNull(grafik.grafik_holen("Landschaften", k / 3, k % 3));
            }
            Assert.NotNull(grafik.überlagerungsgrafik_holen("rakete", 2));
            Assert.NotNull(grafik.überlagerungsgrafik_holen("Kraftwerkrauch", 10));
            Assert.NotNull(grafik.überlagerungsgrafik_holen("Explosion", 0));
            Assert.NotNull(grafik.überlagerungsgrafik_holen("Abwehrrakete", 0));
            Assert.True(spiel.Landschaften_geladen);

            // Names are sorted before comparing, so /Karten must hold exactly Map and Map2 in any
            // order.
            Assert.Equal(new[] { "Map", "Map2" }, spiel.Dateisystem.gehe_zu_pfad("/Karten").Dateien.Values.Select(d => d.Name).OrderBy(n => n));
            foreach (string name in new[] { "Map", "Map2" })
            {
                Karte karte = new Karte(spiel.Dateisystem, name, new Spieler(spiel.Spiellogik));
                Assert.True(karte.berechne_bebaubare_felder() > 0, name);
            }
        }

        /// <summary>
        /// liefert wie ein Netzwerk- oder Pipestrom höchstens drei Bytes je Read
        /// </summary>
        class Stückweise : MemoryStream
        {
            public Stückweise(byte[] daten) : base(daten) { }
            public override bool CanSeek => false;
            /// <summary>
            /// Caps every Read at three bytes. A 4-byte int then needs at least two Reads, and the
            /// 1500-byte block needs at least 500.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 3));
        }

        [Fact]
        public void StreamUtil_liest_Zahlen_Texte_und_Blöcke_ganz_auch_wenn_der_Stream_stückweise_liefert()
        {
            MemoryStream daten = new MemoryStream();
            StreamUtil u = new StreamUtil(daten);
            // The cast to byte wraps, so i = 256 becomes 0 and the block repeats 0..255.
            byte[] block = Enumerable.Range(0, 1500).Select(i => (byte)i).ToArray();
            u.schreibe_int32(123456789);
            u.schreibe_string("Haupthaus");
            u.schreibe_string_unicode("Raketenabwehr");
            u.schreibe_stream(new MemoryStream(block));
            u.schreibe_int32(42);

            // The reader gets the same bytes as were written, but only through Stückweise, so each
            // value has to be put together from several short Reads.
            StreamUtil l = new StreamUtil(new Stückweise(daten.ToArray()));
            Assert.Equal(123456789, l.lese_int32());
            Assert.Equal("Haupthaus", l.lese_string());
            Assert.Equal("Raketenabwehr", l.lese_string_unicode());
            MemoryStream gelesen = new MemoryStream();
            l.lese_stream(gelesen);
            Assert.Equal(block, gelesen.ToArray());
            Assert.Equal(42, l.lese_int32());
            // All written values have been consumed, so one more int must raise
            // EndOfStreamException rather than return a partial value.
            Assert.Throws<EndOfStreamException>(() => l.lese_int32());
        }

        [Fact]
        public void Alte_Multifile_liest_eine_Ordnertabelle_mit_Einträgen_zu_135_Bytes()
        {
            // A random base name in the temp folder keeps runs apart; .fat and .dat are appended
            // to it.
            string datei = Path.Combine(Path.GetTempPath(), "alt_" + Guid.NewGuid().ToString("N"));
            using (BinaryWriter fat = new BinaryWriter(File.Create(datei + ".fat")))
            {
                // Wurzel (id 0) mit dem Unterordner "karte" (id 1), dessen Daten in der .dat von 1 bis 4 stehen
                foreach (var (id, name, asub, adata, edata) in new[] { (0, "/", 1L, 0L, 0L), (1, "karte", 0L, 1L, 4L) })
                {
                    // Each entry is laid out as int id (4), short (2), name-length byte (1),
                    // 25-byte zero-padded ASCII name and seven longs (56): 88 bytes, padded with
                    // 47 zeros to 135.
                    fat.Write(id);
                    fat.Write((short)0);
                    fat.Write((byte)name.Length);
                    fat.Write(Encoding.ASCII.GetBytes(name.PadRight(25, '\0')));
                    // The longs are written in the order asub, 0, adata, edata, 0, 0, 0. The
                    // root's asub points to id 1, and "karte" gets the data range 1 to 4.
                    foreach (long zahl in new[] { asub, 0, adata, edata, 0, 0, 0 })
                        fat.Write(zahl);
                    fat.Write(new byte[135 - 88]);
                }
            }
            // The leading zero byte is outside the range 1 to 4, so "karte" must read exactly 7,
            // 8, 9.
            File.WriteAllBytes(datei + ".dat", new byte[] { 0, 7, 8, 9 });
            Multifiles.Multifile mf = new Multifiles.Multifile();
            mf.öffnen(datei);
            // If lese_stream returns null, ?. passes null on and the Equal fails instead of
            // throwing NullReferenceException.
            Assert.Equal(new byte[] { 7, 8, 9 }, mf.lese_stream("karte")?.ToArray());
            mf.schließen();
            File.Delete(datei + ".fat");
            File.Delete(datei + ".dat");
        }
    }
}
