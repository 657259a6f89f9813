/*
 * A main building that toggles between extended and retracted. At each round end, while still
 * standing, it adds one of two configured quarz amounts to its owner. While extended, it takes
 * damage multiplied by a configured factor. On each timer tick, Status steps by one toward the
 * current state, within the range 0 to 8. The amounts and the factor come from the properties
 * parsed in lese_eigenschaften, which must run before these are used.
 */
using System;

namespace RTRSP2
{
    public class Haupthaus : Gebäude
    {
        private int quarz_Eingefahren;
        private int quarz_Ausgefahren;
        private float schadensfaktor_Ausgefahren;

        private bool ausgefahren = true;

        public Haupthaus()
            : base()
        {
            this.Multifile = "haupt";
            // Starts at 8 while ausgefahren is true, so the timer counts it down to 0.
            this.Status = 8;
        }

        #region lese_eigenschaften
        public override void lese_eigenschaften()
        {
            base.lese_eigenschaften();

            quarz_Eingefahren = int.Parse(Eigenschaften["Quarz Eingefahren"]);
            quarz_Ausgefahren = int.Parse(Eigenschaften["Quarz Ausgefahren"]);
            // Invariant culture, so a value such as "1.5" parses the same under every system
            // locale.
            schadensfaktor_Ausgefahren = float.Parse(Eigenschaften["Schadensfaktor Ausgefahren"], System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion

        #region erstellen()
        protected override Objekt erstellen()
        {
            return new Haupthaus();
        }
        #endregion

        public override void ende_der_runde()
        {
            base.ende_der_runde();

            if (Stabilität > 0)
            {
                if (ausgefahren)
                {
                    this.Spieler.Quarz += quarz_Ausgefahren;
                }
                else
                {
                    this.Spieler.Quarz += quarz_Eingefahren;
                }
            }
        }

        public override void timer_ausführen()
        {
            base.timer_ausführen();

            if (Stabilität > 0)
            {
                // While retracted Status climbs to 8, while extended it falls to 0, one step per
                // call, and only while Stabilität is above 0.
                if (ausgefahren == false && Status != 8)
                {
                    Status = Status + 1;
                }
                else if (ausgefahren == true && Status != 0)
                {
                    Status = Status - 1;
                }
            }
        }

        #region befehle
        protected override void befehle()
        {
            base.befehle();

            if (!ausgefahren)
            {
                menübefehl_hinzufügen(0, "Ausfahren - 0", this.rausfahren);
            }
            else
            {
                // Both entries call rausfahren, which only flips the flag; the menu offers the
                // opposite of the current state.
                menübefehl_hinzufügen(1, "Einfahren - 0", this.rausfahren);
            }
        }

        private void rausfahren(Object sender, EventArgs e)
        {
            ausgefahren = !ausgefahren;
        }
        #endregion

        public override void schaden_nehmen(int schaden)
        {
            int schaden_nach_schadensfaktor = schaden;

            if (ausgefahren)
            {
                // Rounded up: 10 damage with factor 0.25 gives 2.5 and becomes 3, while factor 1.5
                // gives 15.
                schaden_nach_schadensfaktor = (int)Math.Ceiling(schaden_nach_schadensfaktor * schadensfaktor_Ausgefahren);
            }

            base.schaden_nehmen(schaden_nach_schadensfaktor);

            // Once destroyed, Status is set to 10 or 9 depending on the state at that moment,
            // outside the 0 to 8 range the timer steps through.
            if (Stabilität <= 0)
            {
                if (ausgefahren)
                {
                    Status = 10;
                }
                else
                {
                    Status = 9;
                }
            }
        }

        #region kopieren
        public override Kartenobjekt kopieren()
        {
            Haupthaus kopie = (Haupthaus)base.kopieren();
            // The extended state is carried over to the copy explicitly.
            kopie.ausgefahren = this.ausgefahren;
            return kopie;
        }
        #endregion
    }
}
