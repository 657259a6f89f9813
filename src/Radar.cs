/*
 * Radar building that reads its range and improvement values from Eigenschaften. While Stabilität
 * is positive, it cycles Status on each timer tick and improves the range and accuracy of
 * buildings within its reach. Once destroyed, it takes a separate status and grants nothing.
 */
using System.Windows.Forms;
using System.Globalization;

namespace RTRSP2 {
    public class Radar : Gebäude {
        private float reichweite;
        private float maximalverbesserung;
        private float verbesserungsfaktor;

        public Radar() : base() {
        }

        public override void lese_eigenschaften() {
            base.lese_eigenschaften();
            // Parsing uses the invariant culture, so a dot is the decimal separator in every
            // locale.
            reichweite = float.Parse(Eigenschaften["Reichweite"], CultureInfo.InvariantCulture);
            maximalverbesserung = float.Parse(Eigenschaften["Maximalverbesserung"], CultureInfo.InvariantCulture);
            verbesserungsfaktor = float.Parse(Eigenschaften["Verbesserungsfaktor"], CultureInfo.InvariantCulture);
        }

        protected override Objekt erstellen() {
            return new Radar();
        }

        public override void timer_ausführen() {
            base.timer_ausführen();

            if (Stabilität > 0) {
                // Cycles 0 to 15, for example 15 becomes 0; the value 16 is kept for the destroyed
                // state.
                Status = (Status + 1) % 16;
            }
        }

        public override void schaden_nehmen(int schaden) {
            base.schaden_nehmen(schaden);

            if (Stabilität <= 0) {
                // 16 lies outside the 0–15 cycle, and the timer stops advancing once Stabilität is
                // zero or below.
                Status = 16;
            }
        }

        public override float reichweite_verbessern(Gebäude geb, float aktuelle_reichweite) {
            if (Stabilität > 0) {
                Vector v = new Vector(geb.Position.X - Position.X, geb.Position.Y - Position.Y);
                if (v.betrag() <= reichweite) {
                    // A flat bonus of 1, whatever the current range.
                    return 1;
                }
            }
            return 0;
        }

        public override float genauigkeit_verbessern(Gebäude geb, float aktuelle_genauigkeit) {
            if (Stabilität > 0) {
                Vector v = new Vector(geb.Position.X - Position.X, geb.Position.Y - Position.Y);
                if (v.betrag() <= reichweite) {
                    // Closes part of the gap to the maximum: with maximum 90, current 60 and
                    // factor 3, the bonus is 10.
                    return (maximalverbesserung - aktuelle_genauigkeit) / verbesserungsfaktor;
                }
            }
            return 0;
        }
    }
}
