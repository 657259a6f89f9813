/*
 * A panel for game settings that mirrors Spielinformationen both ways. The settings are team play,
 * shared income, shared attacks, whether main buildings are buildable, and the starting count of
 * main buildings. A user change writes the value into Spielinformationen and sends
 * "spieleinstellung <setting> <value>". When Spielinformationen raises Werte_geändert,
 * aktualisieren copies every value back into the controls. netzwerkbefehle_registrieren hooks that
 * event and does the first refresh, so values shown before it runs are the designer defaults.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RTRSP2.Formulare
{
    public class Spieleinstellungen : RTRSP2.Formulare.Unterformular
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox Teamspiel;
        private System.Windows.Forms.CheckBox Gemeinsames_Einkommen;
        private System.Windows.Forms.CheckBox Haupthäuser_baubar;
        private System.Windows.Forms.CheckBox Gemeinsame_Angriffe;
        private System.Windows.Forms.TextBox Anzahl_Haupthäuser;

        public Spieleinstellungen()
        {
            InitializeComponent();
            // Teamspiel starts unchecked, so this disables the two team-only boxes from the start.
            aktualisiere_teamspiel();
        }
        /// <summary>
        /// Set during aktualisieren so the CheckedChanged events raised by assigning Checked
        /// neither write back nor resend.
        /// </summary>
        bool nicht_aktualisieren;
        public override void netzwerkbefehle_registrieren()
        {
            base.netzwerkbefehle_registrieren();
            Hauptformular.Spiel.Spiellogik.Spielinformationen.Werte_geändert += new EventHandler(Spielinformationen_Werte_geändert);
            aktualisieren();
        }

        void Spielinformationen_Werte_geändert(object sender, EventArgs e)
        {
            aktualisieren();
        }
        void aktualisieren()
        {
            nicht_aktualisieren = true;
            Spielinformationen spielinformationen = Hauptformular.Spiel.Spiellogik.Spielinformationen;
            Haupthäuser_baubar.Checked = spielinformationen.Haupthäuser_baubar;
            Gemeinsame_Angriffe.Checked = spielinformationen.Gemeinsame_Angriffe;
            Gemeinsames_Einkommen.Checked = spielinformationen.Gemeinsames_Geld;
            Teamspiel.Checked = spielinformationen.Teamspiel;
            // The designer leaves the track bar at its default range of 0 to 10. Assigning a count
            // outside the range throws ArgumentOutOfRangeException.
            trackBar1.Value = spielinformationen.Anzahl_Haupthäuser;
            Anzahl_Haupthäuser.Text = spielinformationen.Anzahl_Haupthäuser.ToString();
            nicht_aktualisieren = false;
        }

        private void Teamspiel_CheckedChanged(object sender, EventArgs e)
        {
            if(!nicht_aktualisieren)
            {
                  Hauptformular.Spiel.Spiellogik.Spielinformationen.Teamspiel=Teamspiel.Checked;
                  Hauptformular.Spiel.Netzwerk.sende_nachricht("spieleinstellung Teamspiel " + Teamspiel.Checked.ToString());
            }
            // Outside the guard, so the dependent boxes follow both user clicks and remote
            // updates.
            aktualisiere_teamspiel();
        }
        void aktualisiere_teamspiel()
        {
            Gemeinsame_Angriffe.Enabled = Teamspiel.Checked;
            Gemeinsames_Einkommen.Enabled = Teamspiel.Checked;
        }

        /// <summary>
        /// Scroll fires only for user moves, not for the Value assignment in aktualisieren. The
        /// text box beside it is disabled and only displays the count.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            if (!nicht_aktualisieren)
            {
                
                Anzahl_Haupthäuser.Text = trackBar1.Value.ToString();
                Hauptformular.Spiel.Spiellogik.Spielinformationen.Anzahl_Haupthäuser = trackBar1.Value;
                Hauptformular.Spiel.Netzwerk.sende_nachricht("spieleinstellung Anzahl_Haupthäuser " + trackBar1.Value.ToString());
            }
        }

        private void Haupthäuser_baubar_CheckedChanged(object sender, EventArgs e)
        {
            if (!nicht_aktualisieren)
            {
                Hauptformular.Spiel.Spiellogik.Spielinformationen.Haupthäuser_baubar = Haupthäuser_baubar.Checked;
                // The setting name in the message matches the Spielinformationen property name.
                Hauptformular.Spiel.Netzwerk.sende_nachricht("spieleinstellung Haupthäuser_baubar " + Haupthäuser_baubar.Checked.ToString());
            }
        }

        private void Gemeinsames_Einkommen_CheckedChanged(object sender, EventArgs e)
        {
            if (!nicht_aktualisieren)
            {
                // The box is named Gemeinsames_Einkommen, but the setting and message use
                // Gemeinsames_Geld.
                Hauptformular.Spiel.Spiellogik.Spielinformationen.Gemeinsames_Geld = Gemeinsames_Einkommen.Checked;
                Hauptformular.Spiel.Netzwerk.sende_nachricht("spieleinstellung Gemeinsames_Geld " + Gemeinsames_Einkommen.Checked.ToString());
            }
        }

        private void Gemeinsame_Angriffe_CheckedChanged(object sender, EventArgs e)
        {
            if (!nicht_aktualisieren)
            {
                Hauptformular.Spiel.Spiellogik.Spielinformationen.Gemeinsame_Angriffe = Gemeinsame_Angriffe.Checked;
                // Only reachable while Teamspiel is checked, since aktualisiere_teamspiel disables
                // this box otherwise.
                Hauptformular.Spiel.Netzwerk.sende_nachricht("spieleinstellung Gemeinsame_Angriffe " + Gemeinsame_Angriffe.Checked.ToString());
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
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.Teamspiel = new System.Windows.Forms.CheckBox();
            this.Gemeinsames_Einkommen = new System.Windows.Forms.CheckBox();
            this.Haupthäuser_baubar = new System.Windows.Forms.CheckBox();
            this.Gemeinsame_Angriffe = new System.Windows.Forms.CheckBox();
            this.Anzahl_Haupthäuser = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // trackBar1
            // 
            this.trackBar1.Location = new System.Drawing.Point(181, 3);
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(134, 45);
            this.trackBar1.TabIndex = 0;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Anzahl Haupthäuser zu Beginn";
            // 
            // Teamspiel
            // 
            this.Teamspiel.AutoSize = true;
            this.Teamspiel.Location = new System.Drawing.Point(25, 83);
            this.Teamspiel.Name = "Teamspiel";
            this.Teamspiel.Size = new System.Drawing.Size(74, 17);
            this.Teamspiel.TabIndex = 2;
            this.Teamspiel.Text = "Teamspiel";
            this.Teamspiel.UseVisualStyleBackColor = true;
            this.Teamspiel.CheckedChanged += new System.EventHandler(this.Teamspiel_CheckedChanged);
            // 
            // Gemeinsames_Einkommen
            // 
            this.Gemeinsames_Einkommen.AutoSize = true;
            this.Gemeinsames_Einkommen.Location = new System.Drawing.Point(51, 106);
            this.Gemeinsames_Einkommen.Name = "Gemeinsames_Einkommen";
            this.Gemeinsames_Einkommen.Size = new System.Drawing.Size(150, 17);
            this.Gemeinsames_Einkommen.TabIndex = 3;
            this.Gemeinsames_Einkommen.Text = "Gemeinsames Einkommen";
            this.Gemeinsames_Einkommen.UseVisualStyleBackColor = true;
            this.Gemeinsames_Einkommen.CheckedChanged += new System.EventHandler(this.Gemeinsames_Einkommen_CheckedChanged);
            // 
            // Haupthäuser_baubar
            // 
            this.Haupthäuser_baubar.AutoSize = true;
            this.Haupthäuser_baubar.Location = new System.Drawing.Point(25, 60);
            this.Haupthäuser_baubar.Name = "Haupthäuser_baubar";
            this.Haupthäuser_baubar.Size = new System.Drawing.Size(123, 17);
            this.Haupthäuser_baubar.TabIndex = 4;
            this.Haupthäuser_baubar.Text = "Haupthäuser baubar";
            this.Haupthäuser_baubar.UseVisualStyleBackColor = true;
            this.Haupthäuser_baubar.CheckedChanged += new System.EventHandler(this.Haupthäuser_baubar_CheckedChanged);
            // 
            // Gemeinsame_Angriffe
            // 
            this.Gemeinsame_Angriffe.AutoSize = true;
            this.Gemeinsame_Angriffe.Location = new System.Drawing.Point(51, 129);
            this.Gemeinsame_Angriffe.Name = "Gemeinsame_Angriffe";
            this.Gemeinsame_Angriffe.Size = new System.Drawing.Size(126, 17);
            this.Gemeinsame_Angriffe.TabIndex = 5;
            this.Gemeinsame_Angriffe.Text = "Gemeinsame Angriffe";
            this.Gemeinsame_Angriffe.UseVisualStyleBackColor = true;
            this.Gemeinsame_Angriffe.CheckedChanged += new System.EventHandler(this.Gemeinsame_Angriffe_CheckedChanged);
            // 
            // Anzahl_Haupthäuser
            // 
            this.Anzahl_Haupthäuser.BackColor = System.Drawing.SystemColors.Control;
            this.Anzahl_Haupthäuser.Enabled = false;
            this.Anzahl_Haupthäuser.Location = new System.Drawing.Point(321, 11);
            this.Anzahl_Haupthäuser.Name = "Anzahl_Haupthäuser";
            this.Anzahl_Haupthäuser.Size = new System.Drawing.Size(43, 20);
            this.Anzahl_Haupthäuser.TabIndex = 6;
            this.Anzahl_Haupthäuser.Text = "0";
            this.Anzahl_Haupthäuser.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Spieleinstellungen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Anzahl_Haupthäuser);
            this.Controls.Add(this.Gemeinsame_Angriffe);
            this.Controls.Add(this.Haupthäuser_baubar);
            this.Controls.Add(this.Gemeinsames_Einkommen);
            this.Controls.Add(this.Teamspiel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.trackBar1);
            this.Name = "Spieleinstellungen";
            this.Size = new System.Drawing.Size(549, 227);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
