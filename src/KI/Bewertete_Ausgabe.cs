namespace RTRSP2.KI
{
    /// <summary>
    /// Eine bewertete Möglichkeit, Quarz auszugeben.
    /// </summary>
    public class Bewertete_Ausgabe : Bewertung
    {
    }
}
