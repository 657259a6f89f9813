/*
 * Shows host and port fields with a join button; a click copies both values to
 * Hauptformular.Spiel.Netzwerk and calls start_client, and no result is handled here.
 */
using System;
using System.Windows.Forms;

namespace RTRSP2.Formulare
{
    /// <summary>
    /// Verbindet mit einem Server. Weiter geht es in Lobby.Netzwerk_verbunden; ein Fehler beim Verbinden
    /// kommt über Netzwerk.Exception_aufgetreten, den zeigt Spiel_netzwerkbehandlung an.
    /// </summary>
    public class Netzwerkbeitreten : Unterformular
    {
        private TextBox host = new TextBox();
        internal NumericUpDown port = new NumericUpDown();
        internal Button beitreten = new Button();

        public Netzwerkbeitreten()
        {
            Label host_beschriftung = new Label();
            host_beschriftung.Text = "Host";
            host_beschriftung.SetBounds(10, 13, 40, 18);
            host.Text = "127.0.0.1";
            host.SetBounds(55, 10, 150, 20);

            Label port_beschriftung = new Label();
            port_beschriftung.Text = "Port";
            port_beschriftung.SetBounds(10, 41, 40, 18);
            // NumericUpDown has a default Maximum of 100, so Maximum must be raised before Value
            // is set, or assigning 1666 would throw ArgumentOutOfRangeException; with the default
            // Minimum of 0 the field covers the port range 0 to 65535.
            port.Maximum = 65535;
            port.Value = 1666; // der Port, auf dem Lobby.Netzwerkserver_starten den Server startet
            port.SetBounds(55, 38, 80, 20);

            beitreten.Text = "Beitreten";
            beitreten.SetBounds(55, 66, 100, 23);
            beitreten.Click += new EventHandler(beitreten_Click);

            Controls.AddRange(new Control[] { host_beschriftung, host, port_beschriftung, port, beitreten });
        }

        private void beitreten_Click(object sender, EventArgs e)
        {
            Hauptformular.Spiel.Netzwerk.Host = host.Text;
            // Value is a decimal with no decimal places by default, so the cast gives the whole
            // port number.
            Hauptformular.Spiel.Netzwerk.Port = (int)port.Value;
            Hauptformular.Spiel.Netzwerk.start_client();
        }
    }
}
