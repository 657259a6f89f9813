using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace RTRSP2
{
    /// <summary>
    /// Der Kontainer ist der oberste Rootordner von allen mfs.
    /// er kann rekursiv alle gefundenen mfs. in der Wurzelebene laden.
    /// </summary>
    public class Kontainer
    {
        /// <summary>
        /// A root whose Mf is null counts as nothing loaded yet; lade_mf then replaces it with the
        /// first file's root instead of merging into it.
        /// </summary>
        private Ordner root = new Ordner("/");
        public Ordner Root
        {
            get { return root; }
            set { root = value; }
        }
        private List<MemoryMultifile> mfs = new List<MemoryMultifile>();
        internal List<MemoryMultifile> Mfs
        {
            get { return mfs; }
            set { mfs = value; }
        }

        /// <summary>
        /// Erstellt einen Kontainer basierend auf dem angegebenen Pfad.
        /// </summary>
        /// <param name="pfad">Der Pfad nach dem gesucht werden soll.</param>
        public Kontainer(string pfad)
        {
            lade_mfs(pfad);
        }
        /// <summary>
        /// integriert den ersten Ordner in den zweiten.
        /// Dabei werden zuerst die unterordner und danach die Dateien hinzugefügt.
        /// Überschreibung erfolgt nur wenn der Dateiname im Ordner übereinstimmt.
        /// </summary>
        /// <param name="von"></param>
        /// <param name="nach"></param>
        private void ordner_integrieren(Ordner von, Ordner nach)
        {
            Ordner ordner;
            foreach (Ordner o in von.Unterordner.Values)
            {
                if (nach.Unterordner.ContainsKey(o.Name.ToUpper()))
                {
                    ordner = nach.Unterordner[o.Name.ToUpper()];
                    ordner_integrieren(o, ordner);
                }
                else
                {
                    nach.Unterordner.Add(o.Name.ToUpper(), o);
                }
            }
            foreach (Datei d in von.Dateien.Values)
            {
                if (nach.Dateien.ContainsKey(d.Name.ToUpper()))
                {
                    nach.Dateien[d.Name.ToUpper()] = d;
                }
                else
                {
                    nach.Dateien.Add(d.Name.ToUpper(), d);
                }
            }

        }

        /// <summary>
        /// Load order matters: the first file supplies Root, and every later one is merged over it.
        /// </summary>
        public void lade_mf(string datei)
        {
            MemoryMultifile mf = new MemoryMultifile();
            mf.laden(datei);
            mfs.Add(mf);
            if (Root.Mf == null)
            {
                Root = mf.Root;
            }
            else
            {
                ordner_integrieren(mf.Root, Root);
            }
        }

        /// <summary>
        /// speichert alle geänderten Mfs. wieder ab.
        /// </summary>
        public void speichern()
        {
            foreach (MemoryMultifile mf in mfs)
            {
                if (mf.Geändert)
                {
                    mf.speichern();
                }
            }
        }

        /// <summary>
        /// Only drops the in-memory tree and the list of files; nothing is saved or deleted.
        /// </summary>
        public void leeren()
        {
            root = new Ordner();
            root.Name = "/";
            Mfs.Clear();
        }
        public void lade_mfs(string pfad)
        {
            this.lade_mfs(pfad, true);
        }
        /// <summary>
        /// Kümmert sich darum alle Mfs in einem Ordner und dessen 
        /// Unterordnern mit Rootmf zu verknüpfen.
        /// </summary>
        /// <param name="pfad">Der Pfad nach dem gesucht werden soll.</param>
        /// <param name="erstellen">true, wenn noch keine mfs vorhanden sind, die erste erstellt werden soll</param>
        public void lade_mfs(string pfad, bool erstellen)
        {
            // Searches all subdirectories.
            List<string> dateien = new List<string>(Directory.GetFiles(pfad, "*.rdf", SearchOption.AllDirectories));
            if (dateien.Count == 0 && erstellen)
            {
                MemoryMultifile mf = new MemoryMultifile();
                mf.speichern(Path.Combine(pfad, "root.rdf"));
                // This rescan covers the top level only, which is enough because the only file is
                // the one just created.
                dateien = new List<string>(Directory.GetFiles(pfad, "*.rdf"));
            }
            // root.rdf in pfad is loaded first so it becomes Root; the rest follow in sorted order
            // and overlay it.
            string rootpfad = Path.GetFullPath(Path.Combine(pfad, "root.rdf"));
            foreach (string s in dateien)
            {
                if (Path.GetFullPath(s) == rootpfad)
                {
                    // Keeps the spelling returned by GetFiles so that Remove below matches it.
                    // Without a root.rdf, Remove finds nothing and the first sorted file becomes
                    // Root.
                    rootpfad = s;
                    this.lade_mf(s);
                }
            }
            dateien.Remove(rootpfad);
            // The default string comparison follows the current culture, so the merge order, and
            // with it which duplicate file wins, can depend on that culture.
            List<string> sortierte_dateien = new List<string>(dateien.OrderBy(d => d));
            foreach (string s in sortierte_dateien)
            {
                this.lade_mf(s);
            }
        }
        /// <summary>
        /// Erstellt eine neue Multifile in den als Parameter übergebenen Entry, 
        /// wenn der Eintrag ein Ordner ist wird dieser und alle seine Unterordner in die neue
        /// Multifile gelegt.
        /// </summary>
        /// <param name="o">Der zu speichernde Eintrag als Ordner oder Datei.</param>
        public void erstelle_neue_mf(Eintrag o, string dateiname)
        {
            MemoryMultifile mf = new MemoryMultifile();

            if (o is Ordner)
            {
                // Data must be in memory now, because the old files are rewritten or deleted
                // further down.
                ordner_lese_daten_und_geändert((Ordner)o);
                if (o.Vater != null)
                {
                    o.Vater.Unterordner.Remove(o.Name.ToUpper());
                }
            }
            else
            {
                ((Datei)o).lese_daten();
                ((Datei)o).Geändert = true;
                if (o.Vater != null)
                {
                    o.Vater.Dateien.Remove(o.Name.ToUpper());
                }
            }
            // With a Vater, only the old owner is marked changed, so it is saved without o.
            // Without one, o is the root: every loaded file is closed and deleted from disk, and
            // the whole tree goes into the new file.
            if (o.Vater != null)
            {
                o.Vater.Mf.Geändert = true;
            }
            else
            {
                foreach (MemoryMultifile m in Mfs)
                {
                    m.Datei.Close();
                    File.Delete(m.Dateiname);
                }
                mfs.Clear();
            }
            Ordner vater = o.Vater;
            Ordner ordner = null;
            Ordner letzter_ordner = null;
            mf.Root = null;
            // Rebuilds the ancestor chain bottom up as new folders owned by the new file, so o
            // keeps its path. For o at /A/B/x the chain becomes / → A → B → x, and letzter_ordner
            // ends as the new /.
            while (vater != null)
            {
                letzter_ordner = new Ordner();
                letzter_ordner.Mf = mf;
                letzter_ordner.Name = vater.Name;
                if (ordner == null)
                {
                    if (o is Ordner)
                    {
                        letzter_ordner.Unterordner.Add(o.Name.ToUpper(), (Ordner)o);
                    }
                    else
                    {
                        letzter_ordner.Dateien.Add(o.Name.ToUpper(), (Datei)o);
                    }
                    o.Vater = letzter_ordner;
                }
                else
                {
                    letzter_ordner.Unterordner.Add(ordner.Name.ToUpper(), ordner);
                    ordner.Vater = letzter_ordner;
                }
                ordner = letzter_ordner;
                vater = vater.Vater;
            }
            // Still null only when o had no Vater.
            if (letzter_ordner == null)
            {
                mf.Root = (Ordner)o;

            }
            else
            {
                mf.Root = letzter_ordner;
            }
            mf.Dateiname = dateiname;
            mf.Geändert = true;
            mfs.Add(mf);
            if (o is Ordner)
            {
                // ordner_mf_setzen marks each entry's previous file changed before switching it to
                // mf. The check in ordner_väter_korrigieren holds at the top, since o.Vater is
                // already the new chain.
                ordner_mf_setzen((Ordner)o, mf);
                ordner_väter_korrigieren((Ordner)o, o.Vater);
            }
            else
            {
                o.Mf = mf;

            }
            // Writes the new file and every old one that lost entries.
            speichern();
        }
        /// <summary>
        /// Re-points every descendant whose Vater is not the folder holding it, after first
        /// removing it from the old father's dictionary.
        /// </summary>
        private void ordner_väter_korrigieren(Ordner ordner, Ordner vater)
        {
            if (ordner.Vater != vater)
            {
                ordner.Vater.Unterordner.Remove(ordner.Name.ToUpper());
                ordner.Vater = vater;
            }

            foreach (Ordner o in ordner.Unterordner.Values)
            {
                ordner_väter_korrigieren(o, ordner);
            }
            foreach (Datei d in ordner.Dateien.Values)
            {
                if (d.Vater != ordner)
                {
                    d.Vater.Dateien.Remove(d.Name.ToUpper());
                    d.Vater = ordner;
                }
            }
        }

        /// <summary>
        /// Loads every file below ordner and marks it changed, so its bytes are written into the
        /// new file.
        /// </summary>
        private void ordner_lese_daten_und_geändert(Ordner ordner)
        {
            foreach (Ordner o in ordner.Unterordner.Values)
            {
                ordner_lese_daten_und_geändert(o);
            }
            foreach (Datei d in ordner.Dateien.Values)
            {
                d.lese_daten();
                d.Geändert = true;
            }
        }
        /// <summary>
        /// Setzt die Mf. des als Parameter übergebenen Ordners und aller seiner Unterordner und
        /// deren Dateien auf die als Parameter angegebene mf. und erstellt die Unterdateien neu.
        /// </summary>
        /// <param name="ordner"></param>
        /// <param name="m"></param>
        private void ordner_mf_setzen(Ordner ordner, MemoryMultifile m)
        {
            ordner.Mf = m;
            foreach (Ordner o in ordner.Unterordner.Values)
            {
                // Must happen before the reassignment below, or the old file would not be
                // rewritten without this entry.
                o.Mf.Geändert = true;

                ordner_mf_setzen(o, m);
            }
            foreach (Datei d in ordner.Dateien.Values)
            {
                d.Mf.Geändert = true;
                d.Geändert = true;
                d.Mf = m;
            }
        }
        /// <summary>
        /// Geht innerhalb der Multifile von einem Ordner zum nächsten. Der Pfad wird mit / getrennt.
        /// Null oder nichtvorhandene Ordner werden ignoriert.
        /// </summary>
        /// <param name="pfad"></param>
        /// <returns></returns>
        public Ordner gehe_zu_pfad(string pfad)
        {
            // Empty segments are dropped, so "/", "" and "A//B/" all work, and lookup ignores
            // case. pfad must not be null. Returns null at the first missing segment.
            string[] ordnernamen = pfad.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            Ordner aktueller_ordner = Root;
            foreach (string ordnername in ordnernamen)
            {
                if (aktueller_ordner.Unterordner.Keys.Contains(ordnername.ToUpper()))
                {
                    aktueller_ordner = aktueller_ordner.Unterordner[ordnername.ToUpper()];
                }
                else
                {
                    return null;
                }
            }
            return aktueller_ordner;
        }
        /// <summary>
        /// Durchsucht die gesamte dateistruktur nach einer Datei anhand eines Pfades.
        /// Der Name wird in den Pfad eingebunden.
        /// </summary>
        /// <param name="pfad">Der Pfad als String im Format M/Baume/Baum1.bmp.</param>
        /// <returns>Null oder die entsprechende Datei.</returns>
        public Datei hole_datei(string pfad)
        {
            // For M/Baume/Baum1.bmp: name is Baum1.bmp, folder is M/Baume. A path without /
            // returns null, so a file in Root is reached as /name.
            string name = pfad.Substring(pfad.LastIndexOf('/') + 1);
            if (pfad.Contains('/'))
            {
                pfad = pfad.Remove(pfad.LastIndexOf('/'));
                Ordner o = this.gehe_zu_pfad(pfad);
                if (o != null)
                {
                    if (o.Dateien.Keys.Contains(name.ToUpper()))
                    {
                        return o.Dateien[name.ToUpper()];
                    }
                }
                return null;

            }
            else
            {
                return null;
            }
        }

        internal bool ist_geändert()
        {
            foreach (MemoryMultifile m in Mfs)
            {
                if (m.Geändert)
                {
                    return true;
                }
            }
            return false;
        }

        internal void importiere_ordner(string pfad, Ordner ordner)
        {
            ordner.Mf.Geändert = true;
            string[] verzeichnisse = Directory.GetDirectories(pfad);
            foreach (string verzeichnis in verzeichnisse)
            {
                // Tests the full path, so every subdirectory is skipped when pfad itself contains
                // .svn.
                if (!(verzeichnis.Contains(".svn")))
                {
                    string name = Path.GetFileName(verzeichnis);
                    // When neuer_ordner yields null, the existing subfolder with that name is
                    // reused.
                    Ordner unterordner = ordner.neuer_ordner(name) ?? ordner.Unterordner[name.ToUpper()];
                    this.importiere_ordner(verzeichnis, unterordner);
                }
            }
            // Only png and bmp files are imported; recursion into subfolders is done above.
            this.dateien_hinzufügen(pfad, ordner, "png");
            this.dateien_hinzufügen(pfad, ordner, "bmp");
        }

        private void dateien_hinzufügen(string pfad, Ordner ordner, string typ)
        {
            string[] dateien = Directory.GetFiles(pfad, "*." + typ);
            foreach (string dateipfad in dateien)
            {
                Bilddatei b = new Bilddatei();
                b.Bild = new Bitmap(dateipfad);
                b.Mf = ordner.Mf;
                b.Vater = ordner;
                b.Geändert = true;
                string name = Path.GetFileName(dateipfad);
                // The extension is dropped, so a.png and a.bmp in one folder both get the name a.
                name = name.Remove(name.LastIndexOf('.'));
                b.Name = name;
                ordner.neue_datei(b);

            }
        }
        /// <summary>
        /// A missing or non-text entry gives a new empty list.
        /// </summary>
        public List<string> lese_textdatei(string pfad)
        {
            Eintrag e = this.hole_datei(pfad);
            if (e is Textdatei)
            {
                return ((Textdatei)e).Strings;
            }
            else
            {
                return new List<string>();
            }
        }
    }
}
