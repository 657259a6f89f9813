/*
 * Models a map building that the player selects and controls through a command menu. befehlsmenü
 * clears the player's menu. While stability is above zero it fills the menu from the overridable
 * befehle hook and then adds repair and demolish entries. A destroyed building gets only demolish.
 * Both handlers charge the player's Quarz; demolishing also takes the building off the map and
 * clears the current selection. Cost and build time come from the Eigenschaften table, after the
 * base class has read its own values.
 */
using System;
using System.Collections.Generic;

namespace RTRSP2
{
    public class Gebäude : Kartenobjekt
    {
        /// <summary>
        /// Each class shown overrides this to return its own type, because the kopieren overrides
        /// cast the object from erzeugen to that subclass.
        /// </summary>
        protected override Objekt erstellen()
        {
            return new Gebäude();
        }

        /// <summary>
        /// Menu labels are built from these and a cost, e.g. "Reparieren - 100" or "Abreißen - 25".
        /// </summary>
        protected const String reparieren_befehl = "Reparieren";
        protected const String entfernen_befehl = "Abreißen";
        protected const String aufrüsten_befehl = "Aufrüsten";

        /// <summary>
        /// One repair costs 100 Quarz and restores 100 stability; demolishing costs 25 Quarz.
        /// </summary>
        public int Reparierkosten = 100, Repariergeschwindigkeit = 100;
        public int Entfernkosten = 25;

        /// <summary>
        /// With Bebaubar false, kann_gebaut_werden with beachte_bebaubar rejects any field already
        /// holding this building.
        /// </summary>
        public Gebäude()
        {
            Timer = 1;
            Bebaubar = false;
            Auswählbar = true;

            Landschaftstypen = new int[] { 0, 1, 2 };
            baubar = true;
        }

        private bool baubar;

        public bool Baubar
        {
            get
            {
                return baubar;
            }

            set
            {
                baubar = value;
            }
        }

        private int bauzeit;

        public int Bauzeit
        {
            get
            {
                return bauzeit;
            }

            set
            {
                bauzeit = value;
            }
        }

        private int kosten;

        public int Kosten
        {
            get
            {
                return kosten;
            }

            set
            {
                kosten = value;
            }
        }

        public virtual void ende_der_runde()
        {
        }

        public virtual void befehlsmenü()
        {
            Spieler.menü_leeren();
            // Stability at zero or below counts as destroyed, so befehle and the repair entry are
            // left out.
            if (Stabilität > 0)
            {
                befehle();
                angehängte_befehle();
            }
            else
                befehle_zerstört();
        }

        /// <summary>
        /// This overload labels the entry with the building's own Name, whereas angehängte_befehle
        /// and befehle_zerstört pass "Gebäude".
        /// </summary>
        protected void menübefehl_hinzufügen(int bildnr, string infotext, EventHandler ausführen)
        {
            menübefehl_hinzufügen(Name, bildnr, infotext, ausführen);
        }

        protected void menübefehl_hinzufügen(string gebäudename, int bildnr, string infotext, EventHandler ausführen)
        {
            Spieler.menü_befehl_hinzufügen(gebäudename, bildnr, infotext, ausführen);
        }

        protected virtual void angehängte_befehle()
        {
            menübefehl_hinzufügen("Gebäude", 1, reparieren_befehl + " - " + Reparierkosten, new EventHandler(gebäude_reparieren));
            menübefehl_hinzufügen("Gebäude", 0, entfernen_befehl + " - " + Entfernkosten, new EventHandler(gebäude_entfernen));
        }

        protected virtual void befehle_zerstört()
        {
            menübefehl_hinzufügen("Gebäude", 0, entfernen_befehl + " - " + Entfernkosten, new EventHandler(gebäude_entfernen));
        }

        protected virtual void befehle()
        {

        }

        private int stufe = 1;

        public int Stufe
        {
            get
            {
                return stufe;
            }

            set
            {
                stufe = value;
            }
        }

        /// <summary>
        /// Nothing happens if Quarz is below the cost or stability is already at maximum. Example:
        /// stability 950 of 1000 with 300 Quarz costs 100 and gives 1050, which is clamped to 1000.
        /// </summary>
        protected virtual void gebäude_reparieren(object sender, EventArgs e)
        {
            if (Spieler.Quarz >= Reparierkosten && Stabilität < Maximal_Stabilität)
            {
                Spieler.Quarz -= Reparierkosten;
                Stabilität += Repariergeschwindigkeit;
                if (Stabilität > Maximal_Stabilität)
                    Stabilität = Maximal_Stabilität;
            }
        }

        /// <summary>
        /// Demolishing needs no stability check, so it also works on destroyed buildings.
        /// Afterwards it clears the selection so no deleted building stays selected.
        /// </summary>
        protected void gebäude_entfernen(object sender, EventArgs e)
        {
            if (Spieler.Quarz >= Entfernkosten)
            {
                Spieler.Quarz -= Entfernkosten;
                Spieler.Karte.objekt_entfernen(this);
                Spieler.Spiellogik.Ausgewähltes_gebäude = null;
            }
        }

        public void baue()
        {

        }
        public event EventHandler leer;
        /// <summary>
        /// Rebuilds the menu first so the command list matches the current state. The Count check
        /// avoids indexing an empty list.
        /// </summary>
        public virtual void doppelklicken()
        {
            befehlsmenü();
            if (Spieler.Spiellogik.Gebäudebefehle.Count > 0)
                Spieler.Spiellogik.Gebäudebefehle[0].Ausführen(this, new EventArgs());
        }

        public virtual void rakete_abwehren(List<Abwehrmodell> abwehrmodell)
        {
        }

        /// <summary>
        /// The base implementation ignores both arguments and returns 0.
        /// </summary>
        public virtual float genauigkeit_verbessern(Gebäude geb, float aktuelle_genauigkeit)
        {
            return 0;
        }

        public virtual float reichweite_verbessern(Gebäude geb, float aktuelle_reichweite)
        {
            return 0;
        }

        /// <summary>
        /// Symbol_Rückgabe has two forms: a Symbol carrying a building name, which is the default
        /// here, and a Menüsymbol carrying an image index.
        /// </summary>
        public virtual Symbol_Rückgabe symbol()
        {
            return new Symbol(Name);
        }

        public class Symbol_Rückgabe
        {
        }

        public class Symbol : Symbol_Rückgabe
        {
            private string gebäude;

            public Symbol(string gebäude)
            {
                this.gebäude = gebäude;
            }

            public string Gebäude
            {
                get
                {
                    return gebäude;
                }

                set
                {
                    gebäude = value;
                }
            }
        }

        public class Menüsymbol : Symbol_Rückgabe
        {
            private int bild;

            public Menüsymbol(int bild)
            {
                this.bild = bild;
            }

            public int Bild
            {
                get
                {
                    return bild;
                }

                set
                {
                    bild = value;
                }
            }
        }

        /// <summary>
        /// Adds Stufe on top of the base copy; Kosten, Bauzeit and Baubar are not copied here.
        /// </summary>
        public override Kartenobjekt kopieren()
        {
            Gebäude rückgabe = (Gebäude)base.kopieren();
            rückgabe.Stufe = Stufe;
            return rückgabe;
        }

        /// <summary>
        /// Requires the "Kosten" and "Bauzeit" entries; int.Parse throws a FormatException on
        /// non-numeric text.
        /// </summary>
        public override void lese_eigenschaften()
        {
            base.lese_eigenschaften();
            Kosten = int.Parse(Eigenschaften["Kosten"]);
            Bauzeit = int.Parse(Eigenschaften["Bauzeit"]);
        }

        /// <summary>
        /// The base building reports no rocket defence and no defendable rockets to the AI.
        /// </summary>
        public virtual float ki_raketen_abwehrwahrscheinlichkeit_des_feldes(System.Drawing.Point feld)
        {
            return 0;
        }

        public virtual float ki_anzahl_abwehrbarer_raketen()
        {
            return 0;
        }
    }
}
