namespace RTRSP2
{
    public class Recycler : Gebäude
    {
        /// <summary>
        /// Factory hook: returns a new instance of exactly this type.
        /// </summary>
        protected override Objekt erstellen()
        {
            return new Recycler();
        }
    }
}
