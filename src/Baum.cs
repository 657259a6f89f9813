/*
 * Map tree object whose Status is one of anzahl_bäume (four) variants. Unless a status is passed
 * in, the variant is picked at random from 0 to 3. Baumtyp reads and writes the same status field,
 * and Landschaftstypen lists only type 0.
 */
using System;

namespace RTRSP2
{
    public class Baum : Materialobjekte
    {
        Random r;

        int anzahl_bäume = 4;

        public Baum(int Status)
        {
            this.Status = Status;
            Landschaftstypen = new int[] { 0 };
        }

        public Baum()
        {
            Landschaftstypen = new int[] { 0 };

            if (r == null)
                r = new Random();
            Status = r.Next(anzahl_bäume);
        }

        public int Baumtyp
        {
            get { return this.status; }
            set { this.status = value; }
        }

        protected override Objekt erstellen()
        {
            Baum b = new Baum();
            if (r == null)
                r = new Random();
            b.Status = r.Next(anzahl_bäume);
            return b;
        }
    }
}
