using System;
using System.Collections.Generic;

namespace RTRSP2
{
    /// <summary>
    /// kapselt die Spiellogik und die Informationen über den derzeitigen Spielstand, so dass von vorneherein keine Trennung zwischen Server und Client nötig ist
    /// </summary>
    public class Spiellogik
    {
        private Kontainer dateisystem;
        /// <summary>
        /// das Dateisystem wird in der Spiellogik gespeichert, da jeder Spieler auf die gleichen Dateien zugreifen kann
        /// </summary>
        public Kontainer Dateisystem
        {
            get { return dateisystem; }
            set { dateisystem = value; }
        }


        private int rundenanzahl;

        /// <summary>
        /// die Rundenanzahl - 1 beschreibt die derzeitige Jahreszahl
        /// </summary>
        public int Rundenanzahl
        {
            get { return rundenanzahl; }
            set { rundenanzahl = value; }
        }
        private Spielinformationen spielinformationen = new Spielinformationen();
        /// <summary>
        /// werden die Informationen, die am Anfang festgelegt wurden, die nicht veränderlich sind
        /// </summary>
        public Spielinformationen Spielinformationen
        {
            get { return spielinformationen; }
            set { spielinformationen = value; }
        }
        private List<Spieler> spielerliste = new List<Spieler>();

        /// <summary>
        /// eine Liste, in der alle Spieler abgelegt werden
        /// </summary>
        public List<Spieler> Spielerliste
        {
            get { return spielerliste; }
            set { spielerliste = value; }
        }
        private Dictionary<String, Objekt> objekttypen = new Dictionary<string, Objekt>();

        /// <summary>
        /// in der Ditionary werden die Objekttypen gespeichert, die im Spiel vorkommen können
        /// </summary>
        public Dictionary<String, Objekt> Objekttypen
        {
            get { return objekttypen; }
            set { objekttypen = value; }
        }
        private Spieler aktueller_spieler;

        /// <summary>
        /// das ist der aktuelle Spieler
        /// </summary>
        public Spieler Aktueller_spieler
        {
            get { return aktueller_spieler; }
            set {
                aktueller_spieler = value;
                // The event fires on every assignment, even when the same player is set again.
                if (aktueller_spieler_geändert != null)
                {
                    aktueller_spieler_geändert(this, new EventArgs());
                }
            }
        }
        private Gebäude ausgewähltes_gebäude;
        /// <summary>
        /// in diesem Gebäude werden die derzeitgen möglichen Aktionen abgelegt
        /// </summary>
        public Gebäude Ausgewähltes_gebäude
        {
            get { return ausgewähltes_gebäude; }
            set { ausgewähltes_gebäude = value; }
        }

        /// <summary>
        ///  beendet die derzeitige Runde, wenn alle Spieler mit ihren Aktuionen fertig sind (im Singleplayer Spiel wird das sofort der Fall sein, im Hotseat-Spiel , wenn alle Spieler einmal dran waren und im Netzwerkspiel, wenn alle beendet haben und die Informationen an den Server geschienkt wurden)
        /// </summary>
        /// <returns>true, wenn die Runde beendet ist und die neue Runde anfängt</returns>
        public bool ende_der_runde()
        {
            // The player id is used directly as an index into Spielerliste, so ids have to match
            // list positions.
            int aktuelle_spielerid = Aktueller_spieler.Spielerinformationen.Spielerid;
            // 0 means "no next player found". Because the search starts above the current id,
            // index 0 is never chosen here. With four players and the current id 1, only slots 2
            // and 3 are checked.
            int nächste_spielerid = 0;
            for (int i = aktuelle_spielerid + 1; i < Spielerliste.Count; i++)
            {
                if (Spielerliste[i] != null && Spielerliste[i].Spielerinformationen.Typ.Typ == Spielertyp.Konstanten.lokaler_spieler)
                {
                    nächste_spielerid = i;
                    break;
                }
            }
            // No later local player is left in the list, so the round ends and the current player
            // stays unchanged.
            if (nächste_spielerid == 0) { return true; } // Rundende
            else
            {
                // Assigning through the property raises Aktueller_Spieler_geändert before the new
                // player's round begins.
                Aktueller_spieler = Spielerliste[nächste_spielerid];
                Aktueller_spieler.beginne_runde();
            }
            return false;
        }
        private List<Gebäudebefehl_kurz> gebäudebefehle = new List<Gebäudebefehl_kurz>();
        
        /// <summary>
        /// die Liste der Aktionen, die derzeit zur Verfügung stehen
        /// </summary>
        public List<Gebäudebefehl_kurz> Gebäudebefehle
        {
            get { return gebäudebefehle; }
            set { gebäudebefehle = value; }
        }

        /// <summary>
        /// erstellt alle möglichen Objekttypen
        /// </summary>
        public void alle_objekttypen_erstellen()
        {
            objekttyp_erstellen(new Haupthaus());
            objekttyp_erstellen(new Mine());
            objekttyp_erstellen(new Raketenabwehr());
            objekttyp_erstellen(new Raketenrampe());
            objekttyp_erstellen(new Radar());
            objekttyp_erstellen(new Baum());
            objekttyp_erstellen(new Rakete());
            objekttyp_erstellen(new Kleine_Baustelle());
            objekttyp_erstellen(new Große_Baustelle());
            objekttyp_erstellen(new Recycler());
            objekttyp_erstellen(new Kraftwerk());
            objekttyp_erstellen(new Leer());
            objekttyp_erstellen(new Stein());

        }
        /// <summary>
        /// löscht alle möglewihen Aktionen
        /// </summary>
        public void menü_leeren()
        {
            Gebäudebefehle.Clear();

        }

        /// <summary>
        /// fügt einen neuen Befehl zu der Liste der Befehle hinzu
        /// </summary>
        /// <param name="gebäudename">der name der Aktion</param>
        /// <param name="bildnr">das Aktionsbild in der Zeile "Gebäude" in "denkmalschutz/icons/aktionen.png"</param>
        /// <param name="infotext"></param>
        /// <param name="ausführen">das Event wird geworfen, wenn die Aktion ausgeführt werden soll</param>
        public void menü_befehl_hinzufügen(String gebäudename, int bildnr, String infotext, EventHandler ausführen)
        {
            Gebäudebefehle.Add(new Gebäudebefehl_kurz(gebäudename, bildnr, infotext, ausführen));
        }


        private bool initalisiert;
        /// <summary>
        /// initialisiert die Spiellogik
        /// </summary>
        public void initialisieren()
        {
            // Repeated calls do nothing. Without this guard, registering the types a second time
            // would throw, because Dictionary.Add rejects a name that is already present.
            if (!initalisiert)
            {
                initalisiert = true;
                // The types must be registered first, because the next step only reads properties
                // for types already in Objekttypen. Dateisystem has to be set before this call.
                alle_objekttypen_erstellen();
                eigenschaften_der_objekttypen_lesen();
                // The counter starts at 0 here and is only raised by neue_runde.
                Rundenanzahl = 0;
            }
        }
        /// <summary>
        /// lädt alle Objekteigenschaften aus dem Dateisystem
        /// </summary>
        private void eigenschaften_der_objekttypen_lesen()
        {
            Datei d;
            foreach (Objekt objekttyp in Objekttypen.Values)
            {
                d = null;
                // Types that are neither Gebäude nor Materialobjekte get no file and keep their
                // current Eigenschaften.
                if (objekttyp is Gebäude)
                {
                    d = Dateisystem.hole_datei("/Gebäude/" + objekttyp.Name + "/Eigenschaften");
                }
                else if (objekttyp is Materialobjekte)
                {
                    d = Dateisystem.hole_datei("/Objekte/" + objekttyp.Name + "/Eigenschaften");
                }
                // A missing file leaves the type's properties unchanged. A file that is not an
                // Eigenschaftendatei makes the cast throw.
                if (d != null)
                {
                    objekttyp.Eigenschaften = ((Eigenschaftendatei)d).Eigenschaften;
                }
            }
        }

        /// <summary>
        /// erstellt einen Objekttyp (fügt ihn zu der Liste der Objekttypen hinzu)
        /// </summary>
        /// <param name="objekttyp"></param>
        public void objekttyp_erstellen(Objekt objekttyp)
        {
            // The name is the key, so two types with the same Name cannot both be registered.
            Objekttypen.Add(objekttyp.Name, objekttyp);
        }

        /// <summary>
        /// überprüft den Besitzer einer Karte. wenn eine da ist, die fehlt, wird sie geladen
        /// </summary>
        /// <param name="spieler"></param>
        public void gegnerische_karten_nachladen(Spieler spieler)
        {
            // Karten is indexed like Spielerliste. Loading starts at the first missing slot, so
            // maps already loaded stay as they are. With three maps and five players, only slots 3
            // and 4 are added.
            int spielerid = spieler.Karten.Count;
            while (spieler.Karten.Count < Spielerliste.Count)
            {

                if (Spielerliste[spielerid] == null)
                {
                    // A null entry still takes a slot, so the indices of the later maps stay
                    // aligned with their players.
                    spieler.Karten.Add(null);
                }
                else if (Spielerliste[spielerid] != spieler)
                {
                    // Other players' maps are opened as new Karte objects from their path. The
                    // player's own slot reuses its existing Karte.
                    spieler.Karten.Add(new Karte(Dateisystem, Spielerliste[spielerid].Karte.Pfad, spieler, true));
                }
                else { spieler.Karten.Add(spieler.Karte); }
                spielerid++;
            }
        }

        /// <summary>
        /// prüft, ob alle Spieler fertig sind mit ihrer Runde
        /// </summary>
        /// <returns>true, wenn alle fertig sind</returns>
        public bool sind_alle_spieler_fertig()
        {
            foreach (Spieler s in Spielerliste)
            {
                // Null slots are skipped, so an empty or all-null list counts as finished.
                if (s != null && !s.Spielerinformationen.Hat_runde_beendet)
                {
                    return false;
                }
            }
            return true;
        }

        EventHandler aktueller_spieler_geändert;

        /// <summary>
        /// wird geworfen, wenn der aktuelle Spieler geändert wird
        /// </summary>
        public event EventHandler Aktueller_Spieler_geändert
        {
            add { aktueller_spieler_geändert += value; }
            remove { aktueller_spieler_geändert -= value; }
        }

        /// <summary>
        /// gibt den Spieler zurück,m der diese Karte besitzt
        /// </summary>
        /// <param name="karte">die Karte</param>
        /// <returns></returns>
        public Spieler gegnerische_Karte_zu_Spieler(Karte karte)
        {
            // This relies on the current player's Karten having the same index order as
            // Spielerliste. The map is matched by reference, and null is returned if it is not
            // among them.
            for (int i = 0; i < Aktueller_spieler.Karten.Count; i++)
            {
                if (Aktueller_spieler.Karten[i] == karte)
                {
                    return Spielerliste[i];
                }
            }
            return null;
        }

        /// <summary>
        /// überträgt die Raketen an den verteidiger, die auf seiner Karte aufgeschlagen haben
        /// </summary>
        /// <param name="ist_server">lokaler Spieler</param>
        public void raketen_übertragen_für_lokale_spieler(bool ist_server)
        {
            foreach (Angriffsobjekt a in Aktueller_spieler.Angriffsobjektliste)
            {
                emfangene_rakete_hinzufügen(ist_server, a);
            }
        }
        /// <summary>
        /// überträgt eine Angriffsrkeete an den verteidiger
        /// </summary>
        /// <param name="ist_server">lokaler spieler</param>
        /// <param name="r">die Angriffsrakete</param>
        public void emfangene_rakete_hinzufügen(bool ist_server, Angriffsobjekt r)
        {
            Spieler s = r.Verteidiger;
            if (s != null)
            {
                // The rocket is only handed over when its defender is played locally. Otherwise it
                // is not added here.
                if (s.ist_lokaler_spieler(ist_server))
                {
                    if (s != null)
                    {
                        s.Empfangene_angriffsobjektliste.Add(r);
                    }
                }
            }
        }

        /// <summary>
        /// belechnet für jeden Angreifer alle Abwehrmodelle auf der Karte
        /// </summary>
        /// <param name="ist_server">lokaler spieler</param>
        public void abwehrmodell_berechnen(bool ist_server)
        {
            foreach (Spieler s in Spielerliste)
            {
                if (s != null)
                {
                    if (s.ist_lokaler_spieler(ist_server))
                    {
                        s.abwehrmodell_berechnen();
                    }
                }
            }
        }

        /// <summary>
        /// aktualisiert die "gegnerischen" Felder für den Angreifer immer mit den aktuellsten Werten
        /// </summary>
        /// <param name="ist_server">lokaler Spieler</param>
        public void gegnerische_Karten_aktualisieren(bool ist_server)
        {
            foreach (Spieler s in Spielerliste)
            {
                if (s != null)
                {
                    if (s.ist_lokaler_spieler(ist_server))
                    {
                        s.gegnerische_karten_aktualisieren();
                    }
                }
            }
        }
        /// <summary>
        /// kopiert Abwehrmodelle von den lokalen Spielern in die TempStreams
        /// </summary>
        /// <param name="ist_server">lokaler Spieler</param>
        public void lokale_spieler_abwehrmodell_übertragen(bool ist_server)
        {
            foreach (Spieler s in Spielerliste)
            {
                if (s != null)
                {
                    if (s.ist_lokaler_spieler(ist_server))
                    {
                        foreach (Spieler p in Spielerliste)
                        {
                            if (p != null)
                            {
                                // Models are only copied between two different local players, and
                                // only to the player who is the attacker of the model.
                                if (p.ist_lokaler_spieler(ist_server) && p != s)
                                {
                                    foreach (Abwehrmodell m in s.Abwehr_Modelle)
                                    {
                                        if (m.Angriffsobjekt.Angreifer == p)
                                        {
                                            // Writing and then reading the model through a memory
                                            // stream gives the attacker its own Abwehrmodell
                                            // object instead of sharing the defender's instance.
                                            System.IO.MemoryStream ms = new System.IO.MemoryStream();
                                            StreamUtil su = new StreamUtil(ms);
                                            m.schreibe_in_stream(su);
                                            Abwehrmodell am = new Abwehrmodell();
                                            // The position must go back to the start after
                                            // writing, otherwise reading would begin at the end of
                                            // the stream.
                                            su.Position = 0;
                                            am.lese_aus_stream(su, Objekttypen, this);
                                            p.Abwehr_Modelle.Add(am);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private Random zufall = new Random();

        /// <summary>
        /// für den Zufall
        /// </summary>
        public Random Zufall
        {
            get { return zufall; }
            set { zufall = value; }
        }

        /// <summary>
        /// prüft, ob alle lokalen Spieler fertig sind
        /// </summary>
        /// <returns></returns>
        public bool sind_alle_lokalen_spieler_fertig()
        {
            foreach (Spieler s in Spielerliste)
            {
                // Players of any other type are ignored, so this can return true while non-local
                // players are still busy.
                if (s != null && s.Spielerinformationen.Typ.Typ == Spielertyp.Konstanten.lokaler_spieler)
                {
                    if (!s.Spielerinformationen.Hat_runde_beendet)
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// leitet die neue Runde ein
        /// </summary>
        public void neue_runde()
        {
            Rundenanzahl++;
        }
    }

}
