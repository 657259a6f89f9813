/*
 * Builds the game's class data in one in-memory multifile and saves it to Data/root.rdf. Main
 * calls helpers that each create files through datei, which finds or creates the folder chain
 * under the shared root. bild stores a bitmap and returns its path, so the Textdatei lists written
 * by liste refer to pictures by path. objekttyp writes parsed properties, a block picture and
 * optional icons, and karte builds and serialises maps. Everything stays in mf until speichern
 * runs last, so every file must be created before that call.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace RTRSP2.Datenerzeugung
{
    /// <summary>
    /// Erzeugt ./Data/root.rdf mit den Klassen des Spiels: die Eigenschaften der Objekttypen,
    /// einfarbige Platzhaltergrafiken und die Karten Map und Map2. Aufruf im Wurzelordner des Projekts.
    /// </summary>
    static class Program
    {
        // Landschaften, wie der Karteneditor sie an setze_feld übergibt
        private const int gras = 0, gebirge = 1, matsch = 3, wasser = 5;

        /// <summary>
        /// Shared container; every datei call adds a file somewhere in its tree.
        /// </summary>
        private static MemoryMultifile mf = new MemoryMultifile();

        /// <summary>
        /// Diamond touching the midpoints of a 64x32 tile's edges.
        /// </summary>
        private static Point[] raute = { new Point(0, 16), new Point(32, 0), new Point(64, 16), new Point(32, 32) };

        static void Main()
        {
            // The status number is how often the one picture path is repeated in the list; for
            // example, Haupthaus gets 11 lines, each naming /Gebäude/Haupthaus/Bild.
            objekttyp("Gebäude", "Haupthaus", Color.Crimson, 11, true, "Größe=2;Timer=1;Kosten=1000;Bauzeit=3;Stabilität=500;Quarz Eingefahren=100;Quarz Ausgefahren=200;Schadensfaktor Ausgefahren=1.5");
            objekttyp("Gebäude", "Mine", Color.Goldenrod, 12, true, "Größe=1;Timer=1;Kosten=300;Bauzeit=2;Stabilität=200;Quarz 1=100;Quarz 2=200;Stufe 2=300");
            objekttyp("Gebäude", "Raketenabwehr", Color.DarkViolet, 24, true, "Größe=1;Timer=1;Kosten=400;Bauzeit=2;Stabilität=150;Stabilität 2=200;Stabilität 3=250;Stabilität 4=300;Stufe 2=200;Stufe 3=300;Stufe 4=400;Abwehrraketen 1=1;Abwehrraketen 2=2;Abwehrraketen 3=3;Abwehrraketen 4=4;Reichweite=5;Genauigkeit=0.8");
            objekttyp("Gebäude", "Raketenrampe", Color.OrangeRed, 5, true, "Größe=1;Timer=1;Kosten=500;Bauzeit=3;Stabilität=200;Nachladedauer=2");
            objekttyp("Gebäude", "Radar", Color.Cyan, 17, true, "Größe=1;Timer=1;Kosten=300;Bauzeit=2;Stabilität=100;Reichweite=5;Maximalverbesserung=0.95;Verbesserungsfaktor=4");
            objekttyp("Gebäude", "Kraftwerk", Color.Magenta, 1, true, "Größe=2;Timer=1;Kosten=400;Bauzeit=2;Stabilität=200");
            objekttyp("Gebäude", "Recycler", Color.Teal, 1, true, "Größe=1;Timer=1;Kosten=200;Bauzeit=2;Stabilität=150");
            objekttyp("Gebäude", "Kleine_Baustelle", Color.Khaki, 6, false, "Größe=1;Timer=1;Kosten=1;Bauzeit=1;Stabilität=100");
            objekttyp("Gebäude", "Große_Baustelle", Color.Tan, 6, false, "Größe=2;Timer=1;Kosten=1;Bauzeit=1;Stabilität=100");
            objekttyp("Objekte", "Baum", Color.DarkGreen, 4, false, "Größe=1;Timer=0;Stabilität=10");
            objekttyp("Objekte", "Stein", Color.DarkSlateGray, 1, false, "Größe=1;Timer=0;Stabilität=10");

            // Each colour becomes a 32x32 picture Menü0, Menü1, … under the path, listed in
            // argument order.
            menüliste("/Gebäude/Haupthaus/", Color.LightGreen, Color.DarkOrange);   // Ausfahren, Einfahren
            menüliste("/Gebäude/Mine/", Color.Gold);                                // Aufrüsten
            menüliste("/Gebäude/Raketenabwehr/", Color.LightSkyBlue, Color.DeepSkyBlue, Color.Navy); // Aufrüsten auf Stufe 2, 3, 4
            menüliste("/Gebäude/Raketenrampe/", Color.Red);                         // Rakete abschießen
            menüliste("/Gebäude/Gebäude/", Color.Black, Color.White);               // Abreißen, Reparieren

            // Bild 0 Gras, 1-13 Gebirge, 14-26 Matsch, 27-39 Wasser; je Bild drei Variationen
            string[] landschaften = { bild("/Landschaften/Gras", malen(64, 32, g => g.FillPolygon(new SolidBrush(Color.LimeGreen), raute))),
                bild("/Landschaften/Gebirge", malen(64, 32, g => g.FillPolygon(Brushes.Silver, raute))),
                bild("/Landschaften/Matsch", malen(64, 32, g => g.FillPolygon(Brushes.SaddleBrown, raute))),
                bild("/Landschaften/Wasser", malen(64, 32, g => g.FillPolygon(Brushes.RoyalBlue, raute))) };
            // Entry k uses picture k/3 and ground (k/3+12)/13. For example, k=42 gives picture 14,
            // and (14+12)/13 = 2 selects Matsch. Pictures 1 to 13 all give 1, and k=119 gives
            // picture 39, which is Wasser.
            liste("/Landschaften/liste", Enumerable.Range(0, 120).Select(k => landschaften[(k / 3 + 12) / 13]).ToArray());

            // The same rocket path fills the first two list lines.
            string rakete = bild("/Überlagerungen/rakete/Rakete", fläche(16, 16, Color.Red));
            // The outline ends at 63 and 31 so the stroke stays inside the 64x32 bitmap.
            liste("/Überlagerungen/rakete/liste", rakete, rakete, bild("/Überlagerungen/rakete/Ziel", malen(64, 32, g => g.DrawPolygon(Pens.Red, new Point[] { new Point(0, 16), new Point(32, 0), new Point(63, 16), new Point(32, 31) }))));
            // Eleven lines, all naming the single smoke picture.
            liste("/Überlagerungen/Kraftwerkrauch/liste", Enumerable.Repeat(bild("/Überlagerungen/Kraftwerkrauch/Rauch", fläche(16, 16, Color.Gray)), 11).ToArray());
            liste("/Überlagerungen/Explosion/liste", bild("/Überlagerungen/Explosion/Explosion", malen(64, 64, g => g.FillEllipse(Brushes.Orange, 0, 0, 63, 63))));
            liste("/Überlagerungen/Abwehrrakete/liste", bild("/Überlagerungen/Abwehrrakete/Abwehrrakete", fläche(8, 8, Color.Yellow)));

            // je Fleck: x, y, Landschaft, Pinselgröße
            karte("Map", 20, 20, true, 4, 4, wasser, 5, 5, 7, wasser, 3, 15, 4, gebirge, 3, 16, 6, gebirge, 3, 5, 15, matsch, 3);
            karte("Map2", 24, 16, false, 12, 8, wasser, 5, 3, 3, gebirge, 3, 20, 12, gebirge, 3, 19, 3, matsch, 3);

            // File.Delete does not fail when the file is missing, but it does fail when the folder
            // is missing, so the folder is created first.
            Directory.CreateDirectory("Data");
            File.Delete("Data/root.rdf"); // speichern hängt sonst an die vorhandene Datei an
            mf.speichern("Data/root.rdf");
        }

        /// <summary>
        /// Eigenschaften, ein Bild für alle Status und (bei Gebäuden) die Icons eines Objekttyps.
        /// </summary>
        private static void objekttyp(string art, string name, Color farbe, int status, bool icons, string werte)
        {
            string pfad = "/" + art + "/" + name + "/";
            Eigenschaftendatei e = datei<Eigenschaftendatei>(pfad + "Eigenschaften");
            // If a key repeats, the later value wins. An entry without '=' throws, so the string
            // may not be empty or end in ';'.
            foreach (string wert in werte.Split(';'))
            {
                e.Eigenschaften[wert.Split('=')[0]] = wert.Split('=')[1];
            }
            // ein Block, dessen Grundfläche unten im Bild liegt (vgl. SpielfeldNeu.cs)
            int n = int.Parse(e.Eigenschaften["Größe"]), b = 64 * n, h = 32 * n + 32;
            // With n=1 the points are (0,48), (32,64), (64,48), (64,16), (32,0) and (0,16). The
            // lower three trace the footprint's front edges along the bottom of the bitmap, and
            // the top is raised 32 pixels.
            Point[] block = { new Point(0, h - 16 * n), new Point(32 * n, h), new Point(b, h - 16 * n), new Point(b, h - 16 * n - 32), new Point(32 * n, 0), new Point(0, h - 16 * n - 32) };
            liste(pfad + "liste", Enumerable.Repeat(bild(pfad + "Bild", malen(b, h, g => g.FillPolygon(new SolidBrush(farbe), block))), status).ToArray());
            if (icons)
            {
                // Only buildings pass true; the 64 icon is listed before the 32 icon.
                liste(pfad + "Iconliste", bild(pfad + "Icon64", fläche(64, 64, farbe)), bild(pfad + "Icon32", fläche(32, 32, farbe)));
            }
        }

        private static void menüliste(string pfad, params Color[] farben)
        {
            liste(pfad + "Menüliste", farben.Select((farbe, k) => bild(pfad + "Menü" + k, fläche(32, 32, farbe))).ToArray());
        }

        private static void karte(string name, int breite, int höhe, bool zufallsobjekte, params int[] flecken)
        {
            Karte k = new Karte();
            k.neue_karte_erzeugen(breite, höhe);
            // Every field is set to grass first, so the patches below draw over a complete ground.
            for (int x = 0; x < breite; x++)
            {
                for (int y = 0; y < höhe; y++)
                {
                    k.setze_feld(new Point(x, y), gras, 1);
                }
            }
            // Patches come in fours and are applied in order, so a later patch overwrites an
            // earlier one where they overlap. A count that is not a multiple of four throws.
            for (int i = 0; i < flecken.Length; i += 4)
            {
                k.setze_feld(new Point(flecken[i], flecken[i + 1]), flecken[i + 2], flecken[i + 3]);
            }
            k.Eigenschaften.Zufallsobjekte = zufallsobjekte;
            // The map is written into the data of a new Binärdatei at /Karten/<name>.
            k.schreibe_in_stream(new StreamUtil(datei<Binärdatei>("/Karten/" + name).Daten));
        }

        private static Bitmap fläche(int breite, int höhe, Color farbe)
        {
            return malen(breite, höhe, g => g.Clear(farbe));
        }

        private static Bitmap malen(int breite, int höhe, Action<Graphics> malen)
        {
            // The Graphics object is disposed before returning; the bitmap itself stays alive and
            // is handed to the file that stores it.
            Bitmap bmp = new Bitmap(breite, höhe);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                malen(g);
            }
            return bmp;
        }

        private static string bild(string pfad, Bitmap bmp)
        {
            // The path is returned so the call can be nested directly inside a liste argument.
            datei<Bilddatei>(pfad).Bild = bmp;
            return pfad;
        }

        private static void liste(string pfad, params string[] zeilen)
        {
            datei<Textdatei>(pfad).Strings = zeilen.ToList();
        }

        /// <summary>
        /// Legt eine Datei mit ihren Ordnern an; sie wird beim Speichern geschrieben.
        /// </summary>
        private static T datei<T>(string pfad) where T : Datei, new()
        {
            // Dropping empty entries removes the piece before the leading '/' and after any
            // trailing '/'. The last piece is the file name and the others are folders.
            string[] teile = pfad.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            Ordner o = mf.Root;
            for (int i = 0; i < teile.Length - 1; i++)
            {
                // When neuer_ordner yields null, the existing subfolder is looked up under its
                // upper-case name. This lets several paths such as /Gebäude/... share one folder.
                o = o.neuer_ordner(teile[i]) ?? o.Unterordner[teile[i].ToUpper()];
            }
            T d = new T();
            d.Name = teile[teile.Length - 1];
            o.neue_datei(d);
            d.Geändert = true;
            return d;
        }
    }
}
