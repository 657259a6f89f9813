namespace RTRSP2
{
    /// <summary>
    /// Die Objekte der Landschaft (Bäume, Steine); sie lesen ihre Eigenschaften aus /Objekte und werden überbaut.
    /// </summary>
    public class Materialobjekte : Kartenobjekt
    {
        /// <summary>
        /// Returning its own type keeps erzeugen and kopieren from yielding a plain Kartenobjekt.
        /// </summary>
        protected override Objekt erstellen()
        {
            return new Materialobjekte();
        }
    }
}
