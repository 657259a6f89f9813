using System.Drawing;

namespace RTRSP2
{
    public class Überlagerung_Rakete : Überlagerung
    {
        /// <summary>
        /// Die Geschwindigkeit des Überlagerungsobjekts.
        /// </summary>
        Vector geschwindigkeit = new Vector(0, 0);

        public Überlagerung_Rakete(Spielfeld spielfeld, string name, int bild, Point position)
            : base(spielfeld, name, bild, position)
        {
        }

        /// <summary>
        /// Velocity grows by (1, -1) every tick, so the rocket speeds up diagonally: after three
        /// ticks velocity is (3, -3) and it has moved (6, -6).
        /// </summary>
        public override void timer_ausführen()
        {
            // neue Richtung ermitteln
            Vector neue_richtung = new Vector(1, -1);
            // neue Beschleunigung ermitteln
            float beschleunigung = 1;

            // Beschleunigung und Geschwindigkeit auf die Richtung aufrechnen
            geschwindigkeit += beschleunigung * neue_richtung;

            // Position ändern
            this.Position += geschwindigkeit;

            // Objekt entfernen, wenn es nicht mehr im Feld ist
            if (!this.in_spielfeld())
                this.löschen();
        }
    }
}
