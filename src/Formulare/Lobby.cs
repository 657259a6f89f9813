/*
 * Runs the lobby before a networked game starts and the hand-over into the game.
 * netzwerkbefehle_registrieren subscribes to the Netzwerk events and maps text commands to
 * handlers. Incoming lines are moved onto the UI thread and dispatched through the
 * Befehlinterpreter. The host keeps the player list and re-sends all of it as one
 * "sende_mitspielerliste" message after each change, and clients rebuild their list from that
 * message. At game start the admin sends the object properties as an announced binary packet, and
 * starte_spiel_lokal builds the Spiel players from the lobby list and applies any received
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using RTRSP2.NETZWERK;



namespace RTRSP2.Formulare
{
    class Lobby
    {
        /// <summary>
        /// Chooses what the next binary packet is read as. Keine makes Netzwerk_binärpaket_erhalten
        /// ignore packets; objekteigenschaften switches to Objekteigenschaften and
        /// objekteigenschaften_binär switches back.
        /// </summary>
        private enum Binärmodus
        {
            Keine,
            Objekteigenschaften
        }
        private Binärmodus binärmodus;

        Netzwerk netzwerk;

        /// <summary>
        /// This must be set before netzwerkbefehle_registrieren, because netzwerk_anmelden
        /// subscribes to the events of the object held here at that moment.
        /// </summary>
        public Netzwerk Netzwerk
        {
            get { return netzwerk; }
            set { netzwerk = value; }
        }


        Eigene_Informationen eigene_informationen = new Eigene_Informationen();
        public Eigene_Informationen Eigene_informationen
        {
            get { return eigene_informationen; }
            set { eigene_informationen = value; }
        }


        Spielerliste spielerliste = new Spielerliste();


        Hauptformular hauptformular;

        public Hauptformular Hauptformular
        {
            get { return hauptformular; }
            // The setter also hands the form to the current spielerliste. If Spielerliste is
            // replaced later, the new list does not get the form until this setter runs again.
            set
            {
                spielerliste.Hauptformular = value;
                hauptformular = value;
            }
        }




        internal Spielerliste Spielerliste
        {
            get { return spielerliste; }
            set { spielerliste = value; }
        }

        Befehlinterpreter interpreter = new Befehlinterpreter();

        public Befehlinterpreter Interpreter
        {
            get { return interpreter; }
            set { interpreter = value; }
        }





        /// <summary>
        /// Call this once per Lobby. It adds the command names to the interpreter, and zurücksetzen
        /// only calls netzwerk_anmelden again for a new Netzwerk. Each handler gets the split
        /// parameters in e.Parameter and the unsplit rest in e.Alleparameter.
        /// </summary>
        public void netzwerkbefehle_registrieren()
        {
            netzwerk_anmelden();

            Interpreter.neuer_befehl("beitreten", neuerspieler_beigetreten);

            Interpreter.neuer_befehl("sende_mitspielerliste", empfange_mitspieler_liste);
            Interpreter.neuer_befehl("umbenennen", spieler_umbenennen);
            Interpreter.neuer_befehl("aendere_karte", ändere_karte);
            Interpreter.neuer_befehl("spiel_starten", spiel_gestartet);
            Interpreter.neuer_befehl("spielerid", spielerid);
            Interpreter.neuer_befehl("beende_spiel", beende_spiel);
            Interpreter.neuer_befehl("beende_server", beende_server);
            Interpreter.neuer_befehl("ist_bereit", ist_bereit);
            Interpreter.neuer_befehl("geld", geld_ändern);
            Interpreter.neuer_befehl("chat", chat);
            interpreter.neuer_befehl("spieleinstellung", spieleinstellungen);

            //objekteigenschaften
            interpreter.neuer_befehl("sende_objekteigenschaften", sende_objekteigenschaften);
            interpreter.neuer_befehl("objekteigenschaften", objekteigenschaften);

        }

        /// <summary>
        /// Subscribes to the events of the current Netzwerk. It runs again from zurücksetzen after
        /// Netzwerk has been replaced.
        /// </summary>
        private void netzwerk_anmelden()
        {
            Netzwerk.verbunden += new EventHandler<Netzwerk.Verbunden_Args>(Netzwerk_verbunden);
            Netzwerk.nachricht_erhalten += new EventHandler<Netzwerk.Nachricht_erhalten_Args>(Netzwerk_nachricht_erhalten);
            Netzwerk.binärpaket_erhalten += new EventHandler<Netzwerk.Binärpaket_erhalten_Args>(Netzwerk_binärpaket_erhalten);
        }

        /// <summary>
        /// Only acts while the main menu is visible. Packets that arrive while binärmodus is Keine
        /// are dropped.
        /// </summary>
        void Netzwerk_binärpaket_erhalten(object sender, Netzwerk.Binärpaket_erhalten_Args e)
        {
            if (Hauptformular.Hauptmenü.Visible == false)
                return;
            switch (binärmodus)
            {
                case Binärmodus.Objekteigenschaften:
                    objekteigenschaften_binär(e.Binärdaten);
                    break;

            }
        }




        private delegate void callback_netzwerk_verbunden(object sender, Netzwerk.Verbunden_Args e);

        /// <summary>
        /// Re-enters itself through Invoke when it is called from the network thread. Only a client
        /// joins here, because the server side sets itself up in Netzwerkserver_starten.
        /// </summary>
        void Netzwerk_verbunden(object sender, Netzwerk.Verbunden_Args e)
        {
            if (Hauptformular.InvokeRequired)
            {
                callback_netzwerk_verbunden cb = Netzwerk_verbunden;
                Hauptformular.Invoke(cb, sender, e);
            }
            else
            {
                if (Netzwerk.Ist_server == false)

                    spiel_beitreten();
            }
        }

        /// <summary>
        /// The host's neuerspieler_beigetreten takes "Client_Spieler" as the new player's name and
        /// answers with "spielerid" and the full player list. Admin and host flags are cleared
        /// because this side is a client.
        /// </summary>
        private void spiel_beitreten()
        {
            Netzwerk.sende_nachricht("beitreten Client_Spieler");

            Eigene_informationen.Ist_admin = false;
            Eigene_informationen.Ist_host = false;
            Hauptformular.unterformular_anzeigen(Hauptformular.Hauptmenü); //Lobby
            Hauptformular.Hauptmenü.unterformular_anzeigen(Hauptformular.Hauptmenü.Chat);
        }



        private delegate void callback_netzbefehl(object sender, Netzwerk.Nachricht_erhalten_Args e);

        /// <summary>
        /// The filter runs before the Invoke, on the raising thread. Messages are dropped when
        /// another subform is shown, and also when the sender is a Netzwerk that zurücksetzen has
        /// already replaced. Invoke blocks until the interpreter has finished on the UI thread.
        /// </summary>
        void Netzwerk_nachricht_erhalten(object sender, Netzwerk.Nachricht_erhalten_Args e)
        {
            // nach zurücksetzen kommen die letzten Nachrichten des alten Netzwerks noch an
            if (Hauptformular.Hauptmenü != Hauptformular.Unterformular || sender != Netzwerk)
                return;




            if (Hauptformular.InvokeRequired)
            {
                callback_netzbefehl cb = Netzwerk_nachricht_erhalten;
                Hauptformular.Invoke(cb, sender, e);
            }
            else
            {
                Console.WriteLine("Lobby Befehl: " + e.Nachricht);
                Interpreter.ausführen(e.Nachricht);
            }
        }


        /// <summary>
        /// Expects "spieleinstellung &lt;name&gt; &lt;value&gt;". Unknown names are ignored.
        /// bool.Parse accepts the "True" and "False" strings that neuerspieler_beigetreten sends,
        /// and it throws on anything else.
        /// </summary>
        private void spieleinstellungen(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            Spielinformationen spielinformationen = Hauptformular.Spiel.Spiellogik.Spielinformationen;

            switch (e.Parameter[0])
            {
                case "Haupthäuser_baubar":
                    spielinformationen.Haupthäuser_baubar = bool.Parse(e.Parameter[1]);
                    break;

                case "Gemeinsames_Geld":
                    spielinformationen.Gemeinsames_Geld = bool.Parse(e.Parameter[1]);
                    break;

                case "Gemeinsame_Angriffe":
                    spielinformationen.Gemeinsame_Angriffe = bool.Parse(e.Parameter[1]);
                    break;

                case "Teamspiel":
                    spielinformationen.Teamspiel = bool.Parse(e.Parameter[1]);
                    break;

                case "Anzahl_Haupthäuser":
                    spielinformationen.Anzahl_Haupthäuser = int.Parse(e.Parameter[1]);
                    break;
            
            
            
            
            
            }

        
        }

        /// <summary>
        /// The host sends the same line on after showing it, so the other participants see a chat
        /// line that reached only the host.
        /// </summary>
        private void chat(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            Hauptformular.Hauptmenü.Chat.neue_chatzeile(e.Alleparameter);

            if (Eigene_informationen.Ist_host)
            {
                Netzwerk.sende_nachricht(e.Befehl + " " + e.Alleparameter);
            }
        }

        /// <summary>
        /// Parameter 0 is the Spielerid, which is the index in the player list, and parameter 1 is
        /// the new Quarz amount.
        /// </summary>
        private void geld_ändern(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            Spielerliste.hole_spieler(int.Parse(e.Parameter[0])).Quarz = int.Parse(e.Parameter[1]);
        }

        /// <summary>
        /// The host re-sends the whole list, so the clients learn the new ready state through
        /// empfange_mitspieler_liste.
        /// </summary>
        private void ist_bereit(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            Spielerliste.hole_spieler(int.Parse(e.Parameter[0])).Ist_bereit = bool.Parse(e.Parameter[1]);

            if (Eigene_informationen.Ist_host)
            {
                sende_mitspielerliste();
            }
        }

        /// <summary>
        /// Empty slots (null) are skipped, so a list that has only empty slots, or none at all,
        /// counts as ready.
        /// </summary>
        public bool sind_alle_spieler_bereit()
        {
            foreach (Spielerinformationen spielerinformationen in Spielerliste)
            {
                if (spielerinformationen != null && spielerinformationen.Ist_bereit == false)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Removes the leaving player by id and then sends the updated list, whether or not this
        /// side is the host.
        /// </summary>
        private void beende_spiel(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            int spielerid = int.Parse(e.Parameter[0]);

            Spielerliste.lösche_spieler(spielerid);

            sende_mitspielerliste();
        }

        private void beende_server(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            MessageBox.Show("Der Server hat das Spiel beendet");
            Hauptformular.Hauptmenü.zurücksetzen();
            Hauptformular.unterformular_anzeigen(Hauptformular.Hauptmenü);
        }

        /// <summary>
        /// Only takes the id while the own Spielerid is still 0, which is the value zurücksetzen
        /// sets. A later "spielerid" message cannot overwrite an id that is already set.
        /// </summary>
        private void spielerid(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            if (Eigene_informationen.Spielerid == 0)
            {
                Eigene_informationen.Spielerid = int.Parse(e.Parameter[0]);
            }
        }


        /// <summary>
        /// The host relays the command to everyone and then starts its own game, so a start request
        /// that reaches only the host starts all sides.
        /// </summary>
        private void spiel_gestartet(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            if (Eigene_informationen.Ist_host)
            {
                Netzwerk.sende_nachricht("spiel_starten");
            }
            starte_spiel_lokal();
        }


        private void spieler_umbenennen(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            this.Spielerliste.spieler_umbenennen(int.Parse(e.Parameter[0]), e.Parameter[1]);

            if (Eigene_informationen.Ist_host)
            {
                sende_mitspielerliste();
            }

        }


        /// <summary>
        /// Runs on the host when a client sends "beitreten &lt;name&gt;". The new player gets the
        /// standard map, and the returned index becomes its Spielerid.
        /// </summary>
        private void neuerspieler_beigetreten(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            int spielerid = Spielerliste.spieler_anlegen(e.Parameter[0], Spielertyp.Netzwerk_spieler, Eigene_Informationen.standard_karte);


            Netzwerk.sende_nachricht("spielerid " + spielerid.ToString());
            sende_mitspielerliste();

            // die Spieleinstellungen, die vor dem Beitreten geändert wurden
            Spielinformationen spielinformationen = Hauptformular.Spiel.Spiellogik.Spielinformationen;
            // bool.ToString gives "True" or "False", which spieleinstellungen reads back with
            // bool.Parse. The int is sent in plain decimal.
            Netzwerk.sende_nachricht("spieleinstellung Haupthäuser_baubar " + spielinformationen.Haupthäuser_baubar.ToString());
            Netzwerk.sende_nachricht("spieleinstellung Gemeinsames_Geld " + spielinformationen.Gemeinsames_Geld.ToString());
            Netzwerk.sende_nachricht("spieleinstellung Gemeinsame_Angriffe " + spielinformationen.Gemeinsame_Angriffe.ToString());
            Netzwerk.sende_nachricht("spieleinstellung Teamspiel " + spielinformationen.Teamspiel.ToString());
            Netzwerk.sende_nachricht("spieleinstellung Anzahl_Haupthäuser " + spielinformationen.Anzahl_Haupthäuser.ToString());
        }

        /// <summary>
        /// Rebuilds the list in the order of the message, so each index stays equal to the host's
        /// Spielerid. The own entry is then looked up with Eigene_informationen.Spielerid, which
        /// must already be set by "spielerid".
        /// </summary>
        private void empfange_mitspieler_liste(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            Spielerliste.alle_spieler_löschen();

            foreach (string s in e.Parameter)
            {
                // ein leerer Platz bleibt leer, damit die Spielerid gleich dem Index bleibt
                if (s == "-")
                {
                    Spielerliste.Mitspielerliste.Add(null);
                    continue;
                }
                // Example: the entry "Gast,K,Wald,True,50" gives the name "Gast", the type code
                // "K", the map "Wald", ready true and 50 Quarz. A comma inside a name or map would
                // shift every field after it.
                string[] split = s.Split(',');
                
                string typkürzel = split[1];
                // Any type code other than K or H is created as "N". For example, the host entry
                // of this side arrives as a network player.
                if (typkürzel != "K" && typkürzel != "H")
                    typkürzel = "N";
                Spielerliste.spieler_anlegen(split[0], new Spielertyp(typkürzel), split[2],bool.Parse(split[3]),int.Parse(split[4]));
            }

            // The host sends every player with its host-side type, so this line marks this side's
            // own slot as the local player.
            Spielerliste.hole_spieler(Eigene_informationen.Spielerid).Typ = Spielertyp.Lokaler_spieler;
        }
        private void ändere_karte(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            Spielerliste.hole_spieler(int.Parse(e.Parameter[0])).Karte = e.Parameter[1];

            if (Eigene_informationen.Ist_host)
            {
                sende_mitspielerliste();
            }
        }

        /// <summary>
        /// Only the admin answers. The host sends this request from starte_spiel when it is not the
        /// admin itself.
        /// </summary>
        private void sende_objekteigenschaften(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            if (Eigene_informationen.Ist_admin == false)
                return;

            objekteigenschaften_versenden();
        }

        /// <summary>
        /// The host first relays the announcement text. binärmodus and Netzwerk.Binärmodus then
        /// route the next binary packet, whose byte count is parameter 0, to
        /// objekteigenschaften_binär.
        /// </summary>
        void objekteigenschaften(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            if (Eigene_informationen.Ist_host)
                Netzwerk.sende_nachricht(e.Befehl + " " + e.Alleparameter);


            binärmodus=Binärmodus.Objekteigenschaften;
            Netzwerk.Binärmodus = int.Parse(e.Parameter[0]);
        }



        /// <summary>
        /// Filled by objekteigenschaften_binär and keyed by object type name. A later packet
        /// overwrites entries that have the same name. starte_spiel_lokal copies every entry onto
        /// the matching Objekttypen entry.
        /// </summary>
        Dictionary<string, Eigenschaften> empfangene_objekteigenschaften = new Dictionary<string, Eigenschaften>();

        /// <summary>
        /// Reads the layout that objekteigenschaften_versenden writes: an int32 count, then for
        /// each object a Unicode name followed by its properties, then a closing text line.
        /// </summary>
        private void objekteigenschaften_binär(MemoryStream memoryStream)
        {
            StreamUtil su = new StreamUtil(memoryStream);
            // The mode is reset before parsing. Only the one announced packet is read as
            // properties, even if parsing throws.
            binärmodus = Binärmodus.Keine;

            su.Position = 0;

            int anzahl = su.lese_int32();
            for (int i = 0; i < anzahl; i++)
            {
                string objektname = su.lese_string_unicode();
                Eigenschaften eigenschaften = new Eigenschaften();

                // The number passed here is handed on unchanged to
                // Eigenschaften.lese_eigenschaften_aus_stream.
                eigenschaften.lese_eigenschaften_aus_stream(su,1000);

                empfangene_objekteigenschaften[objektname] = eigenschaften;
                
            }

            // The closing line is read last, so it shows up on the console only after all
            // properties have been read from the stream.
            Console.WriteLine(su.lese_string_unicode());

        }





        /// <summary>
        /// Connected host that is admin: send the properties, which also starts the game. Connected
        /// host that is not admin: ask the admin for them. Connected client: do nothing and wait
        /// for "spiel_starten". Not connected: start locally at once.
        /// </summary>
        public void starte_spiel()
        {
            if (Netzwerk.Ist_verbunden)
            {
                if (Eigene_informationen.Ist_host)
                {
                    if (Eigene_informationen.Ist_admin)
                    {
                        objekteigenschaften_versenden();
                    }
                    else
                    {
                        Netzwerk.sende_nachricht("sende_objekteigenschaften");
                    }
                }
            }
            else
                starte_spiel_lokal();

        }

        /// <summary>
        /// Must use the same filter as schreibe_objekteigenschaften. The receiver loops exactly
        /// this many times, so a different count would shift every read after it.
        /// </summary>
        private int anzahl_objekteigenschaften()
        {
            int zähler = 0;
            foreach (Objekt o in Hauptformular.Spiel.Spiellogik.Objekttypen.Values)
                if (o.Eigenschaften != null)
                    zähler++;
            return zähler;
        }

        /// <summary>
        /// Sends the announcement with the exact byte count before the bytes themselves. The host
        /// starts locally between the bytes and "spiel_starten", so its own game starts before the
        /// others are told.
        /// </summary>
        private void objekteigenschaften_versenden()
        {
            Hauptformular.Spiel.Dateisystem = Hauptformular.Dateisystem;
            // Initialising first loads Objekttypen from the file system, so the properties written
            // below come from the current data.
            Hauptformular.Spiel.Spiellogik.initialisieren();

            MemoryStream m = new MemoryStream();
            StreamUtil su = new StreamUtil(m);

            su.schreibe_int32(anzahl_objekteigenschaften());


            schreibe_objekteigenschaften(su);
            // zum Schluss eine Zeile, die der Empfänger nach den Eigenschaften liest und ausgibt
            su.schreibe_string_unicode("Ende der Objekteigenschaften");

            Netzwerk.sende_nachricht("objekteigenschaften " + su.Length);

            Netzwerk.sende_bytes(m.ToArray());


            if (Eigene_informationen.Ist_host)
            {
                starte_spiel_lokal();
            }
            Netzwerk.sende_nachricht("spiel_starten");

            
        }

        private void schreibe_objekteigenschaften(StreamUtil daten)
        {
            foreach (Objekt o in Hauptformular.Spiel.Spiellogik.Objekttypen.Values)
            {
                if (o.Eigenschaften != null)
                {
                    daten.schreibe_string_unicode(o.Name);
                    o.Eigenschaften.schreibe_eigenschaften_in_stream(daten);
                }

            }
        }







        /// <summary>
        /// Player slots are copied with their null gaps kept, so Spielerliste[Spielerid] picks the
        /// own player later. Received properties replace the freshly initialised ones before any
        /// player is created.
        /// </summary>
        private void starte_spiel_lokal()
        {
            Spiel spiel = Hauptformular.Spiel;
            spiel.Dateisystem = Hauptformular.Dateisystem;
            spiel.Spiellogik.initialisieren();

            //objekteigenschaften
            if (empfangene_objekteigenschaften != null && empfangene_objekteigenschaften.Count > 0)
            {
                foreach (KeyValuePair<string, Eigenschaften> kv in empfangene_objekteigenschaften)
                {
                    // The key is the object name written by the sender, so it must exist among the
                    // local Objekttypen.
                    spiel.Spiellogik.Objekttypen[kv.Key].Eigenschaften = kv.Value;
                }
            }


            spiel.Spiellogik.Spielerliste.Clear();


            foreach (Spielerinformationen spielerinformationen in Spielerliste.Mitspielerliste)
            {
                if (spielerinformationen == null)
                {
                    spiel.Spiellogik.Spielerliste.Add(null);
                    continue;
                }
                
                Spieler spiel_spieler = new Spieler(spiel.Spiellogik);
                spielerinformationen.Hat_runde_beendet = false;
                spiel_spieler.Spielerinformationen = spielerinformationen;
                // Every player starts with Anzahl_Haupthäuser main houses still to place, and
                // round-finished flags from an earlier game are cleared.
                spiel_spieler.Spielerinformationen.Noch_zu_setzende_Haupthäuser
                    = spiel.Spiellogik.Spielinformationen.Anzahl_Haupthäuser;

                // Example with map "Insel": if "/Karten/Insel" in the Dateisystem is a Binärdatei,
                // it is loaded as an rdf map and recorded as a replay action. Otherwise
                // "./Data/Insel.rdm" is tried on disk, and after that "./Data/Insel" as given.
                Datei datei = Hauptformular.Dateisystem.hole_datei("/Karten/" + spielerinformationen.Karte);
                if (datei != null && datei is Binärdatei)
                {
                    spiel_spieler.Karte.lade_rdf_karte(Hauptformular.Dateisystem, "/Karten/" + spielerinformationen.Karte, spiel_spieler);
                    spiel_spieler.Wiederholungen.neue_aktion(new Karte_laden_Aktion(spiel_spieler.Karte));
                }
                else if (File.Exists("./Data/" + spielerinformationen.Karte + ".rdm"))
                {
                    spiel_spieler.lade_karte("./Data/" + spielerinformationen.Karte + ".rdm");
                }
                else
                {
                    spiel_spieler.lade_karte("./Data/" + spielerinformationen.Karte);
                }


                spiel.Spiellogik.Spielerliste.Add(spiel_spieler);

            }


            Hauptformular.Spielformular.Spiel = spiel;

            Hauptformular.unterformular_anzeigen(Hauptformular.Spielformular);

            // The own player is picked by index, which relies on the null gaps kept above.
            spiel.Spiellogik.Aktueller_spieler = spiel.Spiellogik.Spielerliste[Eigene_informationen.Spielerid];

            Hauptformular.Spielformular.initialisieren();

            Hauptformular.Nächster_Spieler.ok.Enabled = true;

        }

        /// <summary>
        /// Example: a host at slot 0, an empty slot 1 and a client at slot 2 give
        /// "sende_mitspielerliste Server,&lt;code&gt;,&lt;map&gt;,False,0 -
        /// Gast,&lt;code&gt;,&lt;map&gt;,True,50", with the codes from nach_kürzel. A "-" keeps the
        /// empty slot's position.
        /// </summary>
        public void sende_mitspielerliste()
        {
            string nachricht = "sende_mitspielerliste";

            foreach (Spielerinformationen spielerinformationen in Spielerliste)
            {
                if (spielerinformationen != null)
                {
                    nachricht += " " + spielerinformationen.Name +
                        "," + spielerinformationen.Typ.nach_kürzel() +
                        "," + spielerinformationen.Karte + 
                        "," + spielerinformationen.Ist_bereit.ToString() +
                        "," + spielerinformationen.Quarz.ToString();

                    
                }
                else
                {
                    nachricht += " -";
                }
            }
            Netzwerk.sende_nachricht(nachricht);
        }


        public event EventHandler Spielerliste_geändert;

        /// <summary>
        /// Passes the list's change event on with the Lobby as sender. Only the list held at
        /// construction time is subscribed.
        /// </summary>
        public Lobby()
        {
            Spielerliste.Spielerliste_geändert += new EventHandler(Spielerliste_Spielerliste_geändert);
        }


        void Spielerliste_Spielerliste_geändert(object sender, EventArgs e)
        {
            if (Spielerliste_geändert != null)
                Spielerliste_geändert(this, new EventArgs());
        }






        /// <summary>
        /// Listens on fixed port 1666. Slot 0 must already exist, and it becomes the host entry
        /// named "Server", matching the admin and host flags set here.
        /// </summary>
        public void Netzwerkserver_starten()
        {
            Netzwerk.Port = 1666;
            Netzwerk.start_server();

            Eigene_informationen.Ist_admin = true;
            Eigene_informationen.Ist_host = true;

            Spielerliste.hole_spieler(0).Typ = Spielertyp.Netzwerk_host;
            Spielerliste.hole_spieler(0).Name = "Server";
        }


        /// <summary>
        /// Stops the old network thread and replaces the Spiel with a fresh one that brings its own
        /// Netzwerk. Messages still coming from the old Netzwerk are then dropped by the sender
        /// check in Netzwerk_nachricht_erhalten.
        /// </summary>
        public void zurücksetzen()
        {


            Hauptformular.Spiel.Netzwerk.beende_thread();

            Hauptformular.Spiel = null;


            this.Hauptformular.Spiel = new Spiel();
            Netzwerk = this.Hauptformular.Spiel.Netzwerk;
            // die Befehle stehen schon im Interpreter, nur das neue Netzwerk und Spiel anmelden
            netzwerk_anmelden();
            // The settings and next-player forms also have to attach to the new Netzwerk, because
            // their earlier subscriptions point at the old one.
            Hauptformular.Hauptmenü.Spieleinstellungen.netzwerkbefehle_registrieren();
            Hauptformular.Nächster_Spieler.netzwerkbefehle_registrieren();

            // Back to the single-player defaults: admin but not host, with id 0. A 0 lets a
            // following "spielerid" message be accepted again.
            Eigene_informationen.Ist_admin = true;
            Eigene_informationen.Ist_host = false;
            Eigene_informationen.Spielerid = 0;


            Spielerliste.alle_spieler_löschen();

        }
    }
}
