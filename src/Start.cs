using System;
using System.Windows.Forms;
using RTRSP2.Formulare;

namespace RTRSP2
{
    static class Start
    {
        /// <summary>
        /// Startet das Spiel mit dem Hauptformular. Der Ordner Data muss im aktuellen Verzeichnis liegen.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Hauptformular hauptformular = new Hauptformular();
            // der Netzwerkthread würde das Programm sonst weiterlaufen lassen
            hauptformular.Schließen += delegate { Environment.Exit(0); };
            Application.Run(hauptformular);
        }
    }
}
