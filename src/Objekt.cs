/*
 * Base for game objects. Each holds a name, a shared Eigenschaften set and an Objektdarstellung,
 * and the name defaults to the runtime class name. erzeugen asks the subclass's erstellen for a
 * fresh instance, then gives it the same Eigenschaften object. That assignment triggers the
 * lese_eigenschaften hook. Serialisation covers only the name.
 */
using System;
namespace RTRSP2
{
    public class Objekt
    {
        private Eigenschaften eigenschaften = null;

        public Eigenschaften Eigenschaften
        {
            get { return eigenschaften; }
            set
            {
                // The hook runs only for a non-null set; assigning null just clears it.
                eigenschaften = value;
                if(eigenschaften != null)
                {
                      lese_eigenschaften();
                }
            }
        }
        public virtual void lese_eigenschaften()
        {
        }

        private Objektdarstellung darstellung = new Objektdarstellung();

        public Objektdarstellung Darstellung
        {
            get
            {
                  return darstellung;
            }
            set
            {
                  darstellung = value;
            }
        }

        protected String name;

        public Objekt()
        {
            name = GetType().Name;
        }

        public String Name
        {
            get
            {
                return name;
            }
        }
        public Objekt erzeugen()
        {
            Objekt objekt = erstellen();
            // Passes the same Eigenschaften object, not a copy, so all created instances share it.
            objekt.Eigenschaften = Eigenschaften;
            return objekt;
        }

        protected virtual Objekt erstellen()
        {
            return new Objekt();
        }
        public virtual void schreibe_in_stream(StreamUtil daten)
        {
            daten.schreibe_string_unicode(Name);
            return;
        }
        public virtual void lese_aus_stream(StreamUtil daten)
        {
            // 10000 is not 1, so this takes the unicode branch of the versioned overload.
            lese_aus_stream(daten, 10000);
            return;
        }
        public virtual void lese_aus_stream(StreamUtil daten,int version)
        {
            // Version 1 reads the old string format. Every other version reads the unicode string
            // that schreibe_in_stream writes.
            if (version == 1)
            {
                  name = daten.lese_string();
            }
            else
            {
                  name = daten.lese_string_unicode();
            }
            return;
        }
    }
}
