/*
 * Power-station smoke overlay drawn 24 right and 16 up from the given position; it loops frames 0
 * to 10.
 */
using System.Drawing;

namespace RTRSP2
{
    class Überlagerung_Kraftwerkrauch : Überlagerung
    {
        public int wartezeit;

        public Überlagerung_Kraftwerkrauch(Spielfeld spielfeld, Point position) : base (spielfeld, "Kraftwerkrauch", 0, position)
        {
            Position.X += 24;
            Position.Y -= 16;
        }

        public Überlagerung_Kraftwerkrauch(Point position)
            : base("Kraftwerkrauch", 0, position)
        {
            Position.X += 24;
            Position.Y -= 16;
        }

        public override void timer_ausführen()
        {
            base.timer_ausführen();
            // Advances every second tick: at 0 the frame steps and wartezeit becomes 1, and the
            // next tick only counts it back to 0.
            if (wartezeit == 0)
            {
                Bild++;
                if (Bild > 10)
                {
                    Bild = 0;
                }
                wartezeit = 1;
            }
            else
            {
                wartezeit--;
            }
        }
    }
}
