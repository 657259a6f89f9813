/*
 * Missile-defence building with four stages that intercepts rockets aimed at its owner. Before
 * each defence, abwehr_verbessern rebuilds range and accuracy from the base values plus bonuses
 * from the buildings on the map. Rockets in range are scored and sorted best first. They are then
 * intercepted until this round's allowance, refilled in ende_der_runde, runs out. The per-stage
 * tables hold stability, interceptor count and upgrade cost. The first two are indexed by Stufe -
 * 1; costs are indexed by the stage being reached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;

namespace RTRSP2
{
    public class Raketenabwehr : Gebäude
    {
        private float start_maximal_reichweite;
        private float start_maximal_wahrscheinlichkeit;
        private float maximal_reichweite;
        private float maximal_wahrscheinlichkeit;

        /// <summary>
        /// Interceptions left this round; each attempt in rakete_abwehren counts it down.
        /// </summary>
        private int mögliche_raketen_zum_abwehren;

        private int richtung = 1;
        /// <summary>
        /// Ticks to wait before the next animation step; -1 means no pause has been drawn yet.
        /// </summary>
        private int wartezeit = -1;

        private int anzahl_abwehrbarer_raketen = 1;

        private int[] stabilitäten = new int[4];
        private int[] abwehrraketen = new int[4];
        private int[] aufrüstkosten = new int[4];

        public Raketenabwehr()
        {
            Multifile = "abwehr";
        }

        public override void lese_eigenschaften()
        {
            base.lese_eigenschaften();
            CultureInfo provider = CultureInfo.InvariantCulture;
            // Floats are parsed with the invariant culture, so a decimal point is expected
            // whatever the system locale.
            start_maximal_reichweite = Single.Parse(Eigenschaften["Reichweite"], provider);
            start_maximal_wahrscheinlichkeit = Single.Parse(Eigenschaften["Genauigkeit"], provider);
            
            stabilitäten[0] = Int32.Parse(Eigenschaften["Stabilität"]);
            // The keys Stabilität 2..4 and Stufe 2..4 fill indices 1 to 3; aufrüstkosten[0] stays
            // 0 because stage 1 is never bought.
            for (int i = 1; i < 4; i++)
            {
                stabilitäten[i] = Int32.Parse(Eigenschaften["Stabilität " + (i + 1).ToString()]);
                aufrüstkosten[i] = Int32.Parse(Eigenschaften["Stufe " + (i + 1).ToString()]);
            }

            for (int i = 0; i < 4; i++)
            {
                abwehrraketen[i] = Int32.Parse(Eigenschaften["Abwehrraketen " + (i + 1).ToString()]);
            }
            anzahl_abwehrbarer_raketen = abwehrraketen[0];
        }

        protected override Objekt erstellen()
        {
            return new Raketenabwehr();
        }

        public override void timer_ausführen()
        {
            base.timer_ausführen();
            if (Stabilität > 0)
            {
                if (wartezeit == -1)
                {
                    wartezeit = Spieler.Zufall.Next(50);
                }
                if (wartezeit == 0)
                {
                    Status += richtung;
                    // Each stage has its own band of frames: 0-4, 6-10, 12-16 and 18-22. Reaching
                    // an edge reverses direction and draws a new pause of 0 to 49 ticks.
                    if ((Status == 0) || (Status == 4) || (Status == 6) || (Status == 10) || (Status == 12) || (Status == 16) || (Status == 18) || (Status == 22))
                    {
                        richtung = -richtung;
                        wartezeit = Spieler.Zufall.Next(50);
                    }
                }
                else
                {
                    wartezeit--;
                }
            }
        }

        protected override void befehle()
        {
            base.befehle();
            if (Stufe < 4)
            {
                // The label shows the cost of the next stage; at Stufe 1 this is aufrüstkosten[1],
                // read from the key Stufe 2.
                menübefehl_hinzufügen(Stufe - 1, "Aufrüsten - " + aufrüstkosten[Stufe].ToString(), aufrüsten);
            }
        }

        private void aufrüsten(object sender, EventArgs e)
        {
            if ((Spieler.Quarz >= aufrüstkosten[Stufe]) && (Stufe < 4))
            {
                Spieler.Quarz -= aufrüstkosten[Stufe];
                Stufe++;
                // Adding 6 moves the animation into the next stage's band. Stability is restored
                // to the new stage's full value, and the maximum rises by the difference, so going
                // from 100 to 150 adds 50.
                Status += 6;
                anzahl_abwehrbarer_raketen = abwehrraketen[Stufe - 1];
                Stabilität = stabilitäten[Stufe - 1];
                Maximal_Stabilität += stabilitäten[Stufe - 1] - stabilitäten[Stufe - 2];
            }
        }
        
        private bool kann_rakete_abwehren(Angriffsobjekt angriff)
        {
            if(Stabilität <= 0)
                return false;
            if(angriff.Verteidiger!=Spieler)
                return false;
            // Distance is measured from this building to the rocket's target point, not to the
            // rocket itself.
            return(entfernung_zur_rakete(angriff.Zielposition) < maximal_reichweite);
        }
        private float entfernung_zur_rakete(Point zielposition)
        {
            Vector a = new Vector(zielposition);
            Vector b = new Vector(Position);
            return (b-a).betrag();
        }
        private float rampe(float x1, float x, float x2)
        {
            if (x1 > x2)
            {
                x1 = x2;
                x2 = x1;
            }
            if (x < x1)
                return 0;
            if (x > x2)
                return 1;
            return ((x-x1)/(x2-x1));
        }
        public float wahrscheinlichkeit_zum_abwehren_der_rakete(Point zielposition)
        {
            float entfernung = entfernung_zur_rakete(zielposition);
            // Gauss falloff exp(-4·(d/R)^2.2), scaled by maximal_wahrscheinlichkeit. A distance of
            // 0 gives 1, d = R/2 about 0.42, d = R about 0.018, and anything beyond R gives 0.
            return gauss(entfernung, 0.25f, 2.2f, maximal_reichweite) * maximal_wahrscheinlichkeit;
        }
        private float gauss(float x, float t, float p, float x2)
        {
            if (x > x2)
                return 0;
            return (float)Math.Exp(- Math.Pow(x/x2, p) / t);
        }
        /// <summary>
        /// Sorts by descending Score, so the best target comes first.
        /// </summary>
        private int vergleiche_Abwehrmodell(Abwehrmodell a, Abwehrmodell b)
        {
        	return b.Score.CompareTo(a.Score);
        }
        public override void rakete_abwehren(List<Abwehrmodell> abwehrmodell)
        {
            base.rakete_abwehren(abwehrmodell);
            if ((Stabilität > 0)&&(abwehrmodell.Count > 0))
            {
                abwehr_verbessern();
                //erzeuge sortiertes Abwehrmodell
                List<Abwehrmodell> abwehr = new List<Abwehrmodell>();
                foreach (Abwehrmodell a in abwehrmodell)
                {
                	// Only rockets this building can reach are scored: the hit chance minus the
                	// expected damage divided by the rocket's stability.
                	if(kann_rakete_abwehren(a.Angriffsobjekt))
                	{
                		//berechne Score
                		a.Score = wahrscheinlichkeit_zum_abwehren_der_rakete(a.Angriffsobjekt.Zielposition) - a.erwarteter_schaden()/a.Angriffsobjekt.Stabilität;
                		abwehr.Add(a);
                	}
                }

                abwehr.Sort(vergleiche_Abwehrmodell);
                foreach (Abwehrmodell a in abwehr)
                {
                    if (mögliche_raketen_zum_abwehren <= 0)
                        break;

                    a.abwehren(this, 0, wahrscheinlichkeit_zum_abwehren_der_rakete(a.Angriffsobjekt.Zielposition), 10);
                    mögliche_raketen_zum_abwehren--;
                }
            }
        }
        private void abwehr_verbessern()
        {
            maximal_reichweite = start_maximal_reichweite;
            maximal_wahrscheinlichkeit = start_maximal_wahrscheinlichkeit;
            // Every Gebäude in the map's object list is asked, and each bonus is computed from the
            // running total, which already includes earlier bonuses.
            foreach (Kartenobjekt k in Spieler.Karte.Objektliste.Values)
            {
                if (k is Gebäude)
                {
                    Gebäude gebäude = (Gebäude)k;
                    maximal_reichweite += gebäude.reichweite_verbessern(this, maximal_reichweite);
                    maximal_wahrscheinlichkeit += gebäude.genauigkeit_verbessern(this, maximal_wahrscheinlichkeit);
                }
            }
        }

        public override void schaden_nehmen(int schaden)
        {
            base.schaden_nehmen(schaden);
            if (Stabilität <= 0)
            {
                // The destroyed frame is the last one of the stage's band, 6·Stufe - 1: 5 at stage
                // 1 and 23 at stage 4.
                Status = (Stufe * 6) + 5 - 6;
            }
        }

        public override void ende_der_runde()
        {
            base.ende_der_runde();
            if (Stabilität > 0)
            {
                mögliche_raketen_zum_abwehren = anzahl_abwehrbarer_raketen;
            }
        }

        public override Kartenobjekt kopieren()
        {
            Raketenabwehr kopie = (Raketenabwehr)base.kopieren();
            kopie.richtung = richtung;
            return kopie;
        }
        public override float ki_anzahl_abwehrbarer_raketen()
        {
            return anzahl_abwehrbarer_raketen;
        }
        public override float ki_raketen_abwehrwahrscheinlichkeit_des_feldes(Point feld)
        {
        	// Recomputes the bonuses first, so the AI sees the same range and accuracy that a real
        	// defence would use.
        	abwehr_verbessern();
            return wahrscheinlichkeit_zum_abwehren_der_rakete(feld);
        }
    }
}
