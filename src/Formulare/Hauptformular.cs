using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RTRSP2.Formulare.Multifileeditor;

namespace RTRSP2.Formulare
{
    /// <summary>
    /// The main window shows exactly one Unterformular at a time inside panel1.
    /// </summary>
    public class Hauptformular : Form
    {
        //Die einzelnen Betriebssystemteile des Spiels:
        #region Formular

        /// <summary>
        /// Eine Liste aller Unterformulare, die zum Spielbetrieb angezeigt werden.
        /// </summary>
        private Dictionary<string, Unterformular> unterformulare = new Dictionary<string, Unterformular>();

        /// <summary>
        /// Das Unterformular, das in der Hauptanwendung angezeigt wird.
        /// </summary>
        private Unterformular unterformular;

        public Kontainer Dateisystem
        {
            get { return dateisystem; }
            set { dateisystem = value; }
        }

        public Dictionary<string, Unterformular> Unterformulare
        {
            get { return unterformulare; }
            set { unterformulare = value; }
        }

        public Unterformular Unterformular
        {
            get { return unterformular; }
            set { unterformular = value; }
        }

        public Karteneigenschaften Karteneigenschaften
        {
            get { return karteneigenschaften; }
            set { karteneigenschaften = value; }
        }

        public Karteneditor Karteneditor
        {
            get { return karteneditor; }
            set { karteneditor = value; }
        }

        public Wiederholung Wiederholung
        {
            get { return wiederholung; }
            set { wiederholung = value; }
        }

        public Multifile_Editor Multifile_Editor
        {
            get { return multifile_editor; }
            set { multifile_editor = value; }
        }

        public Nächster_Spieler Nächster_Spieler
        {
            get { return nächster_Spieler; }
            set { nächster_Spieler = value; }
        }

        public Spielformular Spielformular
        {
            get { return spielformular; }
            set { spielformular = value; }
        }

        public Spiel Spiel
        {
            get { return spiel; }
            set { spiel = value; }
        }

        public Hauptmenü Hauptmenü
        {
            get { return hauptmenü; }
            set { hauptmenü = value; }
        }

        #endregion

        #region Formular

        #region Variablen

        /// <summary>
        /// Die Klasse, die den MultiFile-Bereich verwaltet und seine Zugriffsmethoden anbietet.
        /// </summary>
        private Kontainer dateisystem = new Kontainer("./Data/");

        /// <summary>
        /// Das Unterformular «Karteneigenschaften», das im Hauptformular angezeigt werden kann.
        /// </summary>
        private Formulare.Karteneigenschaften karteneigenschaften = new Karteneigenschaften();

        /// <summary>
        /// Das Unterformular «Karteneditor», das im Hauptformular angezeigt werden kann.
        /// </summary>
        private Formulare.Karteneditor karteneditor = new Karteneditor();

        /// <summary>
        /// Das Unterformular «Wiederholung», das im Hauptformular angezeigt werden kann.
        /// </summary>
        private Formulare.Wiederholung wiederholung = new Wiederholung();

        /// <summary>
        /// Das Unterformular «Multifile_Editor», das im Hauptformular angezeigt werden kann.
        /// </summary>
        private Multifileeditor.Multifile_Editor multifile_editor = new Multifileeditor.Multifile_Editor();

        /// <summary>
        /// Das Unterformular «Hauptmenü», das im Hauptformular angezeigt werden kann.
        /// </summary>
        private Formulare.Hauptmenü hauptmenü = new Formulare.Hauptmenü();

        /// <summary>
        /// Das Unterformular «Nächster Spieler», das im Hauptformular angezeigt werden kann.
        /// </summary>
        private Formulare.Nächster_Spieler nächster_Spieler = new Formulare.Nächster_Spieler();

        /// <summary>
        /// Das Unterformular «Spielformular», das im Hauptformular angezeigt werden kann.
        /// </summary>
        private Formulare.Spielformular spielformular = new Formulare.Spielformular();

        /// <summary>
        /// Die Spiellogikklasse, die alles Spielspezifische enthält.
        /// </summary>
        private Spiel spiel = new Spiel();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;

        #endregion

        /// <summary>
        /// Initialisiert das Hauptformular und legt die einzelnen Unterformulare fest.
        /// </summary>
        public Hauptformular()
        {
            //wird für das Layout des Formulars benötigt
            InitializeComponent();

            // The keys are names used to look up the forms. Adding a duplicate key throws
            // ArgumentException.
            Unterformulare.Add("Hauptmenü", Hauptmenü);
            Unterformulare.Add("Spielformular", Spielformular);
            Unterformulare.Add("Nächster_Spieler", Nächster_Spieler);
            Unterformulare.Add("Karteneditor", Karteneditor);
            Unterformulare.Add("Karteneigenschaften", Karteneigenschaften);
            Unterformulare.Add("Wiederholung", Wiederholung);
            Unterformulare.Add("Multifile_Editor", Multifile_Editor);

            // Each subform gets its back reference before it registers its network commands.
            foreach (Unterformular uf in Unterformulare.Values)
            {
                uf.Hauptformular = this;
                uf.netzwerkbefehle_registrieren();
            }

            // The main menu is the start screen.
            unterformular_anzeigen(Hauptmenü);
        }

        private void Hauptformular_Load(object sender, EventArgs e)
        {
            
        }

        public void unterformular_anzeigen(Unterformular form)
        {
            // The previous subform is hidden and detached, so panel1 only ever holds one.
            if (unterformular != null)
            {
                unterformular.Visible = false;
                unterformular.Parent = null;
            }
            unterformular = form;      
            // Passing null leaves the panel empty.
            if (form != null)
            {
                unterformular.BorderStyle = BorderStyle.None;
                unterformular.Parent = panel1;
                // The size is copied by hand here and in Hauptformular_Resize, because the subform
                // is neither docked nor anchored.
                unterformular.Size = panel1.Size;
                unterformular.Visible = true;
            }
        }

        private void Hauptformular_Resize(object sender, EventArgs e)
        {
            if (unterformular != null)
            {
                unterformular.Size = panel1.Size;
            }
        }

        #endregion

        private void Hauptformular_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A server shuts down the whole session. A client only reports that it is leaving,
            // with its own player id.
            if (Spiel.Netzwerk.Ist_server)
                Spiel.Netzwerk.sende_nachricht("beende_server");
            else
                Spiel.Netzwerk.sende_nachricht("beende_spiel " + hauptmenü.Lobby.Eigene_informationen.Spielerid);

            // warte 1 Sekunde und schiebe alle restlichen Nachrichten
            System.Threading.Thread.Sleep(1000);

            Spiel.Netzwerk.beende_thread();

            // Raised only after the network thread has ended.
            if (Schließen != null)
                Schließen(this, new EventArgs());
        }

        /// <summary>
        /// Wird ausgelöst, wenn das Hauptformular geschlossen wird.
        /// </summary>
        public event EventHandler Schließen;

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(782, 507);
            this.panel1.TabIndex = 0;
            // 
            // Hauptformular
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(782, 507);
            this.Controls.Add(this.panel1);
            this.Name = "Hauptformular";
            this.Text = "Hauptformular";
            this.Load += new System.EventHandler(this.Hauptformular_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Hauptformular_FormClosed);
            this.Resize += new System.EventHandler(this.Hauptformular_Resize);
            this.ResumeLayout(false);

        }
    }
}
