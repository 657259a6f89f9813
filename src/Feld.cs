using System.Drawing;

namespace RTRSP2
{
    /// <summary>
    /// Ein Feld der Karte mit seiner Landschaft und dem Objekt, das darauf steht.
    /// </summary>
    public class Feld
    {
        public Point Position { get; set; }
        public int Landschaft { get; set; }
        public int Landschaftsbild { get; set; }
        /// <summary>
        /// Not set by the constructors, so it defaults to 0.
        /// </summary>
        public int Landschaftsvariation { get; set; }
        public Kartenobjekt Objekt { get; set; }

        /// <summary>
        /// Ein Text, der auf dem Feld angezeigt wird (z.B. von der KI).
        /// </summary>
        public string Text { get; set; }

        public Feld()
        {
        }

        public Feld(Point position, int landschaft, int landschaftsbild)
        {
            Position = position;
            Landschaft = landschaft;
            Landschaftsbild = landschaftsbild;
        }

        /// <summary>
        /// Schreibt die Landschaft des Feldes. Position und Objekt speichert die Karte.
        /// </summary>
        public void schreibe_in_stream(StreamUtil u)
        {
            // The order Landschaft, Landschaftsbild, Landschaftsvariation must match
            // lese_aus_stream.
            u.schreibe_int32(Landschaft);
            u.schreibe_int32(Landschaftsbild);
            u.schreibe_int32(Landschaftsvariation);
        }

        public void lese_aus_stream(StreamUtil u, int version, Karte karte)
        {
            Landschaft = u.lese_int32();
            Landschaftsbild = u.lese_int32();
            Landschaftsvariation = u.lese_int32();
        }
    }
}
