/*
 * Keeps a tree of folders and files in memory and stores it in one disk file. The file starts with
 * an Int64 holding the offset of a directory block, which holds an Int32 version followed by the
 * serialised root folder. When saving, each changed file owned by this instance first writes its
 * own data. A new directory block is then appended at the end of the file and the header is
 * pointed at it. Loading follows the header to that block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing.Imaging;

namespace RTRSP2
{
    class MemoryMultifile
    {
        private Ordner root;

        /// <summary>
        /// One prototype per file kind, keyed by its Typ; Dictionary.Add throws if two kinds share
        /// a key.
        /// </summary>
        private Dictionary<String, Datei> dateitypen = new Dictionary<string, Datei>();

        /// <summary>
        /// Open disk stream; öffne_datei_zum_* replace it, and speichern and laden close it when
        /// they finish.
        /// </summary>
        private StreamUtil datei;

        private bool geändert;

        private string dateiname = "";
        
        public MemoryMultifile()
        {
            Root = new Ordner("/", this);
            alle_dateitypen_erstellen();
        }

        public Ordner Root
        {
            get { return root; }
            set { root = value; }
        }
        /**
         * Int32: Version
         * ... root
         */
        public void schreibe_in_stream(StreamUtil u)
        {
            int version = 1;
            u.schreibe_int32(version);

            root.schreibe_in_stream(u);
        }
        public void lese_aus_stream(StreamUtil u)
        {
            int version = u.lese_int32();
            root.lese_aus_stream(u, this, version);
        }
        public StreamUtil Datei
        {
            get { return datei; }
            set { datei = value; }
        }
        public Dictionary<String, Datei> Dateitypen
        {
            get { return dateitypen; }
            set { dateitypen = value; }
        }
        private void dateitypen_erstellen(Datei typ)
        {
            Dateitypen.Add(typ.Typ, typ);
        }
        private void alle_dateitypen_erstellen()
        {
            dateitypen_erstellen(new Textdatei());
            dateitypen_erstellen(new Bilddatei());
            dateitypen_erstellen(new Binärdatei());
            dateitypen_erstellen(new Eigenschaftendatei());
        }

        public void speichern(string dateiname)
        {
            Dateiname = dateiname;
            öffne_datei_zum_schreiben();

            // A brand-new file first gets the eight-byte header as a placeholder, so the offset
            // stored there can be filled in later.
            if (Datei.Length == 0)
            {
                Datei.schreibe_int64(0);
            }

            daten_speichern(Root);

            MemoryStream rootstream = new MemoryStream();
            schreibe_in_stream(new StreamUtil(rootstream));

            // The directory block goes at the current end of the file, after any file data just
            // written. For example, an 8-byte header plus 500 bytes of data gives anfang 508.
            // Earlier blocks are not removed, because OpenOrCreate does not truncate.
            long anfang = datei.Length == 0 ? sizeof(long) : datei.Length;
            datei.Position = 0;
            datei.schreibe_int64(anfang);
            datei.Position = datei.Length;
            datei.schreibe_stream(rootstream);

            datei.Close();
            Geändert = false;
        }
        /**
         * alle geänderten Dateien im Ordner schreiben
         * dafür: mf-Attribut kann man abfragen und das muss gleich dieser mf sein
         */
        public void daten_speichern(Ordner o)
        {
            // Changed files owned by another multifile (Mf) are skipped; subfolders are walked
            // depth-first after the folder's own files.
            foreach (Datei d in o.Dateien.Values)
            {
                if (d.Geändert && d.Mf == this)
                {
                    d.schreibe_daten();
                }
            }
            foreach (Ordner unterordner in o.Unterordner.Values)
            {
                daten_speichern(unterordner);
            }
        }

        public void öffne_datei_zum_schreiben()
        {
            // A stream that cannot write, such as one opened by öffne_datei_zum_lesen, is closed
            // and replaced by a write-only, unshared stream.
            if (Datei == null || !Datei.CanWrite)
            {
                if (Datei != null&& Datei.CanRead)
                {
                    Datei.Close();
                }
                datei = new StreamUtil(new FileStream(Dateiname, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None));
            }
        }
        public void öffne_datei_zum_lesen()
        {
            if (Datei == null || !Datei.CanRead)
            {
                datei = new StreamUtil(new FileStream(Dateiname, FileMode.Open, FileAccess.Read, FileShare.Read));
            }
        }
        public string Dateiname
        {
            get { return dateiname; }
            set { dateiname = value; }
        }
        public void laden(string dateiname)
        {
            Dateiname = dateiname;

            öffne_datei_zum_lesen();
            try
            {
                MemoryStream rootstream = new MemoryStream();
                // Reads the header offset, then reads the directory block into memory; the finally
                // closes the disk stream even when parsing fails.
                datei.Position = 0;
                long anfang = datei.lese_int64();
                datei.Position = anfang;
                datei.lese_stream(rootstream);
                rootstream.Position = 0;
                lese_aus_stream(new StreamUtil(rootstream));
            }
            finally
            {
                datei.Close();
            }
        }

        public void speichern()
        {
            // Saves only when Geändert is set, and reuses the last Dateiname.
            if (Geändert)
            {
                speichern(Dateiname);
            }
        }

        public bool Geändert
        {
            get { return geändert; }
            set { geändert = value; }
        }
    }
}
