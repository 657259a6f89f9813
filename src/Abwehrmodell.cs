/*
 * Holds one defense case against an Angriffsobjekt: whether it gets through, the computed and the
 * selected defense rockets, and three groups of Kartenobjekt (a plain list, plus sight and damage
 * dictionaries keyed by map Point). schreibe_in_stream and lese_aus_stream mirror each other step
 * by step, so the read order must stay exactly the write order. Reading restores Angriffsobjekt
 * first, because every object read after it takes its Spieler from Angriffsobjekt.Verteidiger.
 * erwarteter_schaden turns the selected rockets into one expected damage figure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RTRSP2
{
    public class Abwehrmodell
    {
        private float score;
        private bool kommt_durch;
        private Angriffsobjekt angriffsobjekt;

        public float Score
        {
            get { return score; }
            set { score = value; }
        }

        public bool Kommt_durch
        {
            get { return kommt_durch; }
            set { kommt_durch = value; }
        }

        /// <summary>
        /// Computed rockets. Berechnete_Abwehrraketen and Abwehrraketen both read and replace this
        /// same list, so assigning through either one changes both.
        /// </summary>
        private List<Berechnete_Abwehrrakete> berechnete_Abwehrraketen = new List<Berechnete_Abwehrrakete>();

        public List<Berechnete_Abwehrrakete> Berechnete_Abwehrraketen
        {
            get { return berechnete_Abwehrraketen; }
            set { berechnete_Abwehrraketen = value; }
        }

        public List<Berechnete_Abwehrrakete> Abwehrraketen
        {
            get { return berechnete_Abwehrraketen; }
            set { berechnete_Abwehrraketen = value; }
        }

        private List<Kartenobjekt> abwehrobjektliste = new List<Kartenobjekt>();

        public List<Kartenobjekt> Abwehrobjektliste
        {
            get { return abwehrobjektliste; }
            set { abwehrobjektliste = value; }
        }

        /// <summary>
        /// Selected rockets, added one at a time by abwehren and read by erwarteter_schaden.
        /// </summary>
        private List<Ausgewählte_Abwehrrakete> ausgewählte_Abwehrraketen = new List<Ausgewählte_Abwehrrakete>();

        public void abwehren(Gebäude geb, int typ, float wahrscheinlichkeit, int stärke)
        {
            ausgewählte_Abwehrraketen.Add(new Ausgewählte_Abwehrrakete(geb, typ, wahrscheinlichkeit, stärke));
        }
        /// <summary>
        /// Stream layout: the flag, then the attack object's own data, then a rocket count followed
        /// by each rocket, then three counted object groups in the order list, sight, damage.
        /// Angriffsobjekt must be set before writing.
        /// </summary>
        public void schreibe_in_stream(StreamUtil daten)
        {
            daten.schreibe_bool(Kommt_durch);
            Angriffsobjekt.schreibe_in_stream(daten);
            daten.schreibe_int32(Abwehrraketen.Count);
            foreach (Berechnete_Abwehrrakete br in Abwehrraketen)
            {
                br.schreibe_in_stream(daten);
            }
            schreibe_objektliste_in_stream(daten, Abwehrobjektliste);
            schreibe_objektliste_in_stream(daten, Sichtobjekte.Values);
            schreibe_objektliste_in_stream(daten, Schadensobjekte.Values);


        }

        /// <summary>
        /// Writes the count before the elements so the reader knows how many to create. The
        /// dictionaries pass only their Values here, so their keys are not stored; the reader
        /// rebuilds them from each object's Position.
        /// </summary>
        private void schreibe_objektliste_in_stream(StreamUtil daten, ICollection<Kartenobjekt> objektliste)
        {
            daten.schreibe_int32(objektliste.Count);
            foreach (Kartenobjekt ko in objektliste)
            {
                ko.schreibe_in_stream(daten);
            }
        }

        /// <summary>
        /// Appends to the existing lists and dictionaries instead of replacing them, so it expects
        /// a fresh instance. Each object is created by looking up its type name in fabrik, and an
        /// unknown name makes the indexer throw KeyNotFoundException.
        /// </summary>
        public void lese_aus_stream(StreamUtil daten, Dictionary<string, Objekt> fabrik, Spiellogik spiellogik)
        {
            Kommt_durch = daten.lese_bool();

            string name = daten.lese_string_unicode_gleiche_position();
            Angriffsobjekt = (Angriffsobjekt)fabrik[name].erzeugen();
            // This must come before the object groups below, which read
            // Angriffsobjekt.Verteidiger.
            Angriffsobjekt.lese_aus_stream(spiellogik, daten);
            int anzahl = daten.lese_int32();
            for (int i = 0; i < anzahl; i++)
            {
                Berechnete_Abwehrrakete br = new Berechnete_Abwehrrakete();
                br.lese_aus_stream(daten);
                berechnete_Abwehrraketen.Add(br);
            }
            lese_objektliste_aus_stream(daten, fabrik, Abwehrobjektliste);
            lese_objektverzeichnis_aus_stream(daten, fabrik, Sichtobjekte);
            lese_objektverzeichnis_aus_stream(daten, fabrik, Schadensobjekte);
        }

        private void lese_objektliste_aus_stream(StreamUtil daten, Dictionary<string, Objekt> fabrik, List<Kartenobjekt> liste)
        {
            int anz = daten.lese_int32();
            for (int i = 0; i < anz; i++)
            {
                string name = daten.lese_string_unicode_gleiche_position();
                Kartenobjekt neu = (Kartenobjekt)fabrik[name].erzeugen();
                // The owner is assigned before the object reads its own data.
                neu.Spieler = Angriffsobjekt.Verteidiger;
                neu.lese_aus_stream(daten);
                liste.Add(neu);
            }
        }

        private void lese_objektverzeichnis_aus_stream(StreamUtil daten, Dictionary<string, Objekt> fabrik, Dictionary<System.Drawing.Point, Kartenobjekt> liste)
        {
            int anz = daten.lese_int32();
            for (int i = 0; i < anz; i++)
            {
                string name = daten.lese_string_unicode_gleiche_position();
                Kartenobjekt neu = (Kartenobjekt)fabrik[name].erzeugen();
                neu.Spieler = Angriffsobjekt.Verteidiger;
                neu.lese_aus_stream(daten);
                // Keyed by the Position the object has just read. Two objects with the same
                // Position make Add throw ArgumentException, which ends the read.
                liste.Add(neu.Position, neu);
            }
        }


        public List<Ausgewählte_Abwehrrakete> Ausgewählte_Abwehrraketen
        {
            get { return ausgewählte_Abwehrraketen; }
            set { ausgewählte_Abwehrraketen = value; }
        }

        public Angriffsobjekt Angriffsobjekt
        {
            get { return angriffsobjekt; }
            set { angriffsobjekt = value; }
        }
        private Dictionary<Point, Kartenobjekt> sichtobjekte = new Dictionary<Point, Kartenobjekt>();

        public Dictionary<Point, Kartenobjekt> Sichtobjekte
        {
            get { return sichtobjekte; }
            set { sichtobjekte = value; }
        }
        private Dictionary<Point, Kartenobjekt> schadensobjekte = new Dictionary<Point, Kartenobjekt>();

        public Dictionary<Point, Kartenobjekt> Schadensobjekte
        {
            get { return schadensobjekte; }
            set { schadensobjekte = value; }
        }
        

        /// <summary>
        /// Sums, over each selected rocket, its Wahrscheinlichkeit times its Stärke capped at the
        /// attack object's Stabilität. Example: Stabilität 50 with rockets (0.5, 80) and (0.2, 30)
        /// gives 0.5*50 + 0.2*30 = 31. With no selected rockets the result is 0.
        /// </summary>
        public float erwarteter_schaden()
        {
            float sum = 0;
            int schad;
            foreach (Ausgewählte_Abwehrrakete ar in Ausgewählte_Abwehrraketen)
            {
                schad = Math.Min(Angriffsobjekt.Stabilität, ar.Stärke);
                sum += ar.Wahrscheinlichkeit * schad;
            }
            return sum;
        }
    }
}
