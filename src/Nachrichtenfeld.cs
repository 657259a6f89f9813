/*
 * Panel that sets an extra extended window style and does no painting of its own.
 */
using System.Windows.Forms;

namespace RTRSP2
{
    public class Nachrichtenfeld : Panel
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds one extended-style bit to the styles the base Panel supplies.
                cp.ExStyle |= 0x20;
                return cp;
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        /// <summary>
        /// Does nothing and skips base.OnPaint, so Paint handlers attached to this panel are not
        /// raised.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {

        }
    }
}
