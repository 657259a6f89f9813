/*
 * Mining building that adds quarz to its owner each round while it stands, and animates through
 * Status frames. Stage 1 cycles frames 0 to 4 and stage 2 frames 6 to 10. When destroyed it shows
 * frame 5 or 11. Its numbers come from the property keys Quarz 1, Quarz 2 and Stufe 2.
 */
using System;

namespace RTRSP2
{
    public class Mine : Gebäude
    {
        private int quarz1;
        private int quarz2;
        private int aufrüstkosten;

        /// <summary>
        /// Animation step of +1 or -1; it flips at each edge of the stage's frame band.
        /// </summary>
        int richtung = 1;

        public Mine()
        {
            
        }

        public override void lese_eigenschaften()
        {
            base.lese_eigenschaften();
            quarz1 = Int32.Parse(Eigenschaften["Quarz 1"]);
            quarz2 = Int32.Parse(Eigenschaften["Quarz 2"]);
            aufrüstkosten = Int32.Parse(Eigenschaften["Stufe 2"]);
        }

        protected override Objekt erstellen()
        {
            return new Mine();
        }

        public override void ende_der_runde()
        {
            base.ende_der_runde();
            // The income paid is the same figure the AI estimates, for example quarz1 at stage 1.
            if (Stabilität > 0)
            {
                Spieler.Quarz += ki_erwartetes_einkommen();
            }
        }

        override public void timer_ausführen()
        {
            base.timer_ausführen();
            if (Stabilität > 0)
            {
                Status += richtung;
                // Example at stage 1: the frames run 0, 1, 2, 3, 4, then richtung flips and they
                // count back 3, 2, 1, 0.
                if ((Status == 0) || (Status == 4) || (Status == 6) || (Status == 10))
                {
                    richtung = -richtung;
                }
            }
        }

        protected override void befehle()
        {
            base.befehle();
            if(Stufe == 1)
            {
                string infotext = "Aufrüsten - " + aufrüstkosten.ToString();
                menübefehl_hinzufügen(0, infotext, aufrüsten);
            }
        }

        private void aufrüsten(object sender, EventArgs e)
        {
            // Money and stage are checked again because the menu entry may be used after either
            // has changed. The upgrade moves the animation to the start of the stage 2 band, frame
            // 6, going upward.
            if ((Spieler.Quarz >= aufrüstkosten)&&(Stufe==1))
            {
                Stufe++;
                Spieler.Quarz -= aufrüstkosten;
                Status = 6;
                richtung = 1;
            }
        }

        public override void schaden_nehmen(int schaden)
        {
            base.schaden_nehmen(schaden);
            if (Stabilität <= 0)
            {
                if (Status < 6)
                {
                    Status = 5;
                }
                else
                {
                    Status = 11;
                }
            }
        }

        public override Kartenobjekt kopieren()
        {
            Mine kopie = (Mine)base.kopieren();
            kopie.richtung = richtung;
            return kopie;
        }

        public override int ki_erwartetes_einkommen()
        {
            if (Stufe == 1)
            {
                return quarz1;
            }
            if (Stufe == 2)
            {
                return quarz2;
            }
            return 0;
        }
    }
}
