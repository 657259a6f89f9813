/*
 * Handles network traffic during a running game for one Spiel and its Netzwerk. The constructor
 * subscribes to the Netzwerk events and registers the in-game commands. Text and binary messages
 * are only acted on while the game form or the next-player form is shown, and they are run on the
 * UI thread. A binary transfer is always announced first: a command sets binärstatus and the
 * expected byte count, and the next packet is then dispatched by binärstatus. The server forwards
 * every received packet, and the round-end commands start the next round once every remaining
 * player has finished.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using RTRSP2.Formulare;
using RTRSP2.NETZWERK;

namespace RTRSP2
{
    public class Spiel_netzwerkbehandlung
    {
        private Spiel spiel;
        private Netzwerk netzwerk;
        private Hauptformular hauptformular;
        /// <summary>
        /// Its default value is angriffsraketen_empfangen, the first enum member. Until a command
        /// sets it, a packet is treated as attack rockets.
        /// </summary>
        private Binärstatus binärstatus;

        Befehlinterpreter interpreter = new Befehlinterpreter();
        public Hauptformular Hauptformular
        {
            get { return hauptformular; }
            set { hauptformular = value; }
        }

        public Befehlinterpreter Interpreter
        {
            get { return interpreter; }
            set { interpreter = value; }
        }

        enum Binärstatus
        {
            angriffsraketen_empfangen, abwehrmodell_empfangen
        }


        /// <summary>
        /// Subscribes to the given Netzwerk directly. Hauptformular is set later, so the handlers
        /// return early while it is still null.
        /// </summary>
        public Spiel_netzwerkbehandlung(Spiel spiel, Netzwerk netzwerk)
        {
            this.spiel = spiel;
            this.netzwerk = netzwerk;

            netzwerk.Exception_aufgetreten += new EventHandler<Netzwerk.Exception_Args>(netzwerk_Exception_aufgetreten);
            netzwerk.nachricht_erhalten += new EventHandler<Netzwerk.Nachricht_erhalten_Args>(netzwerk_nachricht_erhalten);
            netzwerk.binärpaket_erhalten += new EventHandler<Netzwerk.Binärpaket_erhalten_Args>(netzwerk_binärpaket_erhalten);

            befehle_registrieren();
        }


        private delegate void callback_binärpaket(object sender, Netzwerk.Binärpaket_erhalten_Args e);

        /// <summary>
        /// The form check runs on the raising thread. The packet is then handled on the UI thread
        /// through a synchronous Invoke, with a return so that it is not handled twice.
        /// </summary>
        private void netzwerk_binärpaket_erhalten(object sender, Netzwerk.Binärpaket_erhalten_Args e)
        {
            if (Hauptformular == null)
                return;


            if (Hauptformular.Unterformular != Hauptformular.Spielformular
                && Hauptformular.Unterformular != Hauptformular.Nächster_Spieler)
                return;

            // wie die Befehle im Hauptthread ausführen, dort laufen auch neue_runde und das Zeichnen
            if (Hauptformular.InvokeRequired)
            {
                callback_binärpaket cb = netzwerk_binärpaket_erhalten;
                Hauptformular.Invoke(cb, sender, e);
                return;
            }

            switch (binärstatus)
            {
                case Binärstatus.angriffsraketen_empfangen:

                    Console.WriteLine("Spiel: Empfange Binärpaket: angriffsraketen_empfangen");


                    // The server relays before handling: first the rocket command, then "bin
                    // <length>" for the byte count, then the same bytes.
                    if (netzwerk.Ist_server)
                    {
                        netzwerk.sende_nachricht("angriffsraketen_senden");
                        netzwerk.sende_nachricht("bin " + e.Binärdaten.Length.ToString());

                        netzwerk.sende_bytes(e.Binärdaten.ToArray());
                    }

                    // Hands the stream and the object types to Spiel, which reads the rockets.
                    spiel.angriffsraketen_empfangen(e.Binärdaten, spiel.Spiellogik.Objekttypen);

                    // raketen zu spiel übergeben
                    break;

                case Binärstatus.abwehrmodell_empfangen:

                    Console.WriteLine("Spiel: Empfange Binärpaket: abwehrmodell_empfangen");


                    if (netzwerk.Ist_server)
                    {
                        // Unlike rockets, the defence command carries the length itself, so one
                        // message comes before the bytes.
                        netzwerk.sende_nachricht("abwehrmodell_senden " + e.Binärdaten.Length.ToString());
                        netzwerk.sende_bytes(e.Binärdaten.ToArray());
                    }

                    abwehrmodell_empfangen(e.Binärdaten);
                    break;


            }        
        }

        /// <summary>
        /// Reads an int32 count followed by that many models. Each model is added only to local
        /// players who are its attacker, so models meant for other machines are skipped.
        /// </summary>
        private void abwehrmodell_empfangen(Stream s)
        {
            StreamUtil su = new StreamUtil(s);
            su.Position = 0;
            int anz = su.lese_int32();
            for (int i = 0; i < anz; i++)
            {
                Abwehrmodell a = new Abwehrmodell();
                a.lese_aus_stream(su, spiel.Spiellogik.Objekttypen,spiel.Spiellogik);

                foreach (Spieler spieler in spiel.Spiellogik.Spielerliste)
                    if (spieler != null && spieler.ist_lokaler_spieler(netzwerk.Ist_server) && a.Angriffsobjekt.Angreifer == spieler)
                        spieler.Abwehr_Modelle.Add(a);
            }
            // neue_runde hat die gegnerischen Karten schon aktualisiert, bevor diese Abwehrmodelle da waren
            spiel.Spiellogik.gegnerische_Karten_aktualisieren(netzwerk.Ist_server);

            Hauptformular.Nächster_Spieler.aktiviere_ok_knopf();

        }

        /// <summary>
        /// Sends one announced packet for each local player. Each packet has its own count, so the
        /// receiver handles each one as a separate transfer.
        /// </summary>
        public void abwehrmodell_versenden(bool ist_server)
        {
            foreach (Spieler s in spiel.Spiellogik.Spielerliste)
            {
                if (s != null && s.ist_lokaler_spieler(ist_server))
                {
                    MemoryStream m = new MemoryStream();
                    StreamUtil su = new StreamUtil(m);
                    su.schreibe_int32(s.Abwehr_Modelle.Count);
                    foreach (Abwehrmodell a in s.Abwehr_Modelle)
                    {
                        a.schreibe_in_stream(su);
                    }
                    netzwerk.sende_nachricht("abwehrmodell_senden " + m.Length.ToString());
                    netzwerk.sende_bytes(m.ToArray());
                }
            }
        }


        private void netzwerk_Exception_aufgetreten(object sender, Netzwerk.Exception_Args e)
        {
            MessageBox.Show(e.Exception.Message);
        }


        private void befehle_registrieren()
        {
            //singeltons

            Interpreter.neuer_befehl("ende_der_runde", ende_der_runde);
            Interpreter.neuer_befehl("hat_runde_beendet", hat_runde_beendet);
            Interpreter.neuer_befehl("chat", chat);
            Interpreter.neuer_befehl("bin", bin);
            Interpreter.neuer_befehl("angriffsraketen_senden", angriffsraketen_senden);
            Interpreter.neuer_befehl("beende_spiel", beende_spiel);
            Interpreter.neuer_befehl("beende_server", beende_server);
            Interpreter.neuer_befehl("abwehrmodell_senden", abwehrmodell_senden);
        }




        /// <summary>
        /// Parameter 0 is the byte count of the next packet. This single command sets both the
        /// count and the status.
        /// </summary>
        private void abwehrmodell_senden(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            netzwerk.Binärmodus=int.Parse(e.Parameter[0]);
            binärstatus = Binärstatus.abwehrmodell_empfangen;
        }

        private void beende_server(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {

            MessageBox.Show("Der Server hat das Spiel beendet");
            Hauptformular.Hauptmenü.zurücksetzen();
            Hauptformular.unterformular_anzeigen(Hauptformular.Hauptmenü);
        }

        /// <summary>
        /// Only the status is set here. The byte count comes separately through the "bin" command.
        /// </summary>
        private void angriffsraketen_senden(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            binärstatus = Binärstatus.angriffsraketen_empfangen;

        }

        /// <summary>
        /// The server relays first. Locally, the slot is set to null rather than removed, so the
        /// Spielerliste indices stay equal to the Spielerids. Nothing else happens when the id is
        /// this side's own.
        /// </summary>
        private void beende_spiel(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            if (spiel.Netzwerk.Ist_server)
            {
                spiel.Netzwerk.sende_nachricht(e.Befehl + " " + e.Alleparameter);
            }
            int spielerid = int.Parse(e.Parameter[0]);
            if (spiel.Spiellogik.Aktueller_spieler.Spielerinformationen.Spielerid != spielerid)
            {
                spiel.Nachrichten.neue_nachricht(spiel.Spiellogik.Spielerliste[spielerid].Spielerinformationen.Name + " hat das Spiel verlassen");
                spiel.Spiellogik.Spielerliste[spielerid] = null;

                // die anderen haben vielleicht nur noch auf ihn gewartet
                if (spiel.Spiellogik.sind_alle_spieler_fertig())
                {
                    hauptformular.Spielformular.vorschau_gebäude_entfernen();
                    spiel.neue_runde();
                }
            }
        }


        /// <summary>
        /// Whether to relay depends on the lobby's host flag, not on Netzwerk.Ist_server.
        /// </summary>
        private void chat(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {
            spiel.Nachrichten.neue_nachricht(e.Alleparameter);

            if (Hauptformular.Hauptmenü.Lobby.Eigene_informationen.Ist_host)
            {
                Hauptformular.Spiel.Netzwerk.sende_nachricht(e.Befehl + " " + e.Alleparameter);
            }


        }

        /// <summary>
        /// Sets the byte count of the next packet. It is parsed as a long, while
        /// abwehrmodell_senden parses an int.
        /// </summary>
        private void bin(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {            
            spiel.Netzwerk.Binärmodus=long.Parse(e.Parameter[0]);
        }



        /// <summary>
        /// Marks the reported player as finished and sends "hat_runde_beendet &lt;id&gt;" to
        /// everyone. If all players are now done, the building previews are removed and a new round
        /// starts. Otherwise a notice names the player.
        /// </summary>
        private void ende_der_runde(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {            
            spiel.Spiellogik.Spielerliste[int.Parse(e.Parameter[0])].Spielerinformationen.Hat_runde_beendet=true;            
            netzwerk.sende_nachricht("hat_runde_beendet " + e.Parameter[0]);

            if (spiel.Spiellogik.sind_alle_spieler_fertig())
            {
                hauptformular.Spielformular.vorschau_gebäude_entfernen();
                spiel.neue_runde();
            }
            else
            {
                string spielername = spiel.Spiellogik.Spielerliste[int.Parse(e.Parameter[0])].Spielerinformationen.Name;
                spiel.Nachrichten.neue_nachricht(spielername + " hat die Runde beendet");
            }
        }

        /// <summary>
        /// Skips the message about this side's own id, and otherwise does the same as
        /// ende_der_runde without sending anything on.
        /// </summary>
        private void hat_runde_beendet(object sender, Befehlinterpreter.Befehl.Ausführen_Args e)
        {           
            if (int.Parse(e.Parameter[0]) != spiel.Spiellogik.Aktueller_spieler.Spielerinformationen.Spielerid)
            {
                spiel.Spiellogik.Spielerliste[int.Parse(e.Parameter[0])].Spielerinformationen.Hat_runde_beendet = true;


                if (spiel.Spiellogik.sind_alle_spieler_fertig())
                {
                    hauptformular.Spielformular.vorschau_gebäude_entfernen();
                    spiel.neue_runde();
                }
                else
                {
                    string spielername = spiel.Spiellogik.Spielerliste[int.Parse(e.Parameter[0])].Spielerinformationen.Name;
                    spiel.Nachrichten.neue_nachricht(spielername + " hat die Runde beendet");
                }

            }
        }



        private delegate void callback_netzbefehl(object sender, Netzwerk.Nachricht_erhalten_Args e);

        /// <summary>
        /// The filter matches the binary handler: commands only run while the game form or the
        /// next-player form is the current subform. Each command is logged with a timestamp before
        /// it runs.
        /// </summary>
        private void netzwerk_nachricht_erhalten(object sender, Netzwerk.Nachricht_erhalten_Args e)
        {
            if (Hauptformular == null) return;

            if (hauptformular.Spielformular == hauptformular.Unterformular || hauptformular.Unterformular == hauptformular.Nächster_Spieler)
            {
                if (Hauptformular.InvokeRequired)
                {
                    callback_netzbefehl cb = netzwerk_nachricht_erhalten;
                    Hauptformular.Invoke(cb, sender, e);
                }
                else
                {
                    Console.WriteLine("Spiel Befehl: " + DateTime.Now.ToString() + " " + e.Nachricht);
                    interpreter.ausführen(e.Nachricht);
                }
            }
        }

    }
}
