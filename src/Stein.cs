namespace RTRSP2
{
    public class Stein : Materialobjekte
    {
        protected override Objekt erstellen()
        {
            return new Stein();
        }
    }
}
