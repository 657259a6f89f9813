/*
 * Reads an archive kept as a pair of files: name.fat holds a table of fixed-size entries and
 * name.dat holds their bytes. öffnen opens both read-only. lese_fat parses every entry into an
 * Ordner keyed by id, turns the id links between entries into object references, and builds child
 * dictionaries starting from the root at key 0. gehe_zu_pfad walks those dictionaries, and
 * lese_stream copies an entry's byte range out of the .dat, which lese_textdatei and lese_text
 * read as lines. Both streams stay open until schließen or the finalizer.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace Multifiles
{
    public class Multifile
    {
        /// <summary>
        /// Thrown by öffnen both for a missing file and for any failure while reading; the message
        /// names only the .fat file.
        /// </summary>
        private class Multifile_kann_nicht_geöffnet_werden : System.Exception
        {
            private string multifile_name = default(string);


            public Multifile_kann_nicht_geöffnet_werden(string name)
            {
                this.Multifile_name = name;
            }
               
            public string Multifile_name
            {
                get
                {
                    return multifile_name;
                }
                set
                {
                    multifile_name = value;
                }
            }
            public override string Message
            {
                get
                {
                    return "Die Datei " + multifile_name + ".fat kann nicht geöffnet werden.";
                }
                
            }


        }

        //
        // Dateizugriff
        //
        FileStream fat;
        /// <summary>
        /// fat is consumed sequentially by the lese_ helpers, so their call order defines the entry
        /// layout; dat is only accessed by seeking in lese_stream.
        /// </summary>
        FileStream dat;
        /// <summary>
        /// die Ordnertabelle
        /// </summary>
        private Dictionary<int, Ordner> ordner;
        /// <summary>
        /// Becomes true only after lese_fat has finished; Name, gehe_zu_pfad and the stream and
        /// text readers check it.
        /// </summary>
        private bool offen;

        /// <summary>
        /// Releases both file streams if the archive is still open when the object is collected.
        /// </summary>
        ~Multifile()
        {
            this.schließen();
        }

        //
        // Properties
        //
        public bool Offen
        {
            get
            {
                return offen;
            }
            set
            {

            }
        }
        /// <summary>
        /// Liest denn Namen des Archives.
        /// </summary>
        public string Name
        {
            get
            {
                if (offen == false)
                    return string.Empty;
                return this.Ordner[0].Data.name;
            }
        }
           
        public Dictionary<int, Ordner> Ordner
        {
            get
            {
                return ordner;
            }
            set
            {
                this.ordner = value;
            }
        } 
        


        //
        // öffentliche Methoden
        //
        /// <summary>
        /// öffnet das angegebene Multifile, wenn es existiert
        /// </summary>
        public void öffnen(string dateiname)
        {
            // Closing first releases any previously opened pair before new streams are assigned.
            schließen();
            this.Ordner = new Dictionary<int,Ordner>();


         
            


            if ((System.IO.File.Exists(dateiname + ".fat")) &&
                (System.IO.File.Exists(dateiname + ".dat")))
            {
                try
                {
                    fat = new FileStream(dateiname +".fat", FileMode.Open, FileAccess.Read, FileShare.Read);
                    dat = new FileStream(dateiname +".dat", FileMode.Open, FileAccess.Read, FileShare.Read);
                    lese_fat();
                    offen = true;
                }
                catch (Exception)
                {
                    // Any failure, including a bad link or a repeated id in the table, closes what
                    // was opened and is rethrown as the archive exception; Ordner may keep partly
                    // read entries.
                    if (fat != null)
                        fat.Close();
                    if (dat != null)
                        dat.Close();
                    offen = false;
                    throw new Multifile_kann_nicht_geöffnet_werden(dateiname);
                }
                return;

            }
            throw new Multifile_kann_nicht_geöffnet_werden(dateiname);
            
        }

        /// <summary>
        /// liest die Ordnertabelle ein
        /// </summary>
        private void lese_fat()
        {
            // The first entry is taken as the root and gets vater -1, whatever the file stores.
            OrdnerData data = this.lese_ordner();
            data.vater = -1;

            this.Ordner.Add(data.id,new Ordner(data));
            // Each entry spans 135 bytes (88 read as fields, the rest skipped in lese_ordner), so
            // a 1350-byte table gives anzahl 10, read after the root.
            int anzahl = (int)(fat.Length / 135);
            for(int i=0; i< anzahl;i++ )
            {
                data=this.lese_ordner();
                // Entries with id 0 are not added, so key 0 stays the entry that Name,
                // gehe_zu_pfad and erzeuge_unterordner look up; any other repeated id makes Add
                // throw.
                if (data.id != 0)
                {

                    this.Ordner.Add(data.id, new Ordner(data));
                }
            }
            // Linking waits until all entries are loaded because a link may point to an id read
            // later.
            foreach (Ordner o in ordner.Values)
            {
                this.verknüpfe_ordner(o.Data.id);
            }

            erzeuge_unterordner(Ordner[0]);
           
        }

        /// <summary>
        /// Visits the first child through Unten and its siblings through Vor, keying each by its
        /// upper-cased name so lookups ignore case; siblings whose names differ only in case make
        /// Add throw. Entries not reachable from the root this way stay in Ordner under no parent.
        /// </summary>
        private void erzeuge_unterordner(Ordner vater)
        {
            for(Ordner kind = vater.navigieren.Unten;kind != null; kind = kind.navigieren.Vor)
            {
                vater.Unterordner.Add(kind.Data.name.ToUpper(), kind);
                if(kind.navigieren.Unten != null)
                    erzeuge_unterordner(kind);
            }
        }

        /// <summary>
        /// Each link field holds an id, with 0 meaning none; a nonzero id missing from Ordner
        /// throws. esub and vater are not turned into links.
        /// </summary>
        private void verknüpfe_ordner(int id)
        {
            Ordner ordner = this.Ordner[id];
            if(ordner.Data.asub == 0)
            {ordner.navigieren.Unten = null;

            }else{
                ordner.navigieren.Unten = this.Ordner[(int)ordner.Data.asub];
            }

            if (ordner.Data.nächster == 0)
            {ordner.navigieren.Vor = null;

            }
            else {
                ordner.navigieren.Vor = this.Ordner[(int)ordner.Data.nächster];
            }
            if (ordner.Data.vorheriger == 0)
            {

                ordner.navigieren.Zurück = null;

            } else {
                ordner.navigieren.Zurück = this.Ordner[(int)ordner.Data.vorheriger];
            }
        }

        private OrdnerData lese_ordner()
        {
            byte[] puffer = new byte[300];

            OrdnerData data = new OrdnerData();

            // Fields are read in file order: a 4-byte id, a 2-byte typ, the name as a length byte
            // plus 25 bytes, then seven 8-byte values, 88 bytes in all.
            data.id = lese_int32();  
            data.typ = lese_int16();
            data.name = this.lese_dattext(25);

            data.asub = lese_int64();
            data.esub = lese_int64();
            data.adata = lese_int64();
            data.edata = lese_int64();
            data.nächster = lese_int64();
            data.vorheriger = lese_int64();
            data.vater = lese_int64();

            // Reads the remaining 47 bytes into puffer only to move fat to the start of the next
            // entry.
            fat.Read(puffer, 0, 135 - 88);
            
            return data;
        }

        private string lese_dattext(int länge)
        {
            // The leading byte says how many of the following characters belong to the name; with
            // 5, the first 5 of the 25 bytes read are kept.
            byte size = lese_byte();


            byte[] buff = new byte[30];
            fat.Read(buff, 0, länge);

            char[] zeichen = new char[30];
            int i;

            // Each byte becomes the char with the same code, with no text encoding applied.
            for (i = 0; i < 30; i++)
                zeichen[i] = (char)buff[i];
            string str = new string(zeichen);
            str = str.Substring(0, size);

            return str;
        }
        
        private long lese_int64()
        {
            byte[] buff = new byte[8];
            fat.Read(buff, 0, 8);

            long[] x = new long[1];
            // BlockCopy reinterprets the bytes in the machine's own byte order; the int32 and
            // int16 readers do the same.
            Buffer.BlockCopy(buff, 0, x, 0, 8);
            return x[0];
        }


        private int lese_int32()
        {
            byte[] buff = new byte[4];
            fat.Read(buff, 0, 4);

            int[] x = new int[1];
            Buffer.BlockCopy(buff, 0, x, 0, 4);
            return x[0];
        }

       
        

        private short lese_int16()
        {
            byte[] buff = new byte[2];
            fat.Read(buff, 0, 2);

            short[] x = new short[1];
            Buffer.BlockCopy(buff,0,x,0,2);
            return x[0];
        }

        private byte lese_byte()
        {
            byte[] buff = new byte[1];
            fat.Read(buff, 0, 1);

            byte[] x = new byte[1];
            Buffer.BlockCopy(buff, 0, x, 0, 1);
            return x[0];
        }


        /// <summary>
        /// gibt einen Pointer auf das Ornderelement in Ordnertabelle zurück,
        /// das den angegebenen Pfad besitzt
        /// <param name="pfad">der Pfad zum Ordner</param>
        /// <returns>den Pointer auf den Ordner, null wenn der Ordner nicht gefunden wurde.</returns>
        /// </summary>
        public Ordner gehe_zu_pfad(string pfad)
        {
            if (Offen)
            {
                string[] pfade;
                // Empty segments are skipped, so leading, trailing or doubled separators make no
                // difference and an empty path gives the root; a/b looks up A under the root and
                // then B under it.
                pfade = pfad.Split(new char[] { '/', '\\' });
                Ordner current;
                current = Ordner[0];
                foreach (string ordnername in pfade)
                {
                    if (ordnername !="")
                        if (current.Unterordner.ContainsKey(ordnername.ToUpper()))
                            current = current.Unterordner[ordnername.ToUpper()];
                        else
                            return null;
                    
                }
                return current;
            }
            return null;
            
        }


        /// <summary>
        /// liest die Datei bzw. den Ordner mit den angegebenen Pfad und gibt einen Stream darauf wieder
        /// <param name="pfad">der Pfad und Dateiname </param>
        /// <returns>einen Stream auf die Datei oder den Ordner, null wenn die Datein nicht gefunden wurde</returns>
        /// </summary>
        public MemoryStream lese_stream(string pfad)
        {
            
            Ordner ordner = this.gehe_zu_pfad(pfad);
            
            if (Offen)
                if (ordner != null)
                    if (ordner.Data.adata != 0 && ordner.Data.edata != 0)
                        if (ordner.Data.edata - ordner.Data.adata > 0)
                        {
                            MemoryStream stream = new MemoryStream();
                            // adata is the first byte and edata the end, not included: adata 100
                            // and edata 164 give 64 bytes from offset 100. An entry with either
                            // value 0 yields null.
                            int length = (int)(ordner.Data.edata - ordner.Data.adata);
                            byte[] buff = new byte[length];
                            dat.Seek(ordner.Data.adata, SeekOrigin.Begin);
                            dat.Read(buff, 0, length);
                            // The returned stream is positioned at its end, so callers must seek
                            // back before reading, as lese_textdatei does.
                            stream.Write(buff, 0, length);
                            return stream;
                        }
            return null;
        }


        /// <summary>
        /// liest eine Datei, des im Multifile abgelegten Textes und gibt eine Liste von Strings der einzelnen
        /// Zeilen zurück
        /// </summary>
        /// <param name="pfad">pfad und dateiname des Textes im Multifile</param>
        /// <returns>Text des Multifiles als Stringlist, null wenn kein Text zurückgegeben werden kann</returns>
        public List<string> lese_textdatei(string pfad)
        {
            if (Offen)
            {
                MemoryStream stream = this.lese_stream(pfad);
                if (stream != null)
                {
                    List<string> text = new List<string>();

                    // StreamReader uses UTF-8 unless a byte order mark says otherwise, and
                    // ReadLine drops the line endings.
                    StreamReader read = new StreamReader(stream);
                    read.BaseStream.Seek(0, SeekOrigin.Begin);
                    while(!read.EndOfStream)
                    {
                        text.Add(read.ReadLine());
                    }

                    return text;
                }
                return null;

            }
            return null;
        }
        /// <summary>
        /// liest den ersten Text aus einer Text.txt im Multifile eintrahct
        /// </summary>
        public string lese_text(string pfad)
        {
            if (Offen)
            {
                List<string> zeilen = this.lese_textdatei(pfad);
                if (zeilen != null)
                {
                    return zeilen[0];
                }
                    
            }
            return null;
        }
        /// <summary>
        /// schließt das Multifile
        /// </summary>
        public void schließen()
        {
            // Does nothing when not open; afterwards Ordner is null until the next öffnen.
            if (offen == true)
            {
                this.fat.Close();
                this.dat.Close();
                this.fat.Dispose();
                this.dat.Dispose();
                this.fat = null;
                this.dat = null;
                this.offen = false;
                this.Ordner = null;
            }
        }
    }


}

namespace Multifiles
{
    /// <summary>
    /// Ein Eintrag der Ordnertabelle (.fat) eines alten Multifiles.
    /// </summary>
    public class OrdnerData
    {
        /// <summary>
        /// Fields of one .fat table entry in file order; the long link fields hold ids with 0
        /// meaning none, and asub, nächster and vorheriger feed Unten, Vor and Zurück.
        /// </summary>
        public int id;
        public short typ;
        public string name;
        public long asub, esub, adata, edata, nächster, vorheriger, vater;
    }

    /// <summary>
    /// Ein Ordner des alten Multifiles mit seinen Verknüpfungen in der Ordnertabelle.
    /// </summary>
    public class Ordner
    {
        public class Navigation
        {
            public Ordner Unten, Vor, Zurück;
        }

        private OrdnerData data;
        /// <summary>
        /// Object references resolved from the entry's ids by verknüpfe_ordner.
        /// </summary>
        public Navigation navigieren = new Navigation();
        /// <summary>
        /// Children by upper-cased name, filled by erzeuge_unterordner and searched by
        /// gehe_zu_pfad.
        /// </summary>
        public Dictionary<string, Ordner> Unterordner = new Dictionary<string, Ordner>();

        public Ordner(OrdnerData data)
        {
            this.data = data;
        }

        public OrdnerData Data
        {
            get { return data; }
        }
    }
}
