/*
 * Models a launch pad whose status doubles as its animation frame. While intact and loaded, each
 * timer tick swings status through 0, 1, 2, 1, 0. A launch is allowed from status 0 to 2; it sets
 * status 3 and starts a reload count. ende_der_runde lowers that count once per round and at zero
 * returns to status 0. Damage that drops stability to zero or below sets status 4.
 */
using System;

namespace RTRSP2
{
    public class Raketenrampe : Gebäude
    {
        protected override Objekt erstellen()
        {
            return new Raketenrampe();
        }
        public Raketenrampe()
        {
            Multifile = "angriff";
        }

        private int nachladen;
        private int nachladedauer;

        public override void lese_eigenschaften()
        {
            base.lese_eigenschaften();
            nachladedauer = int.Parse(Eigenschaften["Nachladedauer"]);
        }

        private int richtung = 1;

        public override void ende_der_runde()
        {
            base.ende_der_runde();
            // Reloading only advances while the pad is intact, so a destroyed pad keeps its
            // status.
            if (nachladen > 0 && stabilität > 0)
            {
                nachladen--;
                if (nachladen == 0)
                {
                    Status = 0;
                    richtung = 1;
                }
            }
        }

        /// <summary>
        /// Example: status 0 with richtung 1 goes to 1, then 2, where the direction flips, then 1,
        /// then 0, where it flips back.
        /// </summary>
        public override void timer_ausführen()
        {
            base.timer_ausführen();
            if (Stabilität > 0 && nachladen == 0)
            {
                Status +=richtung;
                if (Status == 0 || Status == 2)
                    richtung = -richtung;
            }
        }

        public bool kann_rakete_schießen()
        {
            return status == 0 || status == 1 || status == 2;
        }

        protected override void befehle()
        {
            base.befehle();
            if (kann_rakete_schießen())
                menübefehl_hinzufügen(0, "Rakete abschießen - 0", new EventHandler(rakete_abschießen));
        }

        private void schieße_rakete()
        {
            if (kann_rakete_schießen())
            {
                Spieler.rakete_erstellen(this, "Rakete", 10);
                // Status 3 is outside kann_rakete_schießen, so no further launch can happen until
                // reloading ends.
                status = 3;
                nachladen = nachladedauer;
            }
        }

        public void rakete_abschießen(object sender, EventArgs e)
        {
            schieße_rakete();
        }

        public override void schaden_nehmen(int schaden)
        {
            base.schaden_nehmen(schaden);
            if (Stabilität <= 0)
                Status = 4;
        }

        /// <summary>
        /// Copies the swing direction so the copy's animation continues the same way.
        /// </summary>
        public override Kartenobjekt kopieren()
        {
            Raketenrampe  rückgabe = (Raketenrampe)base.kopieren();
            rückgabe.richtung = richtung;
            return rückgabe;
        }
    }

    public class Raketenanimation
    {
        public Raketenanimation()
        {
        }
    }
}
