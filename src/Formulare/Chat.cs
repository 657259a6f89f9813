/*
 * Builds a chat panel: a read-only history above a bottom row with an input box and a send button.
 * Sending by button or Enter passes the text with the prefix "chat " to sende_nachricht and clears
 * the input, while neue_chatzeile appends received lines.
 */
using System;
using System.Windows.Forms;

namespace RTRSP2.Formulare
{
    /// <summary>
    /// Zeigt die Chatzeilen und schickt, was der Benutzer schreibt, als "chat <text>" an die anderen.
    /// </summary>
    public class Chat : Unterformular
    {
        private TextBox verlauf = new TextBox();
        private TextBox eingabe = new TextBox();
        private Button senden = new Button();

        public Chat()
        {
            verlauf.Multiline = true;
            verlauf.ReadOnly = true;
            verlauf.ScrollBars = ScrollBars.Vertical;
            verlauf.Dock = DockStyle.Fill;

            Panel zeile = new Panel();
            zeile.Height = 23;
            zeile.Dock = DockStyle.Bottom;
            eingabe.Dock = DockStyle.Fill;
            eingabe.KeyPress += new KeyPressEventHandler(eingabe_KeyPress);
            senden.Text = "Senden";
            senden.Dock = DockStyle.Right;
            senden.Click += new EventHandler(senden_Click);
            zeile.Controls.Add(eingabe);
            zeile.Controls.Add(senden);

            // Adding verlauf first gives it z-order index 0, so WinForms docks it last and its
            // Fill takes only the space left above the bottom row; eingabe and senden in zeile
            // follow the same rule.
            Controls.Add(verlauf);
            Controls.Add(zeile);
        }

        public void neue_chatzeile(string zeile)
        {
            verlauf.AppendText(zeile + Environment.NewLine);
        }

        private void senden_Click(object sender, EventArgs e)
        {
            Hauptformular.Spiel.Netzwerk.sende_nachricht("chat " + eingabe.Text);
            // der Server schickt jede Zeile an alle Clients weiter, auch an den, der sie geschrieben hat
            if (Hauptformular.Spiel.Netzwerk.Ist_server)
                neue_chatzeile(eingabe.Text);
            eingabe.Text = "";
        }

        private void eingabe_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // Marking the key as handled keeps the carriage return out of the text box.
                e.Handled = true;
                senden_Click(sender, e);
            }
        }
    }
}
