/*
 * Panel shown between turns. When the game logic reports a new current player, it writes that
 * player's name into the label, may disable OK while it waits for a remote confirmation, and then
 * puts itself on screen. OK or the second button returns to the game form and starts its
 * animation. aktiviere_ok_knopf re-enables OK from any thread.
 */
using System;
using System.Windows.Forms;
using RTRSP2;

namespace RTRSP2.Formulare
{
    public partial class Nächster_Spieler : Unterformular
    {
        public Nächster_Spieler()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Switches to the game form before redrawing it and starting the animation;
        /// trotzdem_ok_Click takes the same path but skips aktualisiere_form.
        /// </summary>
        private void ok_Click(object sender, EventArgs e)
        {
            // ok - Knopf wurde geklickt, Unterformular wechseln
            Hauptformular.unterformular_anzeigen(Hauptformular.Spielformular);
            // Level zeichnen
            Hauptformular.Spielformular.aktualisiere_form();

            Hauptformular.Spielformular.animieren();
        }
        public override void netzwerkbefehle_registrieren()
        {
            base.netzwerkbefehle_registrieren();
            // Each call adds one more handler, so it must run once per instance or the panel
            // reacts several times to each change of player.
            Hauptformular.Spiel.Spiellogik.Aktueller_Spieler_geändert += Spiellogik_Aktueller_Spieler_geändert;
        }

        private void Spiellogik_Aktueller_Spieler_geändert(object sender, EventArgs e)
        {
            // Name des nächsten Spieler einsetzen
            spielername.Text = "Der Spieler " + Hauptformular.Spiel.Spiellogik.Aktueller_spieler.Spielerinformationen.Name + " kann die Runde beginnen"; 

            // OK is disabled only if every local player is done, the network is connected and the
            // list holds a non-null player that is not local from this side's view; nothing here
            // enables it again.
            if (Hauptformular.Spiel.Spiellogik.sind_alle_lokalen_spieler_fertig() && Hauptformular.Spiel.Netzwerk.Ist_verbunden
                && Hauptformular.Spiel.Spiellogik.Spielerliste.Exists(s => s != null && !s.ist_lokaler_spieler(Hauptformular.Spiel.Ist_server)))
            {
                // ok - Knopf nicht aktivieren und auf externes OK warten
                ok.Enabled = false;
            }
            // Übergangsformular anzeigen.
            Hauptformular.unterformular_anzeigen(Hauptformular.Nächster_Spieler);
        }
        private delegate void cb_aktiviere_ok_knopf();
        /// <summary>
        /// From another thread, Invoke runs this same method again on the control's thread, where
        /// InvokeRequired is false and the button can be enabled.
        /// </summary>
        public void aktiviere_ok_knopf()
        {
            // bei Nutzung des Threads invoken
            if (this.InvokeRequired)
            {
                // von diesem Thread aufgerufen
                this.Invoke(new cb_aktiviere_ok_knopf(aktiviere_ok_knopf));
            }
            else
            {
                // vom Haupthread aufgerufen 
                ok.Enabled = true;
            }
        }

        private void trotzdem_ok_Click(object sender, EventArgs e)
        {
            Hauptformular.unterformular_anzeigen(Hauptformular.Spielformular);
            Hauptformular.Spielformular.animieren();
        }

        private void Nächster_Spieler_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                ok.Focus();
            }
        }

        private void Nächster_Spieler_Load(object sender, EventArgs e)
        {
            ok.Focus();
        }
    }
}
