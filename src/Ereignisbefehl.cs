/*
 * Turns running a command into an event. ausführen raises onAusführen with the click point and the
 * command itself, so callers can attach behaviour without subclassing.
 */
using System;
using System.Drawing;

namespace RTRSP2
{
    public class Ereignisbefehl : Befehl
    {
        public event EventHandler<Befehlsmenü.Befehl_args> onAusführen;

        public Ereignisbefehl(Bitmap bitmap)
        {
            this.Bitmap = bitmap;
        }

        public Ereignisbefehl(Bitmap bitmap, EventHandler<Befehlsmenü.Befehl_args> ausführen)
        {
            this.Bitmap = bitmap;
            this.onAusführen = ausführen;
        }

        public Ereignisbefehl() { }

        public override void ausführen(Point klick)
        {
            base.ausführen(klick);
            // With no handler attached, running the command does nothing.
            if (onAusführen != null)
                onAusführen(this, new Befehlsmenü.Befehl_args(klick, this));
        }
    }
}
