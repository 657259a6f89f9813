namespace RTRSP2
{
    public class Kraftwerk : Gebäude
    {
        public Kraftwerk()
        {
            // Every power station gets the smoke overlay when it is constructed.
            Darstellung.neue_überlagerung("Kraftwerkrauch");
        }

        protected override Objekt erstellen()
        {
            // Returning its own type keeps copies as Kraftwerk.
            return new Kraftwerk();
        }
    }
}
