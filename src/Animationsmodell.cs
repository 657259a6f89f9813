/*
 * Turns a computed defense outcome into timed screen paths for one attack animation. The attacking
 * missile flies straight onto its target, and each defending missile follows a quadratic Bezier
 * curve from its building to a random point on that line. modell_berechnen fills angriffsrakete
 * and abwehrraketen and sets startzeitpunkt and endzeitpunkt to bound the timeline, so it must run
 * before these fields are read.
 */
using System;
using System.Collections.Generic;

namespace RTRSP2
{
    /// <summary>
    /// macht das Animationsmodell für die schönen Animationen
    /// </summary>
    class Animationsmodell
    {
        /// <summary>
        /// einrec Record nur zur Datenhaltung
        /// </summary>
        public class Abwehrrakete
        {
            public Vector p0;
            public Vector p1;
            public Vector p2;
            public float länge;
            public float startzeitpunkt;
            public float endzeitpunkt;
            public float anzeigezeitpunkt;
            public Überlagerung_Abwehrrakete überlagerung;
            public float geschwindigkeit;
            public Vector letzte_position;
            public Berechnete_Abwehrrakete rakete;


            /// <summary>
            /// Builds the quadratic Bezier point by interpolating twice: a runs from p0 to p1 and b
            /// from p1 to p2, and the result lies between a and b, so t = 0 gives p0 and t = 1
            /// gives p2.
            /// </summary>
            public Vector bezierpunkt(float t)
            {
                Vector a = (p1 - p0) * t + p0;
                Vector b = (p2 - p1) * t + p1;
                return (b - a) * t + a;
            }
        }

        /// <summary>
        /// einfach für die Rakete
        /// </summary>
        public class Angriffsrakete
        {
            public float geschwindigkeit;
            public Vector zielposition;
            public Vector startposition;
            public float länge;
            public float endzeitpunkt;
            public bool kommt_durch;
            public Überlagerung überlagerung;
            public Angriffsobjekt rakete;
        }
        public Abwehrmodell modell;
        public List<Abwehrrakete> abwehrraketen = new List<Abwehrrakete>();
        public Angriffsrakete angriffsrakete = new Angriffsrakete();
        public float endzeitpunkt;
        public float startzeitpunkt;


        public Random zufall = new Random();


        public void modell_berechnen(Abwehrmodell modell, Spielfeld spielfeld, Spiel spiel)
        {
            angriffsrakete.zielposition = spielfeld.feld_nach_globale_pixel(modell.Angriffsobjekt.Zielposition) + new Vector(5, 20);
            // The attacker starts 300 pixels left of and above its target, so its path is about
            // 424.3 long and, at speed 250, endzeitpunkt is about 1.70.
            angriffsrakete.startposition = angriffsrakete.zielposition - (new Vector(100, 100) * 3);
            Vector richtung = angriffsrakete.zielposition - angriffsrakete.startposition;
            float geschwindigkeit = 250;
            float abwehr_geschw = 270;
            angriffsrakete.geschwindigkeit = geschwindigkeit;
            angriffsrakete.länge = (angriffsrakete.zielposition - angriffsrakete.startposition).betrag();
            angriffsrakete.rakete = modell.Angriffsobjekt;
            angriffsrakete.endzeitpunkt = angriffsrakete.länge / angriffsrakete.geschwindigkeit;
            angriffsrakete.kommt_durch = modell.Kommt_durch;

            this.modell = modell;

            // Cleared so that repeated calls do not keep missiles from earlier models.
            abwehrraketen.Clear();

            float max_abwehr_zeit = 0;
            // Starts at 0 and only moves down, so it turns negative when a defender must launch
            // before the attacker appears.
            startzeitpunkt = 0;
            foreach (Berechnete_Abwehrrakete r in modell.Abwehrraketen)
            {


                Abwehrrakete a = new Abwehrrakete();
                a.rakete = r;
                a.geschwindigkeit = abwehr_geschw;

                Vector p0;

                p0 = spielfeld.feld_nach_globale_pixel(modell.Abwehrobjektliste[r.Gebäude_nr].Position) + new Vector(29, 4);
                a.p0 = p0;


                // t1 lies in [0.35, 0.85), so the meeting point p2 always falls in the middle part
                // of the attack path.
                float t1 = (float)(zufall.NextDouble()) * 0.5f + 0.35f;
                Vector p2 = t1 * richtung + angriffsrakete.startposition;

                a.p2 = p2;

                a.p1 = p0 + new Vector(120, -140);

                Vector letzteposition = a.bezierpunkt(0);
                a.länge = 0;
                // Approximates the curve length by a polyline sampled every 0.05 in t; the segment
                // after the loop closes the gap to t = 1 wherever float stepping stops.
                for (float t = 0.05f; t < 1f; t += 0.05f)
                {
                    Vector nächsteposition = a.bezierpunkt(t);

                    a.länge += (letzteposition - nächsteposition).betrag();

                    letzteposition = nächsteposition;
                }
                a.länge += (letzteposition - a.bezierpunkt(1)).betrag();
                float strecke_bis_treffpunkt = (angriffsrakete.startposition - p2).betrag();

                // Launch time is the attacker's arrival at p2 minus the defender's flight time, so
                // both reach p2 together. With t1 = 0.5 the attacker arrives at 212.1 / 250 =
                // 0.85, and a curve 270 long takes 1.0, so launch is at -0.15.
                a.startzeitpunkt = strecke_bis_treffpunkt / geschwindigkeit - a.länge / abwehr_geschw;



                if (!r.Trifft)
                {
                    // (Next(2) - 0.5) * 2 is -1 or +1, so a miss moves the launch earlier or later
                    // by a value in [0.2, 0.7).
                    a.startzeitpunkt += (zufall.Next(2) - 0.5f) * 2f * ((float)(zufall.NextDouble()) * 0.5f + 0.2f);
                }
                a.endzeitpunkt = a.startzeitpunkt + a.länge / a.geschwindigkeit;


                // The defending player sees every missile from launch; others see it from launch
                // only when a Gebäude stands on the building's field, otherwise from mid-flight.
                if (spiel.Spiellogik.Aktueller_spieler == angriffsrakete.rakete.Verteidiger)
                {
                    a.anzeigezeitpunkt = a.startzeitpunkt;
                }
                else
                {
                    bool gebäude_sichtbar = false;
                    Kartenobjekt objekt = spiel.Aktuelle_karte.hole_feld(modell.Abwehrobjektliste[r.Gebäude_nr].Position).Objekt;
                    if (objekt != null)
                    {
                        if (objekt is Gebäude)
                        {
                            gebäude_sichtbar = true;
                        }
                    }

                    if (gebäude_sichtbar)
                    {
                        a.anzeigezeitpunkt = a.startzeitpunkt;
                    }
                    else
                    {
                        a.anzeigezeitpunkt = (a.startzeitpunkt + a.endzeitpunkt) / 2;
                    }

                }
                // Tracks the latest planned meeting time, ignoring the random offset of misses.
                if (max_abwehr_zeit < strecke_bis_treffpunkt / geschwindigkeit)
                {
                    max_abwehr_zeit = strecke_bis_treffpunkt / geschwindigkeit;
                }
                if (startzeitpunkt > a.startzeitpunkt)
                {
                    startzeitpunkt = a.startzeitpunkt;
                }

                abwehrraketen.Add(a);
            }


            // A hit ends the animation 1 after the attacker arrives; an interception ends it 0.3
            // after the last meeting.
            if (modell.Kommt_durch)
            {
                endzeitpunkt = angriffsrakete.endzeitpunkt + 1;
            }
            else
            {
                endzeitpunkt = max_abwehr_zeit + 0.3f;
            }
        }
    }
}
