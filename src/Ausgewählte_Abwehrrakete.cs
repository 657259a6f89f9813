namespace RTRSP2
{
    /// <summary>
    /// Eine Abwehrrakete, die ein Gebäude gegen ein Angriffsobjekt ausgewählt hat, bevor gewürfelt wird.
    /// </summary>
    public class Ausgewählte_Abwehrrakete
    {
        public Gebäude Gebäude { get; private set; }
        public int Typ { get; private set; }
        public float Wahrscheinlichkeit { get; private set; }
        public int Stärke { get; private set; }

        /// <summary>
        /// All values are set only here. The private setters keep them fixed for the rest of the
        /// object's life.
        /// </summary>
        public Ausgewählte_Abwehrrakete(Gebäude gebäude, int typ, float wahrscheinlichkeit, int stärke)
        {
            Gebäude = gebäude;
            Typ = typ;
            Wahrscheinlichkeit = wahrscheinlichkeit;
            Stärke = stärke;
        }
    }
}
