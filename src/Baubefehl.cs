/*
 * Menu command tied to a building type; running it raises the selection handler passed to the
 * constructor.
 */
using System;
using System.Drawing;

namespace RTRSP2 {
    public class Baubefehl : Ereignisbefehl {
        private Gebäude gebäudetyp;

        public Gebäude Gebäudetyp {
            get { return gebäudetyp; }
            set { gebäudetyp = value; }
        }

        public Baubefehl(Bitmap icon, Gebäude gebäudetyp, EventHandler<Befehlsmenü.Befehl_args> gebäude_auswählen) {
            Bitmap = icon;
            this.gebäudetyp = gebäudetyp;
            // The info text joins name and cost with " - ", for example "Radar - 200" when Kosten
            // is 200.
            Infotext = gebäudetyp.Name + " - " + gebäudetyp.Kosten;
            onAusführen += gebäude_auswählen;
        }

        public Baubefehl() : base ()
        {
        }
    }
}
