namespace RTRSP2
{
    /// <summary>
    /// Die Rakete der Raketenrampe: sie sieht alle Felder in ihrem Radius und beschädigt sie, am stärksten in der Mitte.
    /// </summary>
    public class Rakete : Angriffsobjekt
    {
        public Rakete()
        {
            Radius = 1;
        }

        protected override Objekt erstellen()
        {
            return new Rakete();
        }

        public override bool sieht(int x, int y)
        {
            return true;
        }

        public override int macht_schaden(int x, int y)
        {
            if (x == 0 && y == 0)
                return 100;
            return 50;
        }
    }
}
