using System;
using System.Collections.Generic;
using System.IO;
using RTRSP2.KI;
using RTRSP2.NETZWERK;

namespace RTRSP2
{
    /// <summary>
    /// Hält alles zusammen, was zu einem Spiel gehört: Spiellogik, Grafiken, Nachrichten und Netzwerk.
    /// </summary>
    public class Spiel
    {
        private Kontainer dateisystem;
        private Spiellogik spiellogik = new Spiellogik();
        private Grafikliste grafikliste = new Grafikliste();
        private Nachrichten nachrichten = new Nachrichten();
        private Netzwerk netzwerk = new Netzwerk();
        private Spiel_netzwerkbehandlung netzwerkbehandlung;
        private bool landschaften_geladen;

        public Spiel()
        {
            netzwerkbehandlung = new Spiel_netzwerkbehandlung(this, netzwerk);
        }

        public Spiellogik Spiellogik
        {
            get { return spiellogik; }
        }

        public Grafikliste Grafikliste
        {
            get { return grafikliste; }
        }

        public Nachrichten Nachrichten
        {
            get { return nachrichten; }
        }

        public Netzwerk Netzwerk
        {
            get { return netzwerk; }
        }

        public Spiel_netzwerkbehandlung Netzwerkbehandlung
        {
            get { return netzwerkbehandlung; }
        }

        /// <summary>
        /// Die Karte, die gerade angezeigt wird.
        /// </summary>
        public Karte Aktuelle_karte { get; set; }

        /// <summary>
        /// Das Dateisystem wird auch an die Spiellogik und die Grafikliste weitergegeben.
        /// </summary>
        public Kontainer Dateisystem
        {
            get { return dateisystem; }
            set
            {
                dateisystem = value;
                Spiellogik.Dateisystem = value;
                Grafikliste.Dateisystem = value;
            }
        }

        public bool Landschaften_geladen
        {
            get { return landschaften_geladen; }
        }

        /// <summary>
        /// Spielt dieser Rechner die Computerspieler und den Host (Server oder Spiel ohne Netzwerk)?
        /// </summary>
        public bool Ist_server
        {
            get { return Netzwerk.Ist_server || !Netzwerk.Ist_verbunden; }
        }

        /// <summary>
        /// Lädt alle Grafiken aus dem Dateisystem in die Grafikliste (nach Spiellogik.initialisieren).
        /// </summary>
        public void initialisieren()
        {
            // Loading runs only once. Later calls return at once.
            if (landschaften_geladen)
                return;
            // Only buildings and material objects have graphics. Other object types are skipped.
            foreach (Objekt o in Spiellogik.Objekttypen.Values)
            {
                if (o is Gebäude)
                    Grafikliste.gebäudegrafik_laden((Gebäude)o);
                else if (o is Materialobjekte)
                    Grafikliste.objektgrafik_laden((Kartenobjekt)o);
            }
            // die Befehlsbilder, die alle Gebäude haben (0 Abreißen, 1 Reparieren)
            Grafikliste.gebäudegrafik_laden(new Gebäude());

            // je Landschaftsbild drei Variationen hintereinander
            List<string> liste = Dateisystem.lese_textdatei("/Landschaften/liste");
            // Each landscape picture has three variations in a row: entries 0-2 become picture 0
            // and 3-5 picture 1.
            for (int k = 0; k < liste.Count; k++)
            {
                Grafikliste.bild_einfügen("Landschaften", k / 3, Grafikliste.lade_bild(liste, k));
            }

            Ordner überlagerungen = Dateisystem.gehe_zu_pfad("/Überlagerungen");
            // The overlay folder is optional. Without it no overlay graphics are loaded.
            if (überlagerungen != null)
            {
                foreach (Ordner o in überlagerungen.Unterordner.Values)
                {
                    liste = Dateisystem.lese_textdatei("/Überlagerungen/" + o.Name + "/liste");
                    for (int k = 0; k < liste.Count; k++)
                    {
                        Grafikliste.überlagerungsgrafik_hinzufügen(Grafikliste.lade_bild(liste, k), o.Name);
                    }
                }
            }
            landschaften_geladen = true;
        }

        /// <summary>
        /// Führt die Timer der Objekte der aktuellen Karte und ihrer Überlagerungen aus.
        /// </summary>
        public void timer_ausführen()
        {
            if (Aktuelle_karte == null)
                return;
            foreach (Kartenobjekt k in Aktuelle_karte.Objektliste.Values)
            {
                k.timer_ausführen();
                // Passing this makes Überlagerungen return the list instead of null.
                foreach (Überlagerung ü in k.Darstellung.Überlagerungen(this))
                {
                    ü.timer_ausführen();
                }
            }
        }

        /// <summary>
        /// Schickt die Raketen des Spielers an die anderen Rechner und meldet, dass er die Runde beendet hat.
        /// Abgeschickte Raketen gehören danach dem Verteidiger.
        /// </summary>
        public void runde_beendet(Spieler spieler)
        {
            // The message order must stay: the command sets how the next packet is read, then
            // "bin" gives its length, then the bytes follow.
            if (Netzwerk.Ist_verbunden)
            {
                MemoryStream m = new MemoryStream();
                StreamUtil su = new StreamUtil(m);
                // The packet starts with the missile count. angriffsraketen_empfangen reads this
                // count first.
                su.schreibe_int32(spieler.Angriffsobjektliste.Count);
                foreach (Angriffsobjekt rakete in spieler.Angriffsobjektliste)
                {
                    rakete.schreibe_in_stream(su);
                }
                Netzwerk.sende_nachricht("angriffsraketen_senden");
                Netzwerk.sende_nachricht("bin " + m.Length);
                Netzwerk.sende_bytes(m.ToArray());
            }
            // Runs even without a network: missiles that have a defender are dropped, and those
            // without one stay with the player.
            spieler.Angriffsobjektliste.RemoveAll(rakete => rakete.Verteidiger != null);
            spieler_fertig(spieler);
        }

        private void spieler_fertig(Spieler spieler)
        {
            spieler.Spielerinformationen.Hat_runde_beendet = true;
            if (Netzwerk.Ist_verbunden)
            {
                // der Server meldet seine Spieler selbst, die Clients melden sich beim Server
                Netzwerk.sende_nachricht((Netzwerk.Ist_server ? "hat_runde_beendet " : "ende_der_runde ") + spieler.Spielerinformationen.Spielerid);
            }
        }

        /// <summary>
        /// Kein Mensch an diesem Rechner ist mehr dran: die Computerspieler ziehen, und wenn alle fertig sind, beginnt die neue Runde.
        /// </summary>
        public void lokale_runde_beendet()
        {
            foreach (Spieler s in Spiellogik.Spielerliste)
            {
                // Only KI players this machine plays. Each one gets cleared defence models, moves,
                // ends its round and is marked finished.
                if (s != null && s.Spielerinformationen.Typ.Typ == Spielertyp.Konstanten.künstliche_intelligenz && s.ist_lokaler_spieler(Ist_server))
                {
                    s.abwehrmodelle_leeren();
                    Ki ki = new Ki();
                    ki.Spieler = s;
                    ki.mache_runde();
                    s.ende_der_runde();
                    spieler_fertig(s);
                }
            }
            // If humans here or elsewhere are still playing, the new round starts later when their
            // finish message arrives.
            if (Spiellogik.sind_alle_spieler_fertig())
            {
                neue_runde();
            }
        }

        /// <summary>
        /// Wertet die Runde aus, wenn alle Spieler sie beendet haben, und gibt dem ersten Spieler an diesem Rechner die neue Runde.
        /// </summary>
        public void neue_runde()
        {
            // Read once so every step below uses the same role, even if the connection state
            // changes meanwhile.
            bool ist_server = Ist_server;

            // Order matters: defence is computed and sent before any map is updated, and own maps
            // are updated before the opponents' maps.
            Spiellogik.abwehrmodell_berechnen(ist_server);
            Spiellogik.lokale_spieler_abwehrmodell_übertragen(ist_server);
            if (Netzwerk.Ist_verbunden)
            {
                Netzwerkbehandlung.abwehrmodell_versenden(ist_server);
            }
            foreach (Spieler s in Spiellogik.Spielerliste)
            {
                if (s != null && s.ist_lokaler_spieler(ist_server))
                {
                    s.eigene_karte_aktualisieren();
                }
            }
            Spiellogik.gegnerische_Karten_aktualisieren(ist_server);
            Spiellogik.neue_runde();

            // The first local human becomes the current player. If there is none,
            // Aktueller_spieler stays as it was.
            foreach (Spieler s in Spiellogik.Spielerliste)
            {
                if (s != null && s.ist_lokaler_spieler(ist_server)
                    && s.Spielerinformationen.Typ.Typ != Spielertyp.Konstanten.künstliche_intelligenz)
                {
                    Spiellogik.Aktueller_spieler = s;
                    break;
                }
            }
            // Flags are cleared only after the round has been evaluated, so
            // sind_alle_spieler_fertig cannot start it twice.
            foreach (Spieler s in Spiellogik.Spielerliste)
            {
                if (s != null)
                {
                    s.Spielerinformationen.Hat_runde_beendet = false;
                }
            }
        }

        /// <summary>
        /// Liest die Angriffsobjekte, die ein anderer Rechner geschickt hat, und gibt sie den Verteidigern an diesem Rechner.
        /// </summary>
        public void angriffsraketen_empfangen(MemoryStream daten, Dictionary<string, Objekt> fabrik)
        {
            StreamUtil su = new StreamUtil(daten);
            // Always reads from the start, whatever position the stream had.
            su.Position = 0;
            int anzahl = su.lese_int32();
            for (int i = 0; i < anzahl; i++)
            {
                string name = su.lese_string_unicode_gleiche_position();
                // The name picks the prototype in fabrik. An unknown name throws
                // KeyNotFoundException.
                Angriffsobjekt rakete = (Angriffsobjekt)fabrik[name].erzeugen();
                rakete.lese_aus_stream(Spiellogik, su);
                Spiellogik.emfangene_rakete_hinzufügen(Netzwerk.Ist_server, rakete);
            }
        }
    }
}
