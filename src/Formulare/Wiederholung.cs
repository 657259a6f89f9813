/*
 * A replay viewer. The first load builds a standalone Spiel with a single Spieler and keeps it for
 * later loads. The chosen file goes into that player's Wiederholungen. If the first recorded
 * action is a Karte_laden_Aktion, its map is shown centred. "Nächste Runde" reads recorded actions
 * up to the next end-of-round action and executes only that one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace RTRSP2.Formulare
{
    public class Wiederholung : Unterformular
    {
        private Spiel Spiel;
        private System.ComponentModel.IContainer components;
        private DirectX_Spielfeld spielfeld;
        private System.Windows.Forms.Button nächste_runde;
        private System.Windows.Forms.Button wiederholung_laden;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;

        public Wiederholung()
        {
            InitializeComponent();
        }

        private void nächste_runde_Click(object sender, EventArgs e)
        {
            // Does nothing until a replay has been loaded.
            if (Spiel == null)
                return;
            Aktion aktion = Wiederholungen.nächste_aktion();
            // Stops at an end-of-round action or at null when the recording is exhausted. Actions
            // read before the end of round are skipped, not executed.
            while (!(aktion is Ende_der_Runde_Aktion) && aktion!=null)
            {
                aktion = Wiederholungen.nächste_aktion();
            }
            if (aktion != null && aktion is Ende_der_Runde_Aktion)
            {
                aktion.ausführen();
            }
            spielfeld.Refresh();
        }

        /// <summary>
        /// Resolved through the current player on each access, so Spiel must be non-null.
        /// </summary>
        internal Wiederholungen Wiederholungen
        {
            get
            {
                return Spiel.Spiellogik.Aktueller_spieler.Wiederholungen;
            }
        }

        private void wiederholung_laden_Click(object sender, EventArgs e)
        {
            if (Spiel == null)
            {
                // The file system, the playing field link and the image-loading handler are set
                // before both initialisations. The player is added and made current before its map
                // is taken.
                Spiel = new Spiel();
                Spiel.Dateisystem = Hauptformular.Dateisystem;
                spielfeld.Spiel = Spiel;
                Spiel.Grafikliste.Bild_laden += new EventHandler<Grafikliste.Bildladen_ereignis_args>(spielfeld.Grafikliste_Bild_laden);
                Spiel.Spiellogik.initialisieren();
                Spiel.initialisieren();
                Spiel.Spiellogik.Spielerliste.Add(new Spieler(Spiel.Spiellogik));
                Spiel.Spiellogik.Aktueller_spieler = Spiel.Spiellogik.Spielerliste[0];
                Spiel.Aktuelle_karte = Spiel.Spiellogik.Aktueller_spieler.Karte;
            }
            // A cancelled dialog leaves the created Spiel in place but loads nothing.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                  Wiederholungen.laden(openFileDialog1.FileName);
                  Aktion aktion=Wiederholungen.nächste_aktion();
                  if(aktion is Karte_laden_Aktion)
                  {
                        Spiel.Spiellogik.Aktueller_spieler.Karte = ((Karte_laden_Aktion)aktion).hole_karte();
                        Spiel.Aktuelle_karte = Spiel.Spiellogik.Aktueller_spieler.Karte;
                        // Centres on half the map size; a 64 by 48 map gives (32, 24).
                        spielfeld.Mittelpunkt = new Vector(Spiel.Aktuelle_karte.Größe) * 0.5f;
                  }
                  spielfeld.Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            Vector vector1 = new Vector();
            this.spielfeld = new DirectX_Spielfeld();
            this.nächste_runde = new System.Windows.Forms.Button();
            this.wiederholung_laden = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // spielfeld
            // 
            this.spielfeld.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.spielfeld.Factor_fenster_größe = 1F;
            this.spielfeld.Feld_größe = 32;
            this.spielfeld.Fenster_position = new System.Drawing.Point(0, 0);
            this.spielfeld.Location = new System.Drawing.Point(3, 3);
            this.spielfeld.Maximal_angezeigte_Nachrichten = 0;
            vector1.X = 45.73438F;
            vector1.Y = 7.203125F;
            this.spielfeld.Mittelpunkt = vector1;
            this.spielfeld.Name = "spielfeld";
            this.spielfeld.Size = new System.Drawing.Size(578, 366);
            this.spielfeld.Spiel = null;
            this.spielfeld.TabIndex = 0;
            this.spielfeld.Verschieben = System.Windows.Forms.MouseButtons.Left;
            // 
            // nächste_runde
            // 
            this.nächste_runde.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nächste_runde.Location = new System.Drawing.Point(454, 373);
            this.nächste_runde.Name = "nächste_runde";
            this.nächste_runde.Size = new System.Drawing.Size(127, 23);
            this.nächste_runde.TabIndex = 1;
            this.nächste_runde.Text = "Nächste Runde";
            this.nächste_runde.UseVisualStyleBackColor = true;
            this.nächste_runde.Click += new System.EventHandler(this.nächste_runde_Click);
            // 
            // wiederholung_laden
            // 
            this.wiederholung_laden.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.wiederholung_laden.Location = new System.Drawing.Point(3, 373);
            this.wiederholung_laden.Name = "wiederholung_laden";
            this.wiederholung_laden.Size = new System.Drawing.Size(127, 23);
            this.wiederholung_laden.TabIndex = 2;
            this.wiederholung_laden.Text = "Wiederholung Laden";
            this.wiederholung_laden.UseVisualStyleBackColor = true;
            this.wiederholung_laden.Click += new System.EventHandler(this.wiederholung_laden_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // Wiederholung
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wiederholung_laden);
            this.Controls.Add(this.nächste_runde);
            this.Controls.Add(this.spielfeld);
            this.Name = "Wiederholung";
            this.Size = new System.Drawing.Size(593, 399);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
