/*
 * Holds loaded graphics in one dictionary keyed by building or object name, where each value is a
 * Bilder subtype carrying pictures split into box images, icons, menu icons or overlay animation
 * frames. Loading starts at gebäudegrafik_laden or objektgrafik_laden, reads name lists from text
 * files in the Dateisystem container, fetches each listed file through lade_bild, which raises
 * Bild_laden, and passes the bitmap to the matching einfügen method. The getters return null, or 0
 * for counts, when a name or index is not present. Dateisystem has to be set before any loading
 * call, since the loaders use it directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

namespace RTRSP2
{
    public class Grafikliste
    {
        /// <summary>
        /// Container that supplies both the list text files and the image files; it stays null
        /// until the Dateisystem setter is called.
        /// </summary>
        private Kontainer dateisystem;

        /// <summary>
        /// das bild_laden-ereignis liefert das bild das geladen wurde
        /// </summary>
        public event EventHandler<Bildladen_ereignis_args> Bild_laden;
        /// <summary>
        /// The kind of object stored under a name decides which getters can answer for it, since
        /// they test or cast the value to Gebäudebilder, Objektebilder or Überlagerungsbilder.
        /// </summary>
        private Dictionary<string, Bilder> bilder = new Dictionary<string, Bilder>();

        /// <summary>
        /// ist der name des gebäudes und key in der grafikliste
        /// dann gibt es für jedes Bild ein Bild mit der jeweiligen Bildnummer
        /// für jedes Kästchen ein Kästchenbild
        /// Kästchen und Bilder beginnen immer bei 0 zu zählen
        /// </summary>
        /// <param name="gebäude_name"></param>
        /// <param name="bild_nr"></param>
        /// <param name="bmp"></param>
        public void bild_einfügen(String gebäude_name, int bild_nr, Bitmap bmp)
        {
            // A new name always gets a Gebäudebilder entry, even when called for an object loaded
            // through objektgrafik_laden.
            if (!Bilder.ContainsKey(gebäude_name))
            {
                Bilder.Add(gebäude_name, new Gebäudebilder(gebäude_name));
            }
            // Pads the picture list with empty Bild entries until index bild_nr exists; for
            // example bild_nr 2 on an empty list adds three entries, for indices 0, 1 and 2.
            while (((Objektebilder)Bilder[gebäude_name]).Bilder.Count <= bild_nr)
            {
                ((Objektebilder)Bilder[gebäude_name]).Bilder.Add(new Bild());
            }
            ((Objektebilder)Bilder[gebäude_name]).Bilder[bild_nr].Kästchenbilder.Add(new Kästchenbild(bmp));
        }

        public void icons_einfügen(String gebäude_name, Bitmap icon32, Bitmap icon64)
        {
            if (!Bilder.ContainsKey(gebäude_name))
            {
                Bilder.Add(gebäude_name, new Gebäudebilder(gebäude_name));
            }
            ((Gebäudebilder)Bilder[gebäude_name]).Icons.Icon32 = icon32;
            ((Gebäudebilder)Bilder[gebäude_name]).Icons.Icon64 = icon64;
        }

        public void menüicon_einfügen(String gebäude_name, Bitmap icon)
        {
            if (!Bilder.ContainsKey(gebäude_name))
            {
                Bilder.Add(gebäude_name, new Gebäudebilder(gebäude_name));
            }
            ((Gebäudebilder)Bilder[gebäude_name]).Menüicons.Add(icon);
        }

        /// <summary>
        /// Walks name, picture and box in turn and returns null as soon as one of them is missing
        /// or its index is not below the list count.
        /// </summary>
        public Bitmap grafik_holen(String gebäude_name, int bild_nr, int kästchen_nr)
        {
            if (Bilder.ContainsKey(gebäude_name))
            {
                List<Bild> bilder = ((Objektebilder)Bilder[gebäude_name]).Bilder;
                if (bilder.Count > bild_nr)
                {
                    List<Kästchenbild> kästchenbilder = bilder[bild_nr].Kästchenbilder;
                    if (kästchenbilder.Count > kästchen_nr)
                    {
                        return kästchenbilder[kästchen_nr].Bitmap;
                    }
                }
            }
            return null;
        }

        public Gebäudeicons gebäudeicons_holen(String gebäude_name)
        {
            if (!Bilder.ContainsKey(gebäude_name))
                return null;
            if(Bilder[gebäude_name] is Gebäudebilder)
                return ((Gebäudebilder)Bilder[gebäude_name]).Icons;
            return null;
        }

        public Bitmap menüicon_holen(String gebäude_name, int nr)
        {
            if (!Bilder.ContainsKey(gebäude_name))
                return null;
            // Returns null for a Gebäudebilder entry whose menu icon list is shorter than or equal
            // to nr, e.g. nr 3 with three icons.
            if (Bilder[gebäude_name] is Gebäudebilder && ((Gebäudebilder)Bilder[gebäude_name]).Menüicons != null && ((Gebäudebilder)Bilder[gebäude_name]).Menüicons.Count <= nr)
                return null;
            return ((Gebäudebilder)Bilder[gebäude_name]).Menüicons[nr];
        }

        /// <summary>
        /// Returns null when k is not below the list count; otherwise the file named at position k
        /// is read from the container as a Bilddatei, and subscribers of Bild_laden receive the
        /// bitmap before it is returned.
        /// </summary>
        public Bitmap lade_bild(List<String> liste, int k)
        {
            if (liste.Count > k)
            {
                Bitmap bmp = ((Bilddatei)dateisystem.hole_datei(liste[k])).Bild;
                if (Bild_laden != null)
                {
                    Bild_laden(this, new Bildladen_ereignis_args(bmp));
                }
                return bmp;

            }
            return null;
        }

        /// <summary>
        /// Runs the three loaders in sequence and ignores their results, so a missing icon list
        /// does not stop pictures or menu icons from loading.
        /// </summary>
        public void gebäudegrafik_laden(Gebäude geb)
        {
            icons_laden(geb);
            bilder_laden(geb);
            menübilder_laden(geb);
        }

        private bool menübilder_laden(Kartenobjekt typ)
        {
            List<String> list;
            // A missing menu list is not a failure here: the method still returns true, and the
            // building just gets no menu icons.
            list = dateisystem.lese_textdatei("/Gebäude/" + typ.Name + "/Menüliste");
            if (list != null)
            {
                for (int k = 0; k < list.Count; k++)
                {
                    Bitmap bmp = lade_bild(list, k);
                    if (bmp == null)
                        return false;
                    menüicon_einfügen(typ.Name, bmp);
                }
            }
            return true;
        }

        private bool bilder_laden(Kartenobjekt typ)
        {
            List<String> list;
            // Buildings read their list under the buildings folder, every other Kartenobjekt under
            // the objects folder.
            if (typ is Gebäude)
            {
                list = dateisystem.lese_textdatei("/Gebäude/" + typ.Name + "/liste");
            }
            else
            {
                list = dateisystem.lese_textdatei("/Objekte/" + typ.Name + "/liste");
            }
            if (list == null)
            {
                return false;
            }
            // Each list position becomes picture number k with one box image; loading stops at the
            // first file that yields no bitmap, and the pictures already inserted stay in the
            // dictionary.
            for (int k = 0; k < list.Count; k++)
            {
                Bitmap bmp = lade_bild(list, k);
                if (bmp == null)
                    return false;
                bild_einfügen(typ.Name, k, bmp);
            }
            return true;
        }

        private bool icons_laden(Kartenobjekt typ)
        {
            List<String> list;

            list = dateisystem.lese_textdatei("/Gebäude/" + typ.Name + "/Iconliste");

            if (list == null)
            {
                return false;
            }
            // Only the first two list entries are used; a list with fewer than two entries gives
            // null and the method returns false.
            Bitmap erstes = lade_bild(list, 0);
            Bitmap zweites = lade_bild(list, 1);

            if (erstes == null || zweites == null)
                return false;
            // The second list entry becomes Icon32 and the first becomes Icon64.
            icons_einfügen(typ.Name, zweites, erstes);
            return true;
        }

        public void objektgrafik_laden(Kartenobjekt objekt)
        {
            bilder_laden(objekt);
        }

        public Bitmap überlagerungsgrafik_holen(String name, int bild)
        {
            // Answers only for names stored as Überlagerungsbilder with an existing frame list
            // long enough for index bild.
            if (Bilder != null && Bilder.ContainsKey(name) && Bilder[name] is Überlagerungsbilder
                && ((Überlagerungsbilder)Bilder[name]).Animationsbilder != null
                && ((Überlagerungsbilder)Bilder[name]).Animationsbilder.Count > bild)
            {
                return ((Überlagerungsbilder)Bilder[name]).Animationsbilder[bild];
            }
            return null;
        }

        public void überlagerungsgrafik_hinzufügen(Bitmap bitmap, String name)
        {
            if (Bilder == null)
            {
                Bilder = new Dictionary<string, Bilder>();
            }
            // If the name already holds a different kind of entry, the following type check fails
            // and the bitmap is not stored.
            if (!Bilder.ContainsKey(name))
            {
                Bilder.Add(name, new Überlagerungsbilder());
            }
            if (Bilder[name] is Überlagerungsbilder)
            {
                if (((Überlagerungsbilder)Bilder[name]).Animationsbilder == null)
                {
                    ((Überlagerungsbilder)Bilder[name]).Animationsbilder = new List<Bitmap>();
                }
                ((Überlagerungsbilder)Bilder[name]).Animationsbilder.Add(bitmap);
            }
        }

        public int kästchen_anzahl(String name, int bild)
        {
            // Returns 0 when the name is unknown, holds no Gebäudebilder, or has too few pictures.
            if (Bilder != null && Bilder.ContainsKey(name) && Bilder[name] is Gebäudebilder && ((Gebäudebilder)Bilder[name]).Bilder.Count > bild)
            {
                return ((Gebäudebilder)Bilder[name]).Bilder[bild].Kästchenbilder.Count;
            }
            return 0;
        }

        public Kontainer Dateisystem
        {
            get { return dateisystem; }
            set { dateisystem = value; }
        }

        public Dictionary<String, Bilder> Bilder
        {
            get { return bilder; }
            set { bilder = value; }
        }

        /// <summary>
        /// Event payload for Bild_laden, carrying the bitmap that lade_bild just read.
        /// </summary>
        public class Bildladen_ereignis_args : EventArgs
        {
            private Bitmap bitmap;
            public Bitmap Bitmap
            {
                get { return bitmap; }
                set { bitmap = value; }
            }
            public Bildladen_ereignis_args(Bitmap bitmap)
            {
                Bitmap = bitmap;
            }
        }
    }
}
