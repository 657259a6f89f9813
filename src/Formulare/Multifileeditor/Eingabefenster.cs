/*
 * Shows a small modal dialog with a label, one text box and OK and Cancel buttons, and returns the
 * typed line. The constructor is private, so callers reach the dialog only through eingabe, which
 * builds it, shows it and disposes it in one call.
 */
using System.Windows.Forms;

namespace RTRSP2.Formulare.Multifileeditor
{
    /// <summary>
    /// Ein Dialog mit einer Eingabezeile, OK und Abbrechen.
    /// </summary>
    public class Eingabefenster : Form
    {
        private TextBox eingabefeld = new TextBox();

        /// <summary>
        /// The client area is a fixed 300 by 90 pixels. Controls are placed with absolute bounds:
        /// the prompt sits above the text box, and both buttons share the bottom row on the right.
        /// </summary>
        private Eingabefenster(string titel, string text, string vorgabe)
        {
            Text = titel;
            ClientSize = new System.Drawing.Size(300, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            Label beschriftung = new Label();
            beschriftung.Text = text;
            beschriftung.SetBounds(10, 8, 280, 18);
            eingabefeld.Text = vorgabe;
            eingabefeld.SetBounds(10, 28, 280, 20);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(134, 58, 75, 23);
            Button abbrechen = new Button();
            abbrechen.Text = "Abbrechen";
            abbrechen.DialogResult = DialogResult.Cancel;
            abbrechen.SetBounds(215, 58, 75, 23);

            Controls.AddRange(new Control[] { beschriftung, eingabefeld, ok, abbrechen });
            // With AcceptButton and CancelButton set, Enter confirms and Escape cancels. Each
            // button's DialogResult closes the modal dialog with that result.
            AcceptButton = ok;
            CancelButton = abbrechen;
        }

        /// <summary>
        /// Fragt den Benutzer nach einer Zeile Text; gibt null zurück, wenn er abbricht.
        /// </summary>
        public static string eingabe(string titel, string text, string vorgabe)
        {
            using (Eingabefenster fenster = new Eingabefenster(titel, text, vorgabe))
            {
                // The text is read before the using block disposes the form. Any result other than
                // OK, including closing the window, gives null.
                if (fenster.ShowDialog() == DialogResult.OK)
                    return fenster.eingabefeld.Text;
                return null;
            }
        }
    }
}
