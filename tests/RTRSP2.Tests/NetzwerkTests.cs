using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using RTRSP2.Formulare;
using Xunit;

namespace RTRSP2.Tests
{
    /// <summary>
    /// Server A und Client B in einem Prozess, verbunden über 127.0.0.1.
    /// </summary>
    public class NetzwerkTests
    {
        /// <summary>
        /// Platz 1 von A ist leer (der Spieler hat die Lobby verlassen): B bekommt die Spielerid 2,
        /// beide Lobbys führen dieselben Plätze, B bekommt die vorher geänderten Einstellungen, und B kann sich bereit melden.
        /// </summary>
        [Fact]
        public void Beitreten_gleicht_Spielerlisten_und_Einstellungen_ab()
        {
            Daten.ins_arbeitsverzeichnis();
            using (Hauptformular a = new Hauptformular())
            using (Hauptformular b = new Hauptformular())
            {
                try
                {
                    a.Show();
                    Application.DoEvents();
                    Lobby lobby_a = a.Hauptmenü.Lobby;
                    Lobby lobby_b = b.Hauptmenü.Lobby;
                    lobby_a.Spielerliste.spieler_anlegen("Gegangen", Spielertyp.Netzwerk_spieler, Eigene_Informationen.standard_karte);
                    // Removing player 1 again leaves a gap at slot 1. B must then get id 2 rather
                    // than reuse it.
                    lobby_a.Interpreter.ausführen("beende_spiel 1");
                    // wie Spieleinstellungen, bevor jemand verbunden ist
                    a.Spiel.Spiellogik.Spielinformationen.Anzahl_Haupthäuser = 2;
                    a.Spiel.Spiellogik.Spielinformationen.Teamspiel = true;
                    verbinden(a, b);

                    Assert.Equal(2, lobby_b.Eigene_informationen.Spielerid);
                    Assert.Null(lobby_b.Spielerliste.hole_spieler(1));
                    Assert.Equal(lobby_a.Spielerliste.hole_spieler(0).Name, lobby_b.Spielerliste.hole_spieler(0).Name);
                    Assert.Equal(2, lobby_b.Spielerliste.hole_spieler(2).Spielerid);
                    Assert.True(lobby_a.Spielerliste.existiert_spieler("Client_Spieler"));
                    // The settings reach B asynchronously, so the test polls instead of asserting
                    // at once.
                    warte_bis(() => b.Spiel.Spiellogik.Spielinformationen.Anzahl_Haupthäuser == 2);
                    Assert.True(b.Spiel.Spiellogik.Spielinformationen.Teamspiel);

                    // wie der Haken "bereit" in B's Zeile
                    b.Spiel.Netzwerk.sende_nachricht("ist_bereit 2 True");
                    // A's lobby learns of the message only when the UI thread processes it, which
                    // warte_bis does.
                    warte_bis(() => lobby_a.sind_alle_spieler_bereit());
                }
                finally
                {
                    // This also runs after a failed assertion, so the network threads stop with
                    // the forms.
                    trennen(a, b);
                }
            }
        }

        /// <summary>
        /// B schießt eine Rakete auf das Haupthaus von A. Wenn beide die Runde beendet haben, ist das Haus bei A beschädigt,
        /// und B sieht es so auf seiner Kopie von A's Karte, obwohl das Abwehrmodell erst nach B's neue_runde ankommt.
        /// </summary>
        [Fact]
        public void Rakete_über_das_Netzwerk()
        {
            Daten.ins_arbeitsverzeichnis();
            using (Hauptformular a = new Hauptformular())
            using (Hauptformular b = new Hauptformular())
            {
                try
                {
                    verbinden(a, b);
                    spiel_aufbauen(a);
                    spiel_aufbauen(b);

                    Spieler verteidiger = a.Spiel.Spiellogik.Spielerliste[0];
                    Gebäude haus = (Gebäude)a.Spiel.Spiellogik.Objekttypen["Haupthaus"].erzeugen();
                    haus.Spieler = verteidiger;
                    // The first field, column by column, where a main house can stand.
                    haus.Position = Enumerable.Range(0, verteidiger.Karte.Größe.X).SelectMany(x => Enumerable.Range(0, verteidiger.Karte.Größe.Y)
                        .Select(y => new Point(x, y))).First(p => haus.kann_gebaut_werden(verteidiger, p));
                    verteidiger.Karte.objekt_eintragen(haus);

                    Spieler angreifer = b.Spiel.Spiellogik.Spielerliste[1];
                    Angriffsobjekt rakete = (Angriffsobjekt)b.Spiel.Spiellogik.Objekttypen["Rakete"].erzeugen();
                    rakete.Angreifer = angreifer;
                    // Player 0 as seen from B, whose map copy the missile targets.
                    rakete.Verteidiger = b.Spiel.Spiellogik.Spielerliste[0];
                    rakete.Zielposition = haus.Position;
                    rakete.Stabilität = 100;
                    angreifer.Angriffsobjektliste.Add(rakete);

                    // wie "Runde beenden" erst bei A, dann bei B
                    a.Spiel.runde_beendet(verteidiger);
                    warte_bis(() => b.Spiel.Spiellogik.Spielerliste[0].Spielerinformationen.Hat_runde_beendet);
                    b.Spiel.runde_beendet(angreifer);
                    b.Spiel.lokale_runde_beendet();
                    // B's copy gets the object only once A's data arrives, so waiting for it
                    // avoids a race with the network.
                    warte_bis(() => angreifer.Karten[0].hole_feld(haus.Position).Objekt != null);

                    Assert.True(haus.Stabilität < haus.Maximal_Stabilität);
                    Assert.Equal(haus.Stabilität, angreifer.Karten[0].hole_feld(haus.Position).Objekt.Stabilität);
                }
                finally
                {
                    trennen(a, b);
                }
            }
        }

        /// <summary>
        /// A hat die Runde beendet und wartet nur noch auf B; B verlässt das Spiel: bei A beginnt die neue Runde.
        /// </summary>
        [Fact]
        public void Verlassen_beendet_die_Runde_der_anderen()
        {
            Daten.ins_arbeitsverzeichnis();
            using (Hauptformular a = new Hauptformular())
            {
                a.Show();
                Application.DoEvents();
                a.Hauptmenü.Lobby.Spielerliste.spieler_anlegen("B", Spielertyp.Netzwerk_spieler, Eigene_Informationen.standard_karte);
                spiel_aufbauen(a);
                Spiellogik spiellogik = a.Spiel.Spiellogik;
                // Only B is still missing for the round to end.
                spiellogik.Spielerliste[0].Spielerinformationen.Hat_runde_beendet = true;

                // The command runs directly, as if B's leave message had arrived, so no connection
                // is needed.
                a.Spiel.Netzwerkbehandlung.Interpreter.ausführen("beende_spiel 1");

                Assert.Null(spiellogik.Spielerliste[1]);
                // Round 1 shows that B's departure completed the round A was waiting on.
                Assert.Equal(1, spiellogik.Rundenanzahl);
            }
        }

        /// <summary>
        /// A schließt, während B in der Lobby ist: B wird es gesagt, hat wieder seine eigene Zeile und kann einem neuen Server beitreten.
        /// </summary>
        [Fact]
        public void Nach_dem_Ende_des_Servers_tritt_B_wieder_bei()
        {
            Daten.ins_arbeitsverzeichnis();
            using (Hauptformular b = new Hauptformular())
            using (Hauptformular a2 = new Hauptformular())
            using (System.Windows.Forms.Timer meldung_schließen = new System.Windows.Forms.Timer())
            {
                try
                {
                    // A is disposed here, ending its server, before a2 starts a new one for B.
                    using (Hauptformular a = new Hauptformular())
                    {
                        verbinden(a, b);
                        a.Close();
                    }
                    // "Der Server hat das Spiel beendet" wegklicken
                    meldung_schließen.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => !(f is Hauptformular)).ToList().ForEach(f => f.Close());
                    meldung_schließen.Start();
                    // Id 0 and a single entry mean B is back to its own row, not connected.
                    warte_bis(() => b.Hauptmenü.Lobby.Eigene_informationen.Spielerid == 0 && b.Hauptmenü.Lobby.Spielerliste.Anzahl == 1);

                    verbinden(a2, b);
                    Assert.Equal(2, a2.Hauptmenü.Lobby.Spielerliste.Anzahl);
                    // a2 has only its own player 0, so B gets id 1 there.
                    Assert.Equal(1, b.Hauptmenü.Lobby.Eigene_informationen.Spielerid);
                }
                finally
                {
                    trennen(a2, b);
                }
            }
        }

        /// <summary>
        /// A sendet an einen Client, der nicht liest, und währenddessen tritt ein zweiter bei: geht der erste, endet das Senden ohne Fehler.
        /// </summary>
        [Fact]
        public void Beitreten_während_A_sendet()
        {
            // Port 0 lets the system pick a free port. The listener stops at once so the server
            // can bind it.
            TcpListener frei = new TcpListener(IPAddress.Loopback, 0);
            frei.Start();
            int port = ((IPEndPoint)frei.LocalEndpoint).Port;
            frei.Stop();
            RTRSP2.NETZWERK.Netzwerk a = new RTRSP2.NETZWERK.Netzwerk("127.0.0.1", port);
            int verbunden = 0;
            a.verbunden += (s, e) => Interlocked.Increment(ref verbunden);
            a.start_server();
            TcpClient erster = null, zweiter = new TcpClient();
            try
            {
                // bis der Server-Thread lauscht
                warte_bis(() => { try { erster = new TcpClient("127.0.0.1", port); } catch (SocketException) { } return erster != null; });
                warte_bis(() => verbunden == 1);
                Exception fehler = null;
                // 64 << 20 = 67,108,864 bytes is far more than the socket buffers hold, so with
                // nobody reading the send blocks. An exception is stored because one on a
                // background thread would not fail the test.
                Thread senden = new Thread(() => { try { a.sende_bytes(new byte[64 << 20]); } catch (Exception ex) { fehler = ex; } }) { IsBackground = true };
                senden.Start();
                // The pause lets the send block before the second client joins.
                Thread.Sleep(500);
                zweiter.Connect("127.0.0.1", port);
                warte_bis(() => verbunden == 2);
                erster.Close();
                zweiter.Close();
                // Closing both clients must release the blocked send within 10 seconds. Join
                // returns false otherwise.
                Assert.True(senden.Join(10000));
                Assert.Null(fehler);
            }
            finally
            {
                a.beende_thread();
            }
        }

        /// <summary>
        /// A startet den Server (nur auf 127.0.0.1, auf einem freien Port), B tritt über Netzwerkbeitreten bei.
        /// </summary>
        private static void verbinden(Hauptformular a, Hauptformular b)
        {
            a.Show();
            b.Show();
            // Same free-port method as above; the port is released before the server binds it.
            TcpListener frei = new TcpListener(IPAddress.Loopback, 0);
            frei.Start();
            int port = ((IPEndPoint)frei.LocalEndpoint).Port;
            frei.Stop();
            a.Spiel.Netzwerk.Host = "127.0.0.1";
            a.Spiel.Netzwerk.Port = port;
            a.Spiel.Netzwerk.start_server();
            a.Hauptmenü.Lobby.Eigene_informationen.Ist_host = true;

            b.Hauptmenü.unterformular_anzeigen(b.Hauptmenü.Netzwerkbeitreten);
            b.Hauptmenü.Netzwerkbeitreten.port.Value = port;
            b.Hauptmenü.Netzwerkbeitreten.beitreten.PerformClick();
            // Done once both lobbies list the same number of players and B has a nonzero id. Id 0
            // means none has been assigned yet.
            warte_bis(() => b.Hauptmenü.Lobby.Spielerliste.Anzahl == a.Hauptmenü.Lobby.Spielerliste.Anzahl
                && b.Hauptmenü.Lobby.Eigene_informationen.Spielerid > 0);
        }

        /// <summary>
        /// Die Spieler der Lobby mit der Karte Map, wie Lobby.starte_spiel_lokal und Spielformular.initialisieren, aber ohne Spielformular.
        /// </summary>
        private static void spiel_aufbauen(Hauptformular h)
        {
            Spiellogik spiellogik = h.Spiel.Spiellogik;
            h.Spiel.Dateisystem = h.Dateisystem;
            spiellogik.initialisieren();
            foreach (Spielerinformationen info in h.Hauptmenü.Lobby.Spielerliste)
            {
                Spieler spieler = new Spieler(spiellogik);
                spieler.Spielerinformationen = info;
                spieler.Karte.lade_rdf_karte(h.Dateisystem, "/Karten/Map", spieler);
                spiellogik.Spielerliste.Add(spieler);
            }
            foreach (Spieler spieler in spiellogik.Spielerliste)
                spiellogik.gegnerische_karten_nachladen(spieler);
            // The list is indexed by Spielerid, so players must be added in id order.
            spiellogik.Aktueller_spieler = spiellogik.Spielerliste[h.Hauptmenü.Lobby.Eigene_informationen.Spielerid];
            h.Spiel.Netzwerkbehandlung.Hauptformular = h;
        }

        private static void trennen(Hauptformular a, Hauptformular b)
        {
            a.Spiel.Netzwerk.beende_thread();
            b.Spiel.Netzwerk.beende_thread();
            // die Threads schauen jede Sekunde nach, ob sie enden sollen; bis dahin ihre Invokes abarbeiten
            Stopwatch uhr = Stopwatch.StartNew();
            // The 1.5 seconds cover the once-per-second check with margin, and warte_bis keeps
            // processing Invokes meanwhile.
            warte_bis(() => uhr.Elapsed.TotalSeconds > 1.5);
        }

        private static void warte_bis(Func<bool> bedingung)
        {
            Stopwatch uhr = Stopwatch.StartNew();
            while (!bedingung())
            {
                // A condition that never holds fails after 20 seconds instead of hanging the test
                // run.
                Assert.True(uhr.Elapsed.TotalSeconds < 20, "Zeitüberschreitung");
                // Network threads reach the form through Invoke. Without DoEvents those calls
                // never run and the condition never becomes true.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
