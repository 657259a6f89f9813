/*
 * A computer player that, on each call of mache_runde, first places any pending main buildings on
 * the best-scored buildable fields and then keeps building. In that loop it scores every buildable
 * building type and takes the first one after sorting. While the player has enough quarz and a
 * free field, it places that building on the field chosen by a per-type field score. Building
 * scores come from formulas over Parameter, the round count, income and recent missile history.
 * Field scores come from random values, free space or missile protection. Scoring Raketenabwehr
 * also fills raketenabwehr_bauen, which the Raketenabwehr field score reads afterwards, so
 * buildings must be scored before a site for a Raketenabwehr is searched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RTRSP2.KI
{
    class Ki
    {
        /// <summary>
        /// State shared between gut_geschützt, which fills it, and
        /// bewertungsfunktion_raketenabwehr, which reads it: the protection score of each built
        /// field, and the highest such score plus one.
        /// </summary>
        class Raketenabwehr_bauen
        {
            public List<Bewertetes_Feld> geschützte_felder;
            public float max;
        }

        Raketenabwehr_bauen raketenabwehr_bauen = new Raketenabwehr_bauen();

        /// <summary>
        /// Scores one field; bewerte_felder pairs each field with this value so the pairs can be
        /// sorted.
        /// </summary>
        delegate float Bewertungsfunktion(Feld feld);
        
        

        
        #region Spieler
        private Spieler spieler;
        public Spieler Spieler
        {
            get { return spieler; }
            set { spieler = value; }
        }
        #endregion

        #region Parameter
        private Parameter parameter = new Parameter();

        public Parameter Parameter
        {
            get { return parameter; }
            set { parameter = value; }
        }
#endregion


        #region Runde starten
        public void mache_runde()
        {
            // ohne Bauplatz für ein Haupthaus bleibt es ungesetzt
            while (Spieler.Spielerinformationen.Noch_zu_setzende_Haupthäuser > 0
                && hole_bebaubare_felder((Gebäude)Spieler.Spiellogik.Objekttypen[new Haupthaus().Name]).Count > 0)
            {
                setze_haupthaus();
            }

            // The building loop ends only when the top-ranked building is unaffordable or has no
            // field; each pass rebuilds and rescores the list, because building changes quarz and
            // the map that the scores depend on.
            bool pleite = false;
            while (!pleite)
            {
                List<Gebäude> baubare_gebäude = erstelle_baubare_gebäudeliste();
                List<Bewertete_Ausgabe> bewertete_gebäude = bewerte_gebäude(baubare_gebäude);

                bewertete_gebäude.Sort();
                // The first entry after Sort is taken as best, so the ordering defined by
                // Bewertete_Ausgabe decides what gets built.
                Bewertete_Ausgabe best_bewertete_ausgabe = bewertete_gebäude[0];
                foreach (Bewertete_Ausgabe ausgabe in bewertete_gebäude)
                {
                    Console.WriteLine(ausgabe.ToString());
                }

                Gebäude bestes_gebäude;
                Point position_des_besten;

                if (best_bewertete_ausgabe is Bewertetes_Gebäude)
                {
                    bestes_gebäude = ((Bewertetes_Gebäude)best_bewertete_ausgabe).Gebäudetyp;
                    // Quarz and at least one free field are checked before suche_guten_platz,
                    // which indexes the first scored field.
                    if (Spieler.Quarz >= bestes_gebäude.Kosten && hole_bebaubare_felder(bestes_gebäude).Count > 0)
                    {
                        position_des_besten = suche_guten_platz(bestes_gebäude);

                        Spieler.baue_gebäude(bestes_gebäude, position_des_besten);
                    }
                    else // zu wenig Quarz oder kein Platz für das beste Gebäude
                    {
                        pleite = true;
                    }
                }

            }
        }

        private Point suche_guten_platz(Gebäude gebäude)
        {
            List<Feld> mögliche_felder = hole_bebaubare_felder(gebäude);

            Bewertungsfunktion bewertungsfunktion = null;
            // The field score is chosen by type name; Mine and every type without a case of its
            // own get a random score, so their site is a random buildable field.
            switch(gebäude.Name)
            {
                case "Mine":
                    bewertungsfunktion = this.bewertungsfunktion_mine;
                    break;
                case "Raketenabwehr":
                    bewertungsfunktion = this.bewertungsfunktion_raketenabwehr;
                    break;
                case "Haupthaus":
                    bewertungsfunktion = this.bewertungsfunktion_haupthaus;
                    break;
                default: // ein zufälliger Platz wie für die Mine
                    bewertungsfunktion = this.bewertungsfunktion_mine;
                    break;
            }
            List<Bewertetes_Feld> bewertete_felder =
                bewerte_felder(mögliche_felder, bewertungsfunktion);

            bewertete_felder.Sort();

            return bewertete_felder[0].Feld.Position;
        }

        public float bewertungsfunktion_raketenabwehr (Feld f)
        {
            
            // A fresh Raketenabwehr owned by this player is created for each scored field, so its
            // coverage can be queried as if it stood on f.
            Raketenabwehr abw = (Raketenabwehr)Spieler.Spiellogik.Objekttypen[(new Raketenabwehr()).Name].erzeugen();
            abw.Spieler = Spieler;

            float wert = 0;

            //raketen hier
            foreach (Bewertetes_Feld bf in raketenabwehr_bauen.geschützte_felder)
            {
                abw.Position = f.Position;
                float abwehrwahrscheinlichkeiit = abw.ki_raketen_abwehrwahrscheinlichkeit_des_feldes(bf.Feld.Position);
                // max is the highest protection score plus one, so every built field weighs at
                // least 1 and the least protected weigh most: scores 1 and 4 give max 5 and
                // weights 4 and 1.
                float unabgewehrte_wahrscheinlichkeit = raketenabwehr_bauen.max - bf.Wert;

                // The field's value is the sum, over the built fields, of the chance that a
                // defense at f covers each one times that field's weight.
                wert += abwehrwahrscheinlichkeiit * unabgewehrte_wahrscheinlichkeit;
                bf.Feld.Text = unabgewehrte_wahrscheinlichkeit.ToString();
            }
            // The weights and the total are also stored in the fields' Text.
            f.Text = wert.ToString();
            return wert;
        }

        private float bewertungsfunktion_mine(Feld f)
        {
            // A random value in [0, 0.5), the same range as the random part of the main-building
            // score.
            return (float) this.Spieler.Zufall.NextDouble() * 0.5f;
        }

        #region bewerte tdie gebäude
        /// <summary>
        /// Maps each type name to its score formula and wraps each building with its score in a
        /// Bewertetes_Gebäude; the list keeps the input order until mache_runde sorts it.
        /// </summary>
        private List<Bewertete_Ausgabe> bewerte_gebäude(List<Gebäude> baubare_gebäude)
        {
            List<Bewertete_Ausgabe> bewertete_ausgaben = new List<Bewertete_Ausgabe>();
            float bewertung = 0;
            foreach (Gebäude gebäude in baubare_gebäude)
            {
                switch (gebäude.Name)
                {
                    case "Haupthaus":
                        bewertung = bewerte_haupthaus();
                        break;
                    case "Mine":
                        bewertung = bewerte_mine();
                        break;
                    case "Raketenabwehr":
                        bewertung = bewerte_raketenabwehr();
                        break;
                    case "Raketenrampe":
                        bewertung = bewerte_raketenrampe();
                        break;
                    case "Recycler":
                        bewertung = bewerte_recycler();
                        break;
                    case "Kraftwerk":
                        bewertung = bewerte_kraftwerk();
                        break;
                    case "Radar":
                        bewertung = bewerte_radar();
                        break;
                }
                bewertete_ausgaben.Add(new Bewertetes_Gebäude(gebäude, bewertung));
            }
            return bewertete_ausgaben;
        }

        private float bewerte_radar()
        {
            return 0;
            
        }

        private float bewerte_kraftwerk()
        {
            return 0;
        }

        private float bewerte_recycler()
        {
            return 0;
        }

        private float bewerte_raketenrampe()
        {
            return 0;
        }

        private float bewerte_raketenabwehr()
        {
            // Linear score: it grows with the round number and with missiles that reached this
            // player in the last five history entries, with those that got through weighted
            // separately, and it falls with the average protection of built fields. Calling
            // gut_geschützt here also prepares raketenabwehr_bauen for the site search.
            return
                Parameter.raketenabwehr.startwert +
                Parameter.raketenabwehr.pro_runde * Spieler.Spiellogik.Rundenanzahl +
                Parameter.raketenabwehr.angekommene_raketen * angekommene_raketen(false) +
                Parameter.raketenabwehr.durchgekommene_raketen * angekommene_raketen(true) 
                - Parameter.raketenabwehr.geschützt * gut_geschützt()
                ;
        }

        private float gut_geschützt()
        {
            List<Feld> gebaut = hole_bebaute_felder();

            // Scores every built field that is not a defense with
            // bewertungsfunktion_schutz_des_feldes and keeps the list for
            // bewertungsfunktion_raketenabwehr.
            raketenabwehr_bauen.geschützte_felder = bewerte_felder(gebaut, bewertungsfunktion_schutz_des_feldes);
            float max = 0;
            foreach (Bewertetes_Feld bf in raketenabwehr_bauen.geschützte_felder)
            {
                if (bf.Wert > max)
                {
                    max = bf.Wert;
                }
            }
            // The plus one keeps the weight max − Wert above zero, even for the best-protected
            // field.
            raketenabwehr_bauen.max = max + 1;

            Console.WriteLine("Raketenabwehr Max: " + max.ToString());

            return mittelwert_der_bewertetenfelder(raketenabwehr_bauen.geschützte_felder);
        }

        private float mittelwert_der_bewertetenfelder(List<Bewertetes_Feld> bewertete_felder)
        {
            float sum = 0;
            foreach (Bewertetes_Feld f in bewertete_felder)
            {
                
                sum += f.Wert;
            }
            // With an empty list this is 0f / 0, which yields NaN in float arithmetic.
            return sum / bewertete_felder.Count;
        }

        public float bewertungsfunktion_schutz_des_feldes(Feld f)
        {
            float sum = 0;
            foreach (Objekt o in Spieler.Karte.Objektliste.Values)
            {
                if (o is Gebäude)
                {
                    Gebäude g = (Gebäude)o;
                    // Sums, over every building in the map's object list, the chance it covers f
                    // times how many missiles it can stop.
                    sum += g.ki_raketen_abwehrwahrscheinlichkeit_des_feldes(f.Position) * g.ki_anzahl_abwehrbarer_raketen();
                }
            }

            // Computes (10·sum + 1)², so an uncovered field scores 1 and a sum of 0.2 scores 9;
            // higher means better protected.
            return (float) Math.Pow(10 * sum + 1, 2);
        }

        private List<Feld> hole_bebaute_felder()
        {
            List<Feld> felder = new List<Feld>();

            foreach (Feld[] reihe in Spieler.Karte.Felder)
            {
                foreach (Feld f in reihe)
                {
                    // Keeps buildings only, excluding finished defenses and construction sites for
                    // a defense, so the list holds the fields to protect and not the protectors.
                    if (f.Objekt != null && f.Objekt is Gebäude && !(f.Objekt is Raketenabwehr))
                    {
                        //Baustellen nur wenn sie nicht mit Raketenabwehr bebaut werden
                        if (!(f.Objekt is Baustelle && ((Baustelle)f.Objekt).Typ is Raketenabwehr))
                        {
                            felder.Add(f);
                        }
                    }
                }
            }

            return felder;
        }

        private int angekommene_raketen(bool durchgekommene)
        {
            int anzahl = 0;
            // Starts five entries before the end and skips negative indices, so with three entries
            // only indices 0 to 2 are read.
            for (int i = Spieler.Abwehr_Modelle_Historie.Count - 5; i < Spieler.Abwehr_Modelle_Historie.Count; i++)
            {
                if (i >= 0)
                {
                    foreach (Abwehrmodell abwehr in Spieler.Abwehr_Modelle_Historie[i])
                    {
                        if (abwehr.Angriffsobjekt.Verteidiger == Spieler)
                        {
                            // With durchgekommene false, every missile aimed at this player
                            // counts; with true, only those marked Kommt_durch count.
                            if (!(durchgekommene) || abwehr.Kommt_durch)
                            {
                                anzahl++;
                            }
                        }
                    }
                }
            }

            return anzahl;
        }

        private float bewerte_mine()
        {
            // Positive when expected income lags the target, so a Mine scores higher the further
            // income falls behind.
            return solleinkommen() - einkommen();
        }

        private float einkommen()
        {
            int e = 0;
            foreach (Objekt o in Spieler.Karte.Objektliste.Values)
            {
                if (o is Kartenobjekt)
                {
                    // Adds ki_erwartetes_einkommen of every Kartenobjekt in the map's object list.
                    e += ((Kartenobjekt)o).ki_erwartetes_einkommen();
                }
            }
            return e;
        }

        private float solleinkommen()
        {
            // The target grows linearly: the start value plus the per-round increment times
            // Rundenanzahl.
            return Parameter.mine.start_solleinkommen + Parameter.mine.solleinkommen_pro_runde * Spieler.Spiellogik.Rundenanzahl;
        }

        private float rampe(float x1, float x, float x2)
        {
            // Swaps the bounds so they may be passed in either order.
            if (x1 > x2)
            {
                float tausch = x1;
                x1 = x2;
                x2 = tausch;
            }

            if (x < x1)
            {
                return 0;
            }
            else if (x > x2)
            {
                return 1;
            }
            else
            {
                // Linear between the bounds and clamped to 0 and 1 outside them: rampe(2, 3, 4)
                // gives 0.5.
                return (x - x1) / (x2 - x1);
            }
        }

        private float bewerte_haupthaus()
        {
            // A constant, so a Haupthaus, when offered, is ranked against the others by this fixed
            // value.
            return 2;
        }
        #endregion
        
        #region Baubare Gebaude auflisten
        private List<Gebäude> erstelle_baubare_gebäudeliste()
        {
            List<Gebäude> baubare_gebäude = new List<Gebäude>();

            foreach (Objekt objekt in Spieler.Spiellogik.Objekttypen.Values)
            {
                if (objekt is Gebäude)
                {
                    if (((Gebäude)objekt).Baubar)
                    {
                        // Main buildings are offered only while Spielinformationen allows them;
                        // every other building type only needs Baubar.
                        if (objekt is Haupthaus)
                        {
                            if (Spieler.Spiellogik.Spielinformationen.Haupthäuser_baubar)
                            {
                                baubare_gebäude.Add((Gebäude)objekt);
                            }
                        }
                        else
                        {
                            baubare_gebäude.Add((Gebäude)objekt);
                        }
                    }
                }
            }
            return baubare_gebäude;
        }
        #endregion

        #region Bewertungsfunktionen der Felder
        /* bei den bewertungfunktionen müssen nur die ressourcen übergeben werden,
         * der rest kopieren sind im spieler
         */

        private float bewertungsfunktion_haupthaus(Feld feld)
        {
            // A random part in [0, 0.5) plus the share of buildable cells around a building of
            // size 2 with radius 2, e.g. 26 free out of at most 32 adds about 0.81.
            float bewertung = (float)this.Spieler.Zufall.NextDouble() * 0.5f + anzahl_bebaubarer_felder_im_radius(feld, 2, 2) / (float)maximal_anzahl_bebaubarer_felder(2, 2);
            return bewertung;
        }
        
        #region Hilfsfunktionen

        private int maximal_anzahl_bebaubarer_felder(int gebäude_größe, int radius)
        {
            // The cells of a square with side 2·radius + size, minus the building's own size²
            // cells: size 2 and radius 2 give 36 − 4 = 32.
            return (2 * radius + gebäude_größe) * (2 * radius + gebäude_größe) - (gebäude_größe * gebäude_größe);
        }

        private int anzahl_bebaubarer_felder_im_radius(Feld feld, int gebäude_größe, int radius)
        {
            Gebäude gebäude = new Raketenabwehr(); //gebäude_größe = 1; schneller
            
            int anzFelderVerfügbar = 0;
            // Covers the same square as maximal_anzahl_bebaubarer_felder: x runs from X − radius
            // to X + radius + size − 1, which is 6 columns for size 2 and radius 2.
            for (int x = feld.Position.X - radius; x <= feld.Position.X + radius + (gebäude_größe - 1); x++)
            {
                for (int y = feld.Position.Y - radius; y <= feld.Position.Y + radius + (gebäude_größe - 1); y++)
                {
                    // Each cell is tested with kann_gebaut_werden of the fresh Raketenabwehr
                    // created above.
                    if (gebäude.kann_gebaut_werden(this.Spieler, new Point(x, y)))
                    {
                        anzFelderVerfügbar++;
                    }
                }
            }
            // Subtracts the building's own size² cells from the count; fewer free cells than that
            // give a negative result.
            return anzFelderVerfügbar - (gebäude_größe * gebäude_größe);
        }
        #endregion

        #region pseudo runde

        private void setze_haupthaus()
        {
            // An instance made through the registered type is the one placed; the temporary
            // Haupthaus only supplies the Name.
            Haupthaus haupt = (Haupthaus)Spieler.Spiellogik.Objekttypen[new Haupthaus().Name].erzeugen();
            List<Feld> roh_felder = hole_bebaubare_felder(haupt);

            List<Bewertetes_Feld> bewertete_felder = bewerte_felder(roh_felder, this.bewertungsfunktion_haupthaus);

            // Needs at least one buildable field; mache_runde checks this before calling.
            Feld feld = hole_best_bewerteste_feld(bewertete_felder);

            this.Spieler.baue_gebäude(haupt, feld.Position);
        }
        #endregion
        #endregion

        #region hilfsfunktionen für die Felder
        private Feld hole_best_bewerteste_feld(List<Bewertetes_Feld> bewertete_felder)
        {
            // Sorts in place, so the caller's list is reordered as well.
            bewertete_felder.Sort();
            Feld bestes_feld = bewertete_felder[0].Feld;
            return bestes_feld;

        }

        private List<Bewertetes_Feld> bewerte_felder(List<Feld> felder, Bewertungsfunktion bewertungsfunktion)
        {
            List<Bewertetes_Feld> feldwerte = new List<Bewertetes_Feld>();
            foreach (Feld f in felder)
            {
                // Calls the scoring function once per field, in the given order.
                feldwerte.Add(new Bewertetes_Feld(bewertungsfunktion(f), f));
            }

            return feldwerte;
        }

        private List<Feld> hole_bebaubare_felder(Gebäude geb)
        {
            List<Feld> felder = new List<Feld>();
            foreach (Feld[] reihe in Spieler.Karte.Felder)
            {
                foreach (Feld f in reihe)
                {
                    // Scans every cell of the map row by row, asking the building whether it can
                    // stand there for this player.
                    if (geb.kann_gebaut_werden(Spieler, f.Position))
                    {
                        felder.Add(f);
                    }
                }
            }
            return felder;
        }
        #endregion
        #endregion
    }
}
