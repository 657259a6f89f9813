/*
 * Main menu control of the game. On the left is a column of buttons, panel1 shows subforms such as
 * joining a network, chat and settings, and flowLayoutPanel1 lists one NetzwerkSpieler control for
 * each lobby player. When the Lobby raises Spielerliste_geändert, that list is rebuilt. The
 * buttons add local or computer players, start a server, open the tool panel or start the game
 * through the Lobby. Player and network changes end in menü_aktivieren, which enables buttons from
 * the own player's admin flag and the network state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RTRSP2.Formulare {
    public class Hauptmenü : Unterformular {
        private bool initialisiert = false;
        private System.ComponentModel.IContainer components = null;
        private Button Karteneditor;
        private Button werkzeuge_anzeigen;
        private Button Einstellungen;
        private Button netzwerk_starten;
        private Button Netzwerk_beitreten;
        public FlowLayoutPanel flowLayoutPanel1;
        private Button button6;
        private Button computerspieler;
        private Panel panel1;
        private Button chat_öffnen;
        private Button spiel_starten;
        private Button wiederholung;
        private Button multifile_editor;
        private Panel werkzeuge;
        private Button button1;
        /// <summary>
        /// The subforms are created together with the menu, and the constructor registers three of
        /// them in Unterformulare under string keys.
        /// </summary>
        Lobby lobby = new Lobby();
        Spieleinstellungen spieleinstellungen = new Spieleinstellungen();
        Netzwerkbeitreten netzwerkbeitreten = new Netzwerkbeitreten();
        Chat chat = new Chat();

        internal Lobby Lobby {
            get { return lobby; }
            set { lobby = value; }
        }

        public Spieleinstellungen Spieleinstellungen {
            get { return spieleinstellungen; }
            set { spieleinstellungen = value; }
        }

        public Netzwerkbeitreten Netzwerkbeitreten {
            get { return netzwerkbeitreten; }
            set { netzwerkbeitreten = value; }
        }

        public Chat Chat {
            get { return chat; }
            set { chat = value; }
        }

        /// <summary>
        /// NetzwerkSpieler controls now in flowLayoutPanel1, kept so the next rebuild can detach
        /// and dispose them.
        /// </summary>
        List<NetzwerkSpieler> spielerliste_anzeige = new List<NetzwerkSpieler>();

        public Hauptmenü() {
            InitializeComponent();
            // Hands panel1, the area right of the button column, to the inherited panel field.
            panel = panel1;
            Unterformulare.Add("netzwerkbeitreten", netzwerkbeitreten);
            Unterformulare.Add("chat", chat);
            Unterformulare.Add("spieleinstellungen", spieleinstellungen);

            // Every change to the lobby's player list rebuilds the player display.
            Lobby.Spielerliste_geändert += new EventHandler(Lobby_Spielerliste_geändert);
        }

        void Lobby_Spielerliste_geändert(Object sender, EventArgs e) {
            aktualisiere_spieleranzeige();
        }

        void aktualisiere_spieleranzeige() {
            // Each old control is detached before Dispose so flowLayoutPanel1 is empty before new
            // controls are added.
            foreach (NetzwerkSpieler spieler in spielerliste_anzeige) {
                spieler.Parent = null;
                spieler.Dispose();
            }
            spielerliste_anzeige.Clear();

            foreach (Spielerinformationen info in Lobby.Spielerliste) {
                // Empty slots in the player list are skipped and get no control.
                if (info != null) {
                    NetzwerkSpieler spieler = new NetzwerkSpieler();
                    spieler.Hauptformular = Hauptformular;
                    spieler.Spielerinformationen = info;
                    // Later changes to this player's information reach the control through this
                    // subscription.
                    info.informationen_geändert += spieler.spielerinformationen_informationen_geändert;
                    spieler.aktualisiere_informationen();
                    spieler.aktiviere_felder();
                    spieler.Parent = flowLayoutPanel1;
                    spielerliste_anzeige.Add(spieler);
                }
            }
            // Enablement is re-evaluated because the start button depends on the player count.
            menü_aktivieren();
        }

        public override void netzwerkbefehle_registrieren() {
            // Order matters here. The Lobby receives the main form and the game's network before
            // it registers its own network commands, so Hauptformular must already be set when
            // this runs.
            base.netzwerkbefehle_registrieren();
            Lobby.Eigene_informationen.informationen_geändert += new EventHandler(Eingene_informationen_informationen_geändert);
            Lobby.Hauptformular = Hauptformular;
            Lobby.Netzwerk = Hauptformular.Spiel.Netzwerk;
            Lobby.netzwerkbefehle_registrieren();
        }

        void Eingene_informationen_informationen_geändert(Object sender, EventArgs e) {
            menü_aktivieren();
        }

        void menü_aktivieren() {
            // Map editor, tools and adding local or computer players are admin-only. Starting or
            // joining a network is possible only while it is not started, and chat needs a
            // connection.
            Karteneditor.Enabled = Lobby.Eigene_informationen.Ist_admin;
            werkzeuge_anzeigen.Enabled = Lobby.Eigene_informationen.Ist_admin;
            Netzwerk_beitreten.Enabled = !Hauptformular.Spiel.Netzwerk.Ist_gestartet;
            button6.Enabled = Lobby.Eigene_informationen.Ist_admin;
            computerspieler.Enabled = Lobby.Eigene_informationen.Ist_admin;
            netzwerk_starten.Enabled = !Hauptformular.Spiel.Netzwerk.Ist_gestartet;
            chat_öffnen.Enabled = Hauptformular.Spiel.Netzwerk.Ist_verbunden;
            // Starting needs admin rights and more than one entry. For example, an admin alone
            // (Anzahl 1) cannot start, but after adding a computer player (Anzahl 2) can.
            spiel_starten.Enabled = Lobby.Eigene_informationen.Ist_admin && Hauptformular.Hauptmenü.Lobby.Spielerliste.Anzahl > 1;
        }

        private void button6_Click(object sender, EventArgs e) {
            Lobby.Spielerliste.spieler_anlegen("Lokaler_Spieler", Spielertyp.Lokaler_spieler, Eigene_Informationen.standard_karte, true, Spielerinformationen.standard_quarz);
            // Sends the updated player list after the new player is added.
            Lobby.sende_mitspielerliste();
            menü_aktivieren();
        }

        private void computerspieler_Click(object sender, EventArgs e) {
            Lobby.Spielerliste.spieler_anlegen("Computerspieler", Spielertyp.Künstliche_intelligenz, Eigene_Informationen.standard_karte, true, Spielerinformationen.standard_quarz);
            Lobby.sende_mitspielerliste();
            menü_aktivieren();
        }

        private void Hauptmenü_VisibleChanged(object sender, EventArgs e) {
            // The flag makes the own player be created only the first time the menu becomes
            // visible, not on each later show.
            if (Visible && !initialisiert) {
                initialisiert = true;
                eigenen_spieler_anlegen();
            }
        }

        void eigenen_spieler_anlegen() {
            Lobby.Spielerliste.spieler_anlegen(Eigene_Informationen.standard_name, Spielertyp.Lokaler_spieler, Eigene_Informationen.standard_karte, true, Spielerinformationen.standard_quarz);
        }

        private void Netzwerk_beitreten_Click(object sender, EventArgs e) {
            unterformular_anzeigen(Netzwerkbeitreten);
            menü_aktivieren();
        }

        private void chat_öffnen_Click(object sender, EventArgs e) {
            unterformular_anzeigen(chat);
        }

        private void Hauptmenü_Load(object sender, EventArgs e) {
            menü_aktivieren();
        }

        private void spiel_starten_Click(object sender, EventArgs e) {
            // Short-circuit: if everyone is ready, no dialog appears; otherwise the game starts
            // only when the user answers Yes.
            if (Lobby.sind_alle_spieler_bereit() || MessageBox.Show("Nicht alle Spieler sind bereit, soll dass Spiel trotzdem gestartet werden?", "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                Lobby.starte_spiel();
            }
        }

        private void netzwerk_starten_Click(object sender, EventArgs e) {
            Lobby.Netzwerkserver_starten();
            menü_aktivieren();
            // Chat is shown so the status line written next is visible.
            unterformular_anzeigen(chat);
            Chat.neue_chatzeile("Server gestartet");
        }

        public void zurücksetzen() {
            Lobby.zurücksetzen();
            // Adds the own player again after the lobby reset, as on first display.
            eigenen_spieler_anlegen();
        }

        private void Karteneditor_Click(object sender, EventArgs e) {
            Hauptformular.unterformular_anzeigen(Hauptformular.Karteneditor);
        }

        private void wiederholung_Click(object sender, EventArgs e) {
            Hauptformular.unterformular_anzeigen(Hauptformular.Wiederholung);
        }

        private void multifile_editor_Click(object sender, EventArgs e) {
            Hauptformular.unterformular_anzeigen(Hauptformular.Multifile_Editor);
        }

        private void tools_Click(object sender, EventArgs e) {
            werkzeuge.Visible = !werkzeuge.Visible;
            if (werkzeuge.Visible) {
                // The flat style marks the toggle as pressed while the panel is open. Focus moves
                // into the panel so the Escape handler shared by its three buttons receives key
                // presses.
                werkzeuge_anzeigen.FlatStyle = FlatStyle.Flat;
                Karteneditor.Focus();
            }
            else {
                werkzeuge_anzeigen.FlatStyle = FlatStyle.Standard;
            }
        }

        private void Einstellungen_Click(object sender, EventArgs e) {
            unterformular_anzeigen(Spieleinstellungen);
        }

        private void wiederholung_KeyDown(object sender, KeyEventArgs e) {
            // Escape on any of the three tool buttons closes the panel.
            if (e.KeyCode == Keys.Escape) {
                schließe_werkzeuge();
            }
        }

        void schließe_werkzeuge() {
            werkzeuge.Visible = false;
            werkzeuge_anzeigen.FlatStyle = FlatStyle.Standard;
            // Focus returns to the toggle button because the focused tool button is now hidden.
            werkzeuge_anzeigen.Focus();
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.Karteneditor = new System.Windows.Forms.Button();
            this.werkzeuge_anzeigen = new System.Windows.Forms.Button();
            this.Einstellungen = new System.Windows.Forms.Button();
            this.netzwerk_starten = new System.Windows.Forms.Button();
            this.Netzwerk_beitreten = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.button6 = new System.Windows.Forms.Button();
            this.computerspieler = new System.Windows.Forms.Button();
            this.wiederholung = new System.Windows.Forms.Button();
            this.multifile_editor = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chat_öffnen = new System.Windows.Forms.Button();
            this.spiel_starten = new System.Windows.Forms.Button();
            this.werkzeuge = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.werkzeuge.SuspendLayout();
            this.SuspendLayout();
            // 
            // Karteneditor
            // 
            this.Karteneditor.Location = new System.Drawing.Point(13, 3);
            this.Karteneditor.Name = "Karteneditor";
            this.Karteneditor.Size = new System.Drawing.Size(122, 23);
            this.Karteneditor.TabIndex = 0;
            this.Karteneditor.Text = "Karteneditor";
            this.Karteneditor.UseVisualStyleBackColor = true;
            this.Karteneditor.Click += new System.EventHandler(this.Karteneditor_Click);
            this.Karteneditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wiederholung_KeyDown);
            // 
            // werkzeuge_anzeigen
            // 
            this.werkzeuge_anzeigen.Location = new System.Drawing.Point(3, 36);
            this.werkzeuge_anzeigen.Name = "werkzeuge_anzeigen";
            this.werkzeuge_anzeigen.Size = new System.Drawing.Size(122, 23);
            this.werkzeuge_anzeigen.TabIndex = 2;
            this.werkzeuge_anzeigen.Text = "Werkzeuge";
            this.werkzeuge_anzeigen.UseVisualStyleBackColor = true;
            this.werkzeuge_anzeigen.Click += new System.EventHandler(this.tools_Click);
            // 
            // Einstellungen
            // 
            this.Einstellungen.Location = new System.Drawing.Point(3, 123);
            this.Einstellungen.Name = "Einstellungen";
            this.Einstellungen.Size = new System.Drawing.Size(122, 23);
            this.Einstellungen.TabIndex = 5;
            this.Einstellungen.Text = "Einstellungen";
            this.Einstellungen.UseVisualStyleBackColor = true;
            this.Einstellungen.Click += new System.EventHandler(this.Einstellungen_Click);
            // 
            // netzwerk_starten
            // 
            this.netzwerk_starten.Location = new System.Drawing.Point(3, 65);
            this.netzwerk_starten.Name = "netzwerk_starten";
            this.netzwerk_starten.Size = new System.Drawing.Size(122, 23);
            this.netzwerk_starten.TabIndex = 3;
            this.netzwerk_starten.Text = "Netzwerk starten";
            this.netzwerk_starten.UseVisualStyleBackColor = true;
            this.netzwerk_starten.Click += new System.EventHandler(this.netzwerk_starten_Click);
            // 
            // Netzwerk_beitreten
            // 
            this.Netzwerk_beitreten.Location = new System.Drawing.Point(3, 94);
            this.Netzwerk_beitreten.Name = "Netzwerk_beitreten";
            this.Netzwerk_beitreten.Size = new System.Drawing.Size(122, 23);
            this.Netzwerk_beitreten.TabIndex = 4;
            this.Netzwerk_beitreten.Text = "Netzwerk beitreten";
            this.Netzwerk_beitreten.UseVisualStyleBackColor = true;
            this.Netzwerk_beitreten.Click += new System.EventHandler(this.Netzwerk_beitreten_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 268);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(685, 170);
            this.flowLayoutPanel1.TabIndex = 6;
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(3, 152);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(122, 23);
            this.button6.TabIndex = 6;
            this.button6.Text = "Neuer lokaler Spieler";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // computerspieler
            // 
            this.computerspieler.Location = new System.Drawing.Point(3, 239);
            this.computerspieler.Name = "computerspieler";
            this.computerspieler.Size = new System.Drawing.Size(122, 23);
            this.computerspieler.TabIndex = 14;
            this.computerspieler.Text = "Neuer Computerspieler";
            this.computerspieler.UseVisualStyleBackColor = true;
            this.computerspieler.Click += new System.EventHandler(this.computerspieler_Click);
            // 
            // wiederholung
            // 
            this.wiederholung.Location = new System.Drawing.Point(13, 61);
            this.wiederholung.Name = "wiederholung";
            this.wiederholung.Size = new System.Drawing.Size(122, 23);
            this.wiederholung.TabIndex = 2;
            this.wiederholung.Text = "Wiederholung";
            this.wiederholung.UseVisualStyleBackColor = true;
            this.wiederholung.Click += new System.EventHandler(this.wiederholung_Click);
            this.wiederholung.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wiederholung_KeyDown);
            // 
            // multifile_editor
            // 
            this.multifile_editor.Location = new System.Drawing.Point(13, 32);
            this.multifile_editor.Name = "multifile_editor";
            this.multifile_editor.Size = new System.Drawing.Size(122, 23);
            this.multifile_editor.TabIndex = 1;
            this.multifile_editor.Text = "Multifile Editor";
            this.multifile_editor.UseVisualStyleBackColor = true;
            this.multifile_editor.Click += new System.EventHandler(this.multifile_editor_Click);
            this.multifile_editor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wiederholung_KeyDown);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(144, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(544, 228);
            this.panel1.TabIndex = 8;
            // 
            // chat_öffnen
            // 
            this.chat_öffnen.Location = new System.Drawing.Point(3, 181);
            this.chat_öffnen.Name = "chat_öffnen";
            this.chat_öffnen.Size = new System.Drawing.Size(122, 23);
            this.chat_öffnen.TabIndex = 7;
            this.chat_öffnen.Text = "Chat";
            this.chat_öffnen.UseVisualStyleBackColor = true;
            this.chat_öffnen.Click += new System.EventHandler(this.chat_öffnen_Click);
            // 
            // spiel_starten
            // 
            this.spiel_starten.Location = new System.Drawing.Point(3, 210);
            this.spiel_starten.Name = "spiel_starten";
            this.spiel_starten.Size = new System.Drawing.Size(122, 23);
            this.spiel_starten.TabIndex = 8;
            this.spiel_starten.Text = "Spiel starten";
            this.spiel_starten.UseVisualStyleBackColor = true;
            this.spiel_starten.Click += new System.EventHandler(this.spiel_starten_Click);
            // 
            // werkzeuge
            // 
            this.werkzeuge.Controls.Add(this.wiederholung);
            this.werkzeuge.Controls.Add(this.multifile_editor);
            this.werkzeuge.Controls.Add(this.Karteneditor);
            this.werkzeuge.Location = new System.Drawing.Point(131, 36);
            this.werkzeuge.Name = "werkzeuge";
            this.werkzeuge.Size = new System.Drawing.Size(156, 110);
            this.werkzeuge.TabIndex = 13;
            this.werkzeuge.Visible = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(3, 7);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(122, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Neues Spiel";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // Hauptmenü
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.werkzeuge);
            this.Controls.Add(this.spiel_starten);
            this.Controls.Add(this.chat_öffnen);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.computerspieler);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.Netzwerk_beitreten);
            this.Controls.Add(this.netzwerk_starten);
            this.Controls.Add(this.Einstellungen);
            this.Controls.Add(this.werkzeuge_anzeigen);
            this.Name = "Hauptmenü";
            this.Size = new System.Drawing.Size(702, 441);
            this.Load += new System.EventHandler(this.Hauptmenü_Load);
            this.VisibleChanged += new System.EventHandler(this.Hauptmenü_VisibleChanged);
            this.werkzeuge.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
