using System;
using System.Collections.Generic;

namespace RTRSP2
{
    /// <summary>
    /// ein Kontainerobjekt, das Ordnerähnliche struktur hat. Jeder Ordner kann Unterordner und Dateien haben
    /// </summary>
    public class Ordner : Eintrag
    {
        /// <summary>
        /// die liste aller Dateien im Ordner
        /// </summary>
        public Dictionary<String, Datei> Dateien
        {
            // Keys are the upper-cased file names, so lookups ignore case.
            get { return dateien; }
            set { dateien = value; }
        }
        /// <summary>
        /// die liste aller Unterordner, die der Ordner hat
        /// </summary>
        public Dictionary<String, Ordner> Unterordner
        {
            get { return unterordner; }
            set { unterordner = value; }
        }

        /// <summary>
        /// berechnet, wieviele Unterordner der Ordner wirklich hat
        /// </summary>
        /// <returns></returns>
        public int anzahl_unterordner()
        {
            int anzahl = 0;
            foreach (Ordner o in Unterordner.Values)
            {
                if (o.Mf == Mf)
                {
                    anzahl++;
                }
            }
            return anzahl;
        }
        /// <summary>
        /// berechnet, wieviele Dateien der Ordner wirklich hat
        /// </summary>
        /// <returns></returns>
        public int anzahl_dateien()
        {
            int anzahl = 0;
            foreach (Datei d in Dateien.Values)
            {
                if (d.Mf == Mf)
                {
                    anzahl++;
                }
            }
            return anzahl;
        }

        /// <summary>
        /// schreibt das ganze Kontainerobjekt in einen Stream. dadurch kann alles gleichzeitig gespeichert werden 
        /// </summary>
        /// <param name="u"></param>
        public void schreibe_in_stream(StreamUtil u)
        {
            u.schreibe_string_unicode(Name);

            // The count uses the same Mf filter as the loop below, so a reader never expects more
            // entries than follow.
            u.schreibe_int32(anzahl_dateien());
            foreach (Datei d in this.Dateien.Values)
            {
                if (d.Mf == this.Mf)
                {
                    d.schreibe_in_stream(u);
                }
            }
            u.schreibe_int32(anzahl_unterordner());
            foreach (Ordner o in this.Unterordner.Values)
            {
                if (o.Mf == this.Mf)
                {
                    o.schreibe_in_stream(u);
                }
            }
        }

        /// <summary>
        /// Reads what schreibe_in_stream wrote and gives every file and subfolder the container m.
        /// A name that already exists, ignoring case, keeps the first entry. The duplicate is only
        /// logged.
        /// </summary>
        internal void lese_aus_stream(StreamUtil u, MemoryMultifile m, int version)
        {
            Name = u.lese_string_unicode();
            Mf = m;
            int anzahl = u.lese_int32();
            for (int i = 0; i < anzahl; i++)
            {
                // Each file record starts with its type name, which picks the factory. An unknown
                // type throws KeyNotFoundException from the dictionary.
                String typ = u.lese_string_unicode();
                Datei d = Mf.Dateitypen[typ].erzeugen();
                d.lese_aus_stream(u,version);
                d.Vater = this;
                d.Mf = Mf;
                if (!Dateien.ContainsKey(d.Name.ToUpper()))
                {
                    Dateien.Add(d.Name.ToUpper(), d);
                }
                else
                {
                    System.Console.WriteLine("Eine Datei gibt es doppelt: " + Name + "/" + d.Name);
                }
                
            }
            anzahl = u.lese_int32();
            for (int j = 0; j < anzahl; j++)
            {
                Ordner o = new Ordner();
                // Recursion sets the child's Mf before its own files are read.
                o.lese_aus_stream(u,m,version);
                o.Vater = this;
                if (!Unterordner.ContainsKey(o.Name.ToUpper()))
                {
                    Unterordner.Add(o.Name.ToUpper(), o);
                }
                else
                {
                    System.Console.WriteLine("Einen Ordner gibt es doppelt: " + Name + "/" + o.Name);
                }
            }
        }
        private Dictionary<String, Ordner> unterordner = new Dictionary<string,Ordner>();
        private Dictionary<String, Datei> dateien = new Dictionary<string, Datei>();

        /// <summary>
        /// für Subklassen
        /// </summary>
        /// <param name="name"></param>
        /// <param name="m"></param>
        internal Ordner(String name, MemoryMultifile m)
        {
            this.Name = name;
            this.Mf = m;
        }

        /// <summary>
        /// Konstruktor für den Server und Dateisystembauen
        /// </summary>
        /// <param name="name"></param>
        public Ordner(String name)
        {
            Name = name;
        }
        /// <summary>
        /// für Subklassen
        /// </summary>
        public Ordner()
        {
            
        }

        /// <summary>
        /// erstellt einen neuen Unterordner
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Ordner neuer_ordner(String name)
        {
            // Returns null, without marking the container changed, if a subfolder of that name
            // exists in any letter case.
            if (!this.Unterordner.ContainsKey(name.ToUpper()))
            {
                Mf.Geändert = true;
                Ordner o = new Ordner(name, this.Mf);
                o.Vater = this;
                this.Unterordner.Add(name.ToUpper(), o);
                return o;
            }
            return null;
        }

        /// <summary>
        /// legt eine neue Datei an
        /// </summary>
        /// <param name="d">die Datei, die Angelegt werden sollte</param>
        /// <returns></returns>
        public Datei neue_datei( Datei d)
        {
            // Returns null and leaves d untouched if a file of that name exists in any letter
            // case. Otherwise d is attached to this folder and container.
            if (!this.Dateien.ContainsKey(d.Name.ToUpper()))
            {
                Mf.Geändert = true;
                d.Mf = this.Mf;
                d.Vater = this;
                this.Dateien.Add(d.Name.ToUpper(), d);
                return d;
            }
            return null;
        }
    }
}
