/*
 * A lobby row showing one player's name, type letter, map, money and ready flag, with edits sent
 * as network text messages of the form "command playerid value". Sync runs both ways. When
 * Spielerinformationen raises informationen_geändert, aktualisiere_informationen copies its values
 * into the controls. User edits write into Spielerinformationen and call sende_nachricht. The
 * kein_update flag is shared by both directions, so writing a control does not echo back as a user
 * edit, and a local update does not overwrite the control being edited.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
namespace RTRSP2.Formulare
{
    public class NetzwerkSpieler : RTRSP2.Formulare.Unterformular
    {
        public Spielerinformationen Spielerinformationen
        {
            get
            {
                return spielerinformationen;
            }
            set
            {
                spielerinformationen = value;
                
            }
        }

        /// <summary>
        /// True while one sync direction is running; every handler that would write or send checks
        /// it first.
        /// </summary>
        private bool kein_update;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox fertig;
        private System.Windows.Forms.TextBox geld;
        private System.Windows.Forms.ComboBox karte;
        private System.Windows.Forms.Label Spielertyp;
        private System.Windows.Forms.TextBox spielername;
        private Spielerinformationen spielerinformationen = new Spielerinformationen();
        /// <summary>
        /// Subscribes on the instance created by the field initializer, then seeds Karte with the
        /// combo box's designer text.
        /// </summary>
        public NetzwerkSpieler()
        {
            InitializeComponent();
            spielerinformationen.informationen_geändert += new EventHandler(spielerinformationen_informationen_geändert);
            Spielerinformationen.Karte = karte.Text;
        }
        public void spielerinformationen_informationen_geändert(Object sender,EventArgs e)
        {
            aktualisiere_informationen();
        }
        /// <summary>
        /// While the guard is set, assigning karte.Text or fertig.Checked re-enters their change
        /// handlers, which then return without sending. The type label shows the short code from
        /// nach_kürzel.
        /// </summary>
        public void aktualisiere_informationen()
        {
            if (!kein_update)
            {
                kein_update = true;
                spielername.Text = Spielerinformationen.Name;
                Spielertyp.Text = Spielerinformationen.Typ.nach_kürzel();
                karte.Text = Spielerinformationen.Karte;
                geld.Text = Spielerinformationen.Quarz.ToString();
                fertig.Checked = Spielerinformationen.Ist_bereit;
                kein_update = false;
            }
        }

        /// <summary>
        /// Collects map names from .rdm files in ./Data by cutting the extension and the directory
        /// part, so "./Data/Ebene.rdm" becomes "Ebene". The names of the files in the virtual
        /// folder /Karten are then added as well.
        /// </summary>
        private void NetzwerkSpieler_Load(object sender, EventArgs e)
        {
                  String[] dateien;
                  dateien = Directory.GetFiles("." + Path.DirectorySeparatorChar + "Data");
                  foreach (String pfad in dateien)
                  {
                        if (pfad.EndsWith(".rdm"))
                        {
                              String dateiname=pfad.Substring(0,pfad.LastIndexOf(".rdm"));
                              dateiname = dateiname.Substring(dateiname.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                              karte.Items.Add(dateiname);
                        }
                  }
                  lade_karten();
        }

        private void karte_SelectedValueChanged(object sender, EventArgs e)
        {
            if (!kein_update)
            {
                  kein_update = true;
                  Spielerinformationen.Karte = karte.Text;
                  // Sends "aendere_karte <id> <map>" after updating the local value.
                  Hauptformular.Spiel.Netzwerk.sende_nachricht("aendere_karte " + Spielerinformationen.Spielerid + " " + Spielerinformationen.Karte);
                  kein_update = false;
            }
        }

        /// <summary>
        /// The own row or an admin may edit name, ready flag and map. Money is editable only by an
        /// admin, whichever row it is.
        /// </summary>
        public void aktiviere_felder()
        {
            bool aktiv =Spielerinformationen.Spielerid == Hauptformular.Hauptmenü.Lobby.Eigene_informationen.Spielerid || Hauptformular.Hauptmenü.Lobby.Eigene_informationen.Ist_admin;
            spielername.Enabled = aktiv;
            fertig.Enabled = aktiv;
            geld.Enabled = Hauptformular.Hauptmenü.Lobby.Eigene_informationen.Ist_admin;
            karte.Enabled = aktiv;
        }

        private void spielername_TextChanged(object sender, EventArgs e)
        {
           
        }
        /// <summary>
        /// Runs on Enter or focus loss rather than on each keystroke, and does nothing if the text
        /// is unchanged. A name already in the lobby list reverts the box. Otherwise the rename is
        /// sent and stored with the guard set, so a resulting informationen_geändert skips the
        /// refresh.
        /// </summary>
        private void änder_name()
        {
            if (!kein_update && spielername.Text != Spielerinformationen.Name)
            {
                  if (Hauptformular.Hauptmenü.Lobby.Spielerliste.existiert_spieler(spielername.Text))
                  {
                        spielername.Text = Spielerinformationen.Name;
                  }
                  else
                  {
                        kein_update = true;
                        Hauptformular.Spiel.Netzwerk.sende_nachricht("umbenennen " + Spielerinformationen.Spielerid + " " + spielername.Text);
                        Spielerinformationen.Name = spielername.Text;
                        kein_update = false;
                  }
            }
        }
        private void spielername_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '\r' is the Enter key.
            if (e.KeyChar == '\r')
            {
                  änder_name();
            }
        }

        private void spielername_Leave(object sender, EventArgs e)
        {
            änder_name();
        }

        private void fertig_CheckedChanged(object sender, EventArgs e)
        {
            if (!kein_update)
            {
                kein_update = true;
                Spielerinformationen.Ist_bereit = fertig.Checked;
                // Sends "ist_bereit <id> True" or "... False" via bool.ToString.
                Hauptformular.Spiel.Netzwerk.sende_nachricht("ist_bereit " + Spielerinformationen.Spielerid + " " + fertig.Checked.ToString());
                kein_update = false;
            }
        }

        private void geld_TextChanged(object sender, EventArgs e)
        {

        }
        private void geld_Leave(object sender, EventArgs e)
        {
            geld_ändern();
        }
        /// <summary>
        /// Quarz is set and the message sent only after a successful parse. Empty or non-numeric
        /// text gives FormatException; a value above int.MaxValue, such as 99999999999, gives
        /// OverflowException. After any case, the finally rewrites the box from Quarz, so it shows
        /// the last accepted value.
        /// </summary>
        private void geld_ändern()
        {
            if (!kein_update)
            {
                kein_update = true;
                try
                {
                      Spielerinformationen.Quarz = int.Parse(geld.Text);
                      Hauptformular.Spiel.Netzwerk.sende_nachricht("geld " + Spielerinformationen.Spielerid + " " + geld.Text);
                }
                catch (FormatException)
                {
                      MessageBox.Show("Sie müssen einen Zahlenwert eingeben");
                }
                catch (OverflowException)
                {
                      MessageBox.Show("Der Zahlenwert ist zu groß");
                }
                finally
                {
                      geld.Text = Spielerinformationen.Quarz.ToString();
                }
                kein_update = false;
            }
        }

        private void geld_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits 1 to 9, 0 and Backspace reach the box, Enter commits the value, and every
            // other key is swallowed.
            if (e.KeyChar >= '1' && e.KeyChar <= '9')
            {
                  e.Handled = false;
                  return;
            }
            if (e.KeyChar == '0' || e.KeyChar == '\b')
            {
                  e.Handled = false;
                  return;
            }
            if (e.KeyChar == '\r')
            {
                geld_ändern();
                return;
            }
            e.Handled = true;
        }
        private void lade_karten()
        {
            // Adds the name of each file in the virtual folder /Karten to the map list.
            Ordner ordner = Hauptformular.Dateisystem.gehe_zu_pfad("/Karten");
            List<String> dateien = new List<string>();
            foreach (Datei datei in ordner.Dateien.Values)
            {
                  dateien.Add(datei.Name);
            }
            karte.Items.AddRange(dateien.ToArray());
        }
        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.fertig = new System.Windows.Forms.CheckBox();
            this.geld = new System.Windows.Forms.TextBox();
            this.karte = new System.Windows.Forms.ComboBox();
            this.Spielertyp = new System.Windows.Forms.Label();
            this.spielername = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // fertig
            // 
            this.fertig.AutoSize = true;
            this.fertig.Location = new System.Drawing.Point(6, 9);
            this.fertig.Name = "fertig";
            this.fertig.Size = new System.Drawing.Size(15, 14);
            this.fertig.TabIndex = 1;
            this.fertig.UseVisualStyleBackColor = true;
            this.fertig.CheckedChanged += new System.EventHandler(this.fertig_CheckedChanged);
            // 
            // geld
            // 
            this.geld.Location = new System.Drawing.Point(190, 5);
            this.geld.Name = "geld";
            this.geld.Size = new System.Drawing.Size(100, 20);
            this.geld.TabIndex = 2;
            this.geld.Text = "5000";
            this.geld.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.geld.TextChanged += new System.EventHandler(this.geld_TextChanged);
            this.geld.Leave += new System.EventHandler(this.geld_Leave);
            this.geld.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.geld_KeyPress);
            // 
            // karte
            // 
            this.karte.FormattingEnabled = true;
            this.karte.Location = new System.Drawing.Point(296, 5);
            this.karte.Name = "karte";
            this.karte.Size = new System.Drawing.Size(121, 21);
            this.karte.TabIndex = 4;
            this.karte.Text = "Map";
            this.karte.SelectedValueChanged += new System.EventHandler(this.karte_SelectedValueChanged);
            // 
            // Spielertyp
            // 
            this.Spielertyp.Location = new System.Drawing.Point(27, 3);
            this.Spielertyp.Name = "Spielertyp";
            this.Spielertyp.Size = new System.Drawing.Size(20, 23);
            this.Spielertyp.TabIndex = 5;
            this.Spielertyp.Text = "L";
            this.Spielertyp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // spielername
            // 
            this.spielername.Location = new System.Drawing.Point(53, 5);
            this.spielername.Name = "spielername";
            this.spielername.Size = new System.Drawing.Size(131, 20);
            this.spielername.TabIndex = 6;
            this.spielername.TextChanged += new System.EventHandler(this.spielername_TextChanged);
            this.spielername.Leave += new System.EventHandler(this.spielername_Leave);
            this.spielername.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.spielername_KeyPress);
            // 
            // NetzwerkSpieler
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.karte);
            this.Controls.Add(this.spielername);
            this.Controls.Add(this.Spielertyp);
            this.Controls.Add(this.geld);
            this.Controls.Add(this.fertig);
            this.Name = "NetzwerkSpieler";
            this.Size = new System.Drawing.Size(428, 36);
            this.Load += new System.EventHandler(this.NetzwerkSpieler_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
