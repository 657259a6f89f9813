/*
 * Holds the overlays drawn over an object. The list is handed out only to a Spielfeld or Spiel
 * caller; any other caller gets null.
 */
using System;
using System.Collections.Generic;

namespace RTRSP2
{
    public class Objektdarstellung
    {
        private List<Überlagerung> überlagerungen = new List<Überlagerung>();
        public List<Überlagerung> Überlagerungen(Object aufrufer)
        {
            if ((aufrufer is Spielfeld) || (aufrufer is Spiel))
                  return überlagerungen;
            return null;
        }

        /// <summary>
        /// The name picks the overlay class, and each new overlay is placed at point (0, 0).
        /// </summary>
        public void neue_überlagerung(string Name)
        {
            Überlagerung überlagerung = null;
            if (Name == "Explosion")
                überlagerung = new Überlagerung_Explosion(new System.Drawing.Point(0, 0));
            if (Name == "Kraftwerkrauch")
                überlagerung = new Überlagerung_Kraftwerkrauch(new System.Drawing.Point(0, 0));
            überlagerungen.Add(überlagerung);
        }
    }
}
