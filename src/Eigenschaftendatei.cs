/*
 * A file entry whose payload is a property set (Eigenschaften). The set is loaded lazily on first
 * access and saved through the base class's append-to-container mechanism.
 */
namespace RTRSP2
{
    public class Eigenschaftendatei:Datei
    {
        private Eigenschaften eigenschaften=null;
        public Eigenschaften Eigenschaften
        {
            // A null field triggers lese_daten, which fills it through lese_daten_aus_stream.
            get
            {
                if (eigenschaften == null)
                    lese_daten();
                return eigenschaften; 
            }
            set
            {
                eigenschaften = value; 
            }
        }

        public override Datei erzeugen()
        {
            return new Eigenschaftendatei();
        }
        /// <summary>
        /// With Datenanfang 0 an empty set is created and nothing is read. An already loaded set is
        /// never replaced.
        /// </summary>
        protected override void lese_daten_aus_stream(StreamUtil u, int v)
        {
            if (eigenschaften == null)
            {
                  eigenschaften = new Eigenschaften();
                  if (Datenanfang != 0)
                  {
                        eigenschaften.lese_eigenschaften_aus_stream(u,v);
                  }
            }
        }
        protected override void schreibe_daten_in_stream(StreamUtil u)
        {
            // Goes through the property, so a set that was never loaded is read before being
            // written back.
            Eigenschaften.schreibe_eigenschaften_in_stream(u);
        }

    }
}
