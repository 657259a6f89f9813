/*
 * Runs the game screen: a map view, plus a side bar with quartz and round labels, a map selector,
 * a build menu, a command menu and chat. initialisieren must run once after Spiel is set; it wires
 * image loading, fills the build menu and starts a 100 ms timer. Left clicks build, select a
 * building or aim a chosen rocket. A hover preview is written into the player's own map and taken
 * out again before any other action. animieren replays defence models one after another, driven by
 * the same timer that refreshes the labels and the view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RTRSP2.Formulare
{
    /// <summary>
    /// Der Spielbildschirm: die Karte des aktuellen Spielers, das Baumenü, die Befehle des ausgewählten Gebäudes und die Raketen.
    /// </summary>
    public class Spielformular : Unterformular
    {
        private DirectX_Spielfeld spielfeld = new DirectX_Spielfeld();
        private Befehlsmenü baumenü = new Befehlsmenü();
        private Befehlsmenü befehlsmenü = new Befehlsmenü();
        private Label infotext = new Label();
        private Label quarz = new Label();
        private Label runde = new Label();
        private ComboBox karten = new ComboBox();
        private Button runde_beenden = new Button();
        private TextBox chat = new TextBox();
        /// <summary>
        /// This is a WinForms timer, so Tick runs on the UI thread. It drives the labels, the game
        /// and overlay timers, and the defence animation.
        /// </summary>
        private Timer timer = new Timer();

        /// <summary>
        /// Das im Baumenü gewählte Gebäude, das mit dem nächsten Klick gebaut wird.
        /// </summary>
        private Gebäude gewähltes_gebäude;
        /// <summary>
        /// The rocket chosen in the command menu. The next left click on an enemy map sets its
        /// target. Choosing it clears gewähltes_gebäude, and choosing a building clears it.
        /// </summary>
        private Angriffsobjekt gewählte_rakete;

        /// <summary>
        /// Das Gebäude, das unter der Maus als Vorschau in der Karte steht, und die Objekte, die es verdeckt.
        /// </summary>
        private Gebäude vorschau;
        /// <summary>
        /// The objects lying under the preview's footprint. Each is listed once and entered into
        /// the map again when the preview is removed.
        /// </summary>
        private List<Kartenobjekt> verdeckte_objekte = new List<Kartenobjekt>();

        /// <summary>
        /// The queue of defence models still to replay. Models are taken from the front.
        /// </summary>
        private List<Abwehrmodell> abzuspielende_modelle = new List<Abwehrmodell>();
        private Animationsmodell animation;
        private Überlagerung explosion;
        /// <summary>
        /// The clock of the running animation, in seconds. It starts at the model's startzeitpunkt
        /// and grows by the timer interval on each tick.
        /// </summary>
        private float animationszeit;

        public Spiel Spiel { get; set; }

        public Spielformular()
        {
            Panel leiste = new Panel();
            leiste.Dock = DockStyle.Right;
            // The side bar is 140 pixels wide. Its controls are stacked at fixed y positions, with
            // the two 97-pixel menus at 74 and 176.
            leiste.Width = 140;
            quarz.SetBounds(4, 4, 132, 18);
            runde.SetBounds(4, 24, 132, 18);
            karten.SetBounds(4, 46, 132, 21);
            karten.DropDownStyle = ComboBoxStyle.DropDownList;
            karten.SelectedIndexChanged += new EventHandler(karten_SelectedIndexChanged);
            menü_einrichten(baumenü, 74);
            menü_einrichten(befehlsmenü, 176);
            infotext.SetBounds(4, 278, 132, 44);
            runde_beenden.SetBounds(4, 326, 132, 25);
            runde_beenden.Text = "Runde beenden";
            runde_beenden.Click += new EventHandler(runde_beenden_Click);
            chat.SetBounds(4, 356, 132, 20);
            chat.KeyPress += new KeyPressEventHandler(chat_KeyPress);
            leiste.Controls.AddRange(new Control[] { quarz, runde, karten, baumenü, befehlsmenü, infotext, runde_beenden, chat });

            spielfeld.Dock = DockStyle.Fill;
            // The right mouse button drags the view, which leaves left clicks for building,
            // selecting and aiming.
            spielfeld.Verschieben = MouseButtons.Right;
            spielfeld.Maximal_angezeigte_Nachrichten = 5;
            spielfeld.Feld_Mausklick += new EventHandler<Spielfeld.Feld_maus_args>(spielfeld_Feld_Mausklick);
            spielfeld.Feld_Mausdoppelklick += new EventHandler<Spielfeld.Feld_maus_args>(spielfeld_Feld_Mausdoppelklick);
            spielfeld.Feld_Mausbewegen += new EventHandler<Spielfeld.Feld_maus_args>(spielfeld_Feld_Mausbewegen);
            spielfeld.onVerschieben += new EventHandler(spielfeld_onVerschieben);
            Controls.Add(spielfeld);
            Controls.Add(leiste);

            // 100 ms per tick. animation_fortsetzen advances its clock by this interval on every
            // tick, not by measured time.
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_Tick);
        }

        private void menü_einrichten(Befehlsmenü menü, int y)
        {
            menü.SetBounds(4, y, 129, 97);
            // Each menu is a grid of 4 by 3 icon boxes. Both menus write their hover text into the
            // same infotext label.
            menü.Anzahl_Kästchen = new Point(4, 3);
            menü.Infotext = infotext;
            menü.Befehl_ausgeführt += new EventHandler<Befehlsmenü.Befehl_args>(menü_Befehl_ausgeführt);
        }

        /// <summary>
        /// Lädt die Grafiken und die gegnerischen Karten und zeigt die Karte des aktuellen Spielers.
        /// </summary>
        public void initialisieren()
        {
            // The handler is attached before Spiel.initialisieren, so any image loading that call
            // triggers already reaches the view.
            Spiel.Grafikliste.Bild_laden += new EventHandler<Grafikliste.Bildladen_ereignis_args>(spielfeld.Grafikliste_Bild_laden);
            Spiel.initialisieren();
            foreach (Spieler s in Spiel.Spiellogik.Spielerliste)
            {
                // Only players on this machine get their copies of the enemy maps and the rocket
                // event. Null slots are skipped.
                if (s != null && s.ist_lokaler_spieler(Spiel.Ist_server))
                {
                    Spiel.Spiellogik.gegnerische_karten_nachladen(s);
                    s.Neue_Rakete_hinzugefügt += new EventHandler<Spieler.Neue_Rakete_hinzugefügt_Args>(spieler_Neue_Rakete_hinzugefügt);
                }
            }
            Spiel.Netzwerkbehandlung.Hauptformular = Hauptformular;

            baumenü.befehle_leeren();
            foreach (Objekt o in Spiel.Spiellogik.Objekttypen.Values)
            {
                // The build menu lists every buildable Gebäude type. Haupthaus is included only
                // when the game allows building main houses.
                if (o is Gebäude && ((Gebäude)o).Baubar && (!(o is Haupthaus) || Spiel.Spiellogik.Spielinformationen.Haupthäuser_baubar))
                {
                    baumenü.befehl_hinzufügen(new Baubefehl(Spiel.Grafikliste.gebäudeicons_holen(o.Name).Icon32, (Gebäude)o, gebäude_auswählen));
                }
            }
            Spiel.Aktuelle_karte = Spiel.Spiellogik.Aktueller_spieler.Karte;
            spielfeld.Spiel = Spiel;
            // Chat is enabled only while the network is connected.
            chat.Enabled = Spiel.Netzwerk.Ist_verbunden;
            aktualisiere_form();
            timer.Start();
        }

        /// <summary>
        /// Richtet Karte, Blickpunkt und Menüs auf den aktuellen Spieler aus.
        /// </summary>
        public void aktualisiere_form()
        {
            Spieler spieler = Spiel.Spiellogik.Aktueller_spieler;
            // Runs when the current player changes. Clearing the preview and every selection first
            // keeps the previous player's choices from carrying over.
            vorschau_gebäude_entfernen();
            gewähltes_gebäude = null;
            gewählte_rakete = null;
            Spiel.Spiellogik.Ausgewähltes_gebäude = null;

            karten.Items.Clear();
            foreach (Spieler s in Spiel.Spiellogik.Spielerliste)
            {
                // Empty slots get an empty entry so combo indices stay equal to player ids.
                // Items.Clear resets the selection, so setting the id raises
                // karten_SelectedIndexChanged, which switches to that map.
                karten.Items.Add(s == null ? "" : s.Spielerinformationen.Name);
            }
            karten.SelectedIndex = spieler.Spielerinformationen.Spielerid;

            // Point.Empty means no saved viewpoint, so the view is centred on the map. A 64 by 48
            // map, for example, is centred at (32, 24).
            if (spieler.Spielerinformationen.Blickpunkt == Point.Empty)
                spielfeld.Mittelpunkt = new Vector(spieler.Karte.Größe) * 0.5f;
            else
                spielfeld.Blickpunkt = spieler.Spielerinformationen.Blickpunkt;

            runde_beenden.Enabled = true;
            menüs_aufbauen();
            spielfeld.Refresh();
        }

        /// <summary>
        /// Spielt die Abwehrmodelle des aktuellen Spielers der letzten Runde ab.
        /// </summary>
        public void animieren()
        {
            Spieler spieler = Spiel.Spiellogik.Aktueller_spieler;
            // The models are added to the queue before the player's list is emptied, so the replay
            // no longer depends on that list.
            abzuspielende_modelle.AddRange(spieler.Abwehr_Modelle);
            spieler.abwehrmodelle_leeren();
            nächste_animation();
        }

        /// <summary>
        /// Nimmt die Vorschau des Gebäudes wieder aus der Karte und setzt die verdeckten Objekte zurück.
        /// </summary>
        public void vorschau_gebäude_entfernen()
        {
            if (vorschau != null)
            {
                // The preview is taken out first, and then the objects it covered are entered into
                // their cells again.
                vorschau.Spieler.Karte.objekt_entfernen(vorschau);
                foreach (Kartenobjekt k in verdeckte_objekte)
                {
                    vorschau.Spieler.Karte.objekt_eintragen(k);
                }
                verdeckte_objekte.Clear();
                vorschau = null;
            }
        }

        private void menüs_aufbauen()
        {
            Spiellogik spiellogik = Spiel.Spiellogik;
            befehlsmenü.befehle_leeren();
            if (spiellogik.Ausgewähltes_gebäude != null)
            {
                // befehlsmenü is called on the selected building before Gebäudebefehle is read,
                // and each entry becomes a command with its own icon.
                spiellogik.Ausgewähltes_gebäude.befehlsmenü();
                foreach (Gebäudebefehl_kurz k in spiellogik.Gebäudebefehle)
                {
                    befehlsmenü.befehl_hinzufügen(new Gebäudebefehl(Spiel.Grafikliste.menüicon_holen(k.Gebäudename, k.Bildnr), k.Infotext, k.Ausführen));
                }
            }
            // Every rocket in the current player's list gets its own command. Choosing one makes
            // the next click on an enemy map set its target.
            foreach (Angriffsobjekt rakete in spiellogik.Aktueller_spieler.Angriffsobjektliste)
            {
                Raketenbefehl befehl = new Raketenbefehl(Spiel.Grafikliste.überlagerungsgrafik_holen("rakete", 0), rakete);
                befehl.Infotext = "Rakete - Ziel auf einer gegnerischen Karte anklicken";
                befehl.onAusführen += new EventHandler<Befehlsmenü.Befehl_args>(rakete_auswählen);
                befehlsmenü.befehl_hinzufügen(befehl);
            }
        }

        private void gebäude_auswählen(object sender, Befehlsmenü.Befehl_args e)
        {
            gewähltes_gebäude = ((Baubefehl)e.befehl).Gebäudetyp;
            gewählte_rakete = null;
        }

        private void rakete_auswählen(object sender, Befehlsmenü.Befehl_args e)
        {
            gewählte_rakete = ((Raketenbefehl)e.befehl).Rakete;
            gewähltes_gebäude = null;
        }

        private void menü_Befehl_ausgeführt(object sender, Befehlsmenü.Befehl_args e)
        {
            // Commands from the command menu can change the building or its rockets, so the menus
            // are rebuilt. A build-menu choice only needs a redraw.
            if (sender == befehlsmenü)
                menüs_aufbauen();
            spielfeld.Refresh();
        }

        /// <summary>
        /// Solange Haupthäuser zu setzen sind, wird ein Haupthaus gebaut, sonst das gewählte Gebäude.
        /// </summary>
        private Gebäude zu_bauendes_gebäude()
        {
            // While main houses remain to be placed, the Haupthaus type overrides any chosen
            // building, so each click on the own map tries to place one.
            if (Spiel.Spiellogik.Aktueller_spieler.Spielerinformationen.Noch_zu_setzende_Haupthäuser > 0)
                return (Gebäude)Spiel.Spiellogik.Objekttypen["Haupthaus"];
            return gewähltes_gebäude;
        }

        private void spielfeld_Feld_Mausklick(object sender, Spielfeld.Feld_maus_args e)
        {
            if (e.Knopf != MouseButtons.Left)
                return;
            Spieler spieler = Spiel.Spiellogik.Aktueller_spieler;
            // The preview is removed before building, so it no longer occupies the fields the real
            // building is placed on.
            vorschau_gebäude_entfernen();
            if (Spiel.Aktuelle_karte == spieler.Karte)
            {
                if (zu_bauendes_gebäude() != null)
                {
                    spieler.baue_gebäude(zu_bauendes_gebäude(), e.Feld);
                    // The chosen building is cleared after one build. A Haupthaus still comes back
                    // from zu_bauendes_gebäude while any are left to place.
                    gewähltes_gebäude = null;
                }
                else
                {
                    // With nothing to build, the click selects the building on that field. Any
                    // other field clears the selection.
                    Spiel.Spiellogik.Ausgewähltes_gebäude = spieler.Karte.hole_feld(e.Feld).Objekt as Gebäude;
                }
            }
            else if (gewählte_rakete != null)
            {
                // On an enemy map, the click stores the target field, the map copy and the player
                // who owns it in the chosen rocket, then deselects the rocket.
                gewählte_rakete.Zielposition = e.Feld;
                gewählte_rakete.Gegnerische_karte = Spiel.Aktuelle_karte;
                gewählte_rakete.Verteidiger = Spiel.Spiellogik.gegnerische_Karte_zu_Spieler(Spiel.Aktuelle_karte);
                gewählte_rakete = null;
            }
            menüs_aufbauen();
            spielfeld.Refresh();
        }

        private void spielfeld_Feld_Mausdoppelklick(object sender, Spielfeld.Feld_maus_args e)
        {
            Spieler spieler = Spiel.Spiellogik.Aktueller_spieler;
            // A double click reaches a building only on the current player's own map. The menus
            // are rebuilt because doppelklicken may change its commands.
            if (Spiel.Aktuelle_karte == spieler.Karte && spieler.Karte.hole_feld(e.Feld).Objekt is Gebäude)
            {
                ((Gebäude)spieler.Karte.hole_feld(e.Feld).Objekt).doppelklicken();
                menüs_aufbauen();
                spielfeld.Refresh();
            }
        }

        private void spielfeld_Feld_Mausbewegen(object sender, Spielfeld.Feld_maus_args e)
        {
            Spieler spieler = Spiel.Spiellogik.Aktueller_spieler;
            Gebäude typ = zu_bauendes_gebäude();
            vorschau_gebäude_entfernen();
            // A preview appears only on the own map and where kann_gebaut_werden allows it. Its
            // footprint is Größe by Größe fields from the hovered one, so Größe 2 at (5,7) covers
            // (5,7) to (6,8).
            if (typ != null && Spiel.Aktuelle_karte == spieler.Karte && typ.kann_gebaut_werden(spieler, e.Feld))
            {
                vorschau = (Gebäude)typ.erzeugen();
                vorschau.Spieler = spieler;
                vorschau.Position = e.Feld;
                for (int x = 0; x < vorschau.Größe; x++)
                    for (int y = 0; y < vorschau.Größe; y++)
                    {
                        Kartenobjekt k = spieler.Karte.Felder[e.Feld.X + x][e.Feld.Y + y].Objekt;
                        // An object that spans several footprint fields is collected only once.
                        if (k != null && !verdeckte_objekte.Contains(k))
                            verdeckte_objekte.Add(k);
                    }
                // The preview is entered into the real map so the view draws it like a placed
                // building.
                spieler.Karte.objekt_eintragen(vorschau);
            }
            spielfeld.Refresh();
        }

        private void spielfeld_onVerschieben(object sender, EventArgs e)
        {
            // The viewpoint is saved on every drag so aktualisiere_form can restore it when this
            // player's turn comes again.
            Spiel.Spiellogik.Aktueller_spieler.Spielerinformationen.Blickpunkt = spielfeld.Blickpunkt;
        }

        private void spieler_Neue_Rakete_hinzugefügt(object sender, Spieler.Neue_Rakete_hinzugefügt_Args e)
        {
            spielfeld.letze_rakete_holen();
        }

        private void karten_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index equals the player id. A null entry in Karten ignores the choice and
            // keeps the current map.
            Karte karte = Spiel.Spiellogik.Aktueller_spieler.Karten[karten.SelectedIndex];
            if (karte != null)
            {
                vorschau_gebäude_entfernen();
                Spiel.Aktuelle_karte = karte;
                spielfeld.Refresh();
            }
        }

        /// <summary>
        /// Beendet die Runde des aktuellen Spielers und gibt sie an den nächsten Spieler an diesem Rechner weiter.
        /// </summary>
        private void runde_beenden_Click(object sender, EventArgs e)
        {
            Spieler spieler = Spiel.Spiellogik.Aktueller_spieler;
            vorschau_gebäude_entfernen();
            // The button is disabled so the round can only be ended once. aktualisiere_form
            // enables it again for the next player.
            runde_beenden.Enabled = false;
            spieler.ende_der_runde();
            Spiel.Spiellogik.raketen_übertragen_für_lokale_spieler(Spiel.Ist_server);
            Spiel.runde_beendet(spieler);
            // Replays are saved under the player's name, so a player named Blue writes
            // ./Data/Blue.wiederholung.
            spieler.Wiederholungen.speichern("./Data/" + spieler.Spielerinformationen.Name + ".wiederholung");
            // lokale_runde_beendet is called only when the round logic reports that all local
            // players have ended their turns.
            if (Spiel.Spiellogik.ende_der_runde())
            {
                Spiel.lokale_runde_beendet();
            }
        }

        /// <summary>
        /// Schickt die Zeile wie der Chat der Lobby als "chat <text>"; der Server zeigt sie selbst an, die Clients bekommen sie von ihm zurück.
        /// </summary>
        private void chat_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // Setting Handled keeps Enter out of the text box. Empty lines are sent too.
                e.Handled = true;
                Spiel.Netzwerk.sende_nachricht("chat " + chat.Text);
                if (Spiel.Netzwerk.Ist_server)
                    Spiel.Nachrichten.neue_nachricht(chat.Text);
                chat.Text = "";
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // While the form is hidden, the whole tick is skipped, including the game timers and
            // the animation.
            if (!Visible)
                return;
            Spieler spieler = Spiel.Spiellogik.Aktueller_spieler;
            quarz.Text = "Quarz: " + spieler.Quarz;
            // Rundenanzahl counts from zero but is shown from one, so 0 reads as Runde 1.
            runde.Text = "Runde " + (Spiel.Spiellogik.Rundenanzahl + 1) + ": " + spieler.Spielerinformationen.Name;
            Spiel.Nachrichten.entferne_ältere_nachrichten();
            Spiel.timer_ausführen();
            spielfeld.timer_von_überlagerung_ausführen();
            if (animation != null)
                animation_fortsetzen();
            spielfeld.Refresh();
        }

        #region Animation der Abwehrmodelle

        /// <summary>
        /// Hides every overlay of the finished animation, then starts the next model. When the
        /// queue is empty, the view returns to the current player's map.
        /// </summary>
        private void nächste_animation()
        {
            if (animation != null)
            {
                zeige(animation.angriffsrakete.überlagerung, false);
                foreach (Animationsmodell.Abwehrrakete a in animation.abwehrraketen)
                    zeige(a.überlagerung, false);
                zeige(explosion, false);
                animation = null;
            }
            Spieler spieler = Spiel.Spiellogik.Aktueller_spieler;
            if (abzuspielende_modelle.Count == 0)
            {
                karten.SelectedIndex = spieler.Spielerinformationen.Spielerid;
                return;
            }
            Abwehrmodell modell = abzuspielende_modelle[0];
            abzuspielende_modelle.RemoveAt(0);

            // die Karte des Verteidigers zeigen: die eigene oder die Kopie der gegnerischen Karte
            karten.SelectedIndex = modell.Angriffsobjekt.Verteidiger.Spielerinformationen.Spielerid;
            animation = new Animationsmodell();
            animation.modell_berechnen(modell, spielfeld, Spiel);
            // The attack rocket's overlay starts at its start position. Each defence rocket starts
            // at p0, which also seeds the rotation in the next step.
            animation.angriffsrakete.überlagerung = new Überlagerung(spielfeld, "rakete", 0, animation.angriffsrakete.startposition.toPoint());
            foreach (Animationsmodell.Abwehrrakete a in animation.abwehrraketen)
            {
                a.überlagerung = new Überlagerung_Abwehrrakete(spielfeld, a.p0.toPoint());
                a.letzte_position = a.p0;
            }
            // The explosion sits at the global pixel position of the attack's target field.
            explosion = new Überlagerung_Explosion(spielfeld.feld_nach_globale_pixel(modell.Angriffsobjekt.Zielposition).toPoint());
            animationszeit = animation.startzeitpunkt;
        }

        private void animation_fortsetzen()
        {
            // At the 100 ms interval, each tick adds 0.1 s.
            animationszeit += timer.Interval / 1000f;
            Animationsmodell.Angriffsrakete angriff = animation.angriffsrakete;
            bool abgewehrt = false;
            foreach (Animationsmodell.Abwehrrakete a in animation.abwehrraketen)
            {
                zeige(a.überlagerung, animationszeit >= a.anzeigezeitpunkt && animationszeit <= a.endzeitpunkt);
                // t is the defence rocket's progress, clamped to 0..1. With a start at 1.0 s, an
                // end at 3.0 s and the clock at 2.5 s, t is 0.75 on its Bézier curve.
                float t = Math.Max(0, Math.Min(1, (animationszeit - a.startzeitpunkt) / (a.endzeitpunkt - a.startzeitpunkt)));
                a.überlagerung.Position = a.bezierpunkt(t);
                // Rotation follows the movement since the last tick.
                a.überlagerung.Drehung = winkel(a.überlagerung.Position - a.letzte_position);
                a.letzte_position = a.überlagerung.Position;
                // The attack counts as stopped once a hitting defence rocket reaches its end time,
                // unless the model says the attack gets through.
                abgewehrt |= !angriff.kommt_durch && a.rakete.Trifft && animationszeit >= a.endzeitpunkt;
            }
            // The attack rocket moves in a straight line, with its share clamped to 1. At 1.5 s of
            // a 3 s flight, it is halfway.
            float anteil = Math.Min(1, animationszeit / angriff.endzeitpunkt);
            angriff.überlagerung.Position = angriff.startposition + (angriff.zielposition - angriff.startposition) * anteil;
            angriff.überlagerung.Drehung = winkel(angriff.zielposition - angriff.startposition);
            // The attack rocket is shown while it is not stopped, the clock is at least zero, and
            // it has not yet arrived.
            zeige(angriff.überlagerung, !abgewehrt && animationszeit >= 0 && anteil < 1);
            // The explosion appears only after arrival, and only when the attack gets through.
            zeige(explosion, angriff.kommt_durch && anteil >= 1);
            // Once the whole animation's end time has passed, the next model starts.
            if (animationszeit > animation.endzeitpunkt)
                nächste_animation();
        }

        private void zeige(Überlagerung überlagerung, bool sichtbar)
        {
            // Removing before the optional add keeps repeated calls on every tick from adding the
            // same overlay twice.
            spielfeld.Überlagerungen.Remove(überlagerung);
            if (sichtbar)
                spielfeld.Überlagerungen.Add(überlagerung);
        }

        private static float winkel(Vector richtung)
        {
            // Converts a direction into degrees, so (1,0) gives 0, (0,1) gives 90 and (-1,0) gives
            // 180.
            return (float)(Math.Atan2(richtung.Y, richtung.X) * 180 / Math.PI);
        }

        #endregion
    }
}
