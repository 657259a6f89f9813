/*
 * Stands in for a building under construction. setze_typ copies build time and stability from a
 * target Gebäude. While stability is positive, ende_der_runde counts the build time down, and at
 * zero the target and this site go to Spieler.ändere_gebäudentyp_in. Until then symbol and the ki_
 * queries answer for the target.
 */
using System.Drawing;
namespace RTRSP2
{
    class Baustelle : Gebäude
    {
        /// <summary>
        /// Setting runs setze_typ, so Spieler must already be assigned.
        /// </summary>
        public Gebäude Typ
        {
            get { return typ; }
            set { setze_typ(value); }
        }
        private Gebäude typ;
        
    

        public Baustelle()
        {
            Baubar = false;
            Setzbar = false;
        }


        public override void ende_der_runde()
        {
            base.ende_der_runde();

            // With Bauzeit 3 the handover follows the third round that ends with positive
            // stability.
            if (Stabilität > 0)
            {
                Bauzeit--;
                if (Bauzeit == 0)
                    Spieler.ändere_gebäudentyp_in(typ, this);
            }
        }


        public void setze_typ(Gebäude geb)
        {
            typ = geb;
            Bauzeit = geb.Bauzeit;
            Stabilität = geb.Stabilität;
            Maximal_Stabilität = geb.Maximal_Stabilität;

            // The target takes over this site's player and position before any handover.
            geb.Spieler = Spieler;
            geb.Position = position;
            // A target with zero build time is handed over at once.
            if (Bauzeit == 0)
                Spieler.ändere_gebäudentyp_in(typ, this);
        }

        int animation_ziel = 4;
        /// <summary>
        /// -1 marks that no wait has been drawn yet.
        /// </summary>
        int animation_wartezeit = -1;
        public override void timer_ausführen()
        {
            base.timer_ausführen();
            if (Stabilität > 0)
            {
                if (animation_wartezeit == -1)
                    animation_wartezeit = Spieler.Zufall.Next(13);

                if (animation_wartezeit > 0)
                {
                    animation_wartezeit--;
                    return;
                }

                // Steps status once per tick toward the goal (0 to 4); on reaching it, a new goal
                // and a wait of 0 to 12 ticks are drawn.
                if (status < animation_ziel)
                    status++;
                else if (status > animation_ziel)
                    status--;
                else
                {
                    animation_ziel = Spieler.Zufall.Next(5);
                    animation_wartezeit = Spieler.Zufall.Next(13);
                }
            }
        }

        public override void schaden_nehmen(int schaden)
        {
            base.schaden_nehmen(schaden);

            if (Stabilität <= 0)
            {
                // Status 5 lies outside the animation range, and the timer stops moving it once
                // stability is not positive.
                Status = 5;
            }
        
        }

        public override Gebäude.Symbol_Rückgabe symbol()
        {
            return typ.symbol();
        }







        public override int ki_erwartetes_einkommen()
        {
            return typ.ki_erwartetes_einkommen();
        }

        public override float ki_anzahl_abwehrbarer_raketen()
        {
            return typ.ki_anzahl_abwehrbarer_raketen();
        }

        public override float ki_raketen_abwehrwahrscheinlichkeit_des_feldes(Point feld)
        {
            return typ.ki_raketen_abwehrwahrscheinlichkeit_des_feldes(feld);
        }
    }
}
