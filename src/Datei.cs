/*
 * Represents a file entry inside a MemoryMultifile (Mf). Each file writes a header to a stream:
 * its runtime type name, its name, and the start and end offsets of its payload. The payload
 * itself sits in the container's backing stream. schreibe_daten appends the payload at the end of
 * that stream and records the range. lese_daten seeks to the recorded start and hands the stream
 * to the subclass reader. Subclasses override erzeugen and the two protected payload methods.
 */
using System;

namespace RTRSP2
{
    public class Datei:Eintrag
    {
        private Boolean geändert = false;
        /// <summary>
        /// Setting true also marks the whole container as changed. Setting false touches only this
        /// file's flag, so the container flag stays set.
        /// </summary>
        public Boolean Geändert
        {
            get
            {
                return geändert;
            }
            set
            {
                geändert = value;
                if (value)
                {
                    Mf.Geändert = true;
                }
            }
        }

        private long datenanfang;

        public long Datenanfang
        {
            get { return datenanfang; }
        }
        private long datenende;

        public long Datenende
        {
            get { return datenende; }
        }
        /// <summary>
        /// The runtime class name goes first in the header, so the header records which subclass
        /// wrote it.
        /// </summary>
        public String Typ
        {
            get
            {
                return GetType().Name;
            }
        }

        public virtual Datei erzeugen()
        {
            return new Datei();
        }
        public virtual void schreibe_in_stream(StreamUtil u)
        {
            u.schreibe_string_unicode(Typ);
            u.schreibe_string_unicode(Name);
            u.schreibe_int64(datenanfang);
            u.schreibe_int64(datenende);
        }
        /// <summary>
        /// Reads the fields in the same order schreibe_in_stream writes them, minus the leading
        /// type name, which must already have been consumed from the stream.
        /// </summary>
        public virtual void lese_aus_stream(StreamUtil u,int v)
        {
            Name = u.lese_string_unicode();
            datenanfang = u.lese_int64();
            datenende = u.lese_int64();
        }

        /// <summary>
        /// The container file is opened and positioned only for a nonzero start. The finally closes
        /// it under the same test, even if the subclass reader throws.
        /// </summary>
        public void lese_daten()
        {
            if (Datenanfang != 0)
            {
                Mf.öffne_datei_zum_lesen();
                Mf.Datei.Position = datenanfang;
            }
            try
            {
                lese_daten_aus_stream(Mf.Datei,0);
            }
            finally
            {
                if (Datenanfang != 0)
                {
                    Mf.Datei.Close();
                }
            }
        }
        /// <summary>
        /// Seeking to the current length appends, so earlier payloads are not overwritten. For
        /// example, a length of 1000 and a 240-byte payload gives datenanfang 1000 and datenende
        /// 1240.
        /// </summary>
        public void schreibe_daten()
        {
            Mf.öffne_datei_zum_schreiben();
            Geändert = false;
            Mf.Datei.Position = Mf.Datei.Length;
            long anfang = Mf.Datei.Position;
            schreibe_daten_in_stream(Mf.Datei);
            datenanfang = anfang;
            datenende = Mf.Datei.Position;
        }

        protected virtual void lese_daten_aus_stream(StreamUtil u,int v)
        {
            
        }
        protected virtual void schreibe_daten_in_stream(StreamUtil u)
        {
            
        }
    }
}
