namespace RTRSP2
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Diese Klasse beschreibt die Karte in der Welt. Die Karte besteht aus einem Kartenarray
    /// welche die Felder auf der Karte enthält. Jedes Feld wiederum enthält den Landschaftstyp
    /// das Landschaftsbild, sowie ein eventuell vorhandenes Objekt.
    /// </summary>
    public class Karte
    {
        /// <summary>
        /// Größe der Karte.
        /// </summary>
        private Point größe;

        /// <summary>
        /// Kartenarray.
        /// </summary>
        private Feld[][] felder;


        /// <summary>
        /// Pfad der Karte.
        /// </summary>
        private string pfad;

        /// <summary>
        /// Stellt ein Zuffalsobjekt.
        /// </summary>
        private Random zufall = new Random();


        /// <summary>
        /// Gibt die Größe des Kartenarrays zurück.
        /// </summary>
        public Point Größe
        {
            get { return größe; }
        }

        /// <summary>
        /// Gibt das Kartenarray zurück oder setzt es.
        /// </summary>
        public Feld[][] Felder
        {
            get { return felder; }
            set { felder = value; }
        }
        
        /// <summary>
        ///  Hole das feld aus der Karte, Feldkoordinate sind gegeben
        /// </summary>
        /// <param name="feld">Feldkoordinate</param>
        public Feld hole_feld(Point feld)
        {
            // Off-map coordinates give null instead of throwing.
            if (ist_feld_auf_karte(feld))
            {
                return Felder[feld.X][feld.Y];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Bildet für jedes Kartenobjekt, das in einem Feld steht, einen Schlüsselwert für den Index. Diese Methode ist nötig, da jedes Objekt einmal
        /// für die Suche in einem Feld steht und auch einmal in der Liste aller Objekte.
        /// </summary>
        private SortedDictionary<Sortierbarer_Punkt, Kartenobjekt> objektliste = new SortedDictionary<Sortierbarer_Punkt, Kartenobjekt>();
        /// <summary>
        /// Enthält alle Objekte, die in der nächsten Runde zu löschenen sind. Vor der Änderung der Objektliste sollte immer die Methode
        /// objekt_als_zum_löschen_markieren aufgerufen werden, da sonst das Objekt auf dem Feld gelöscht wird aber immer noch in der Liste aller Objekte steht
        /// </summary>
        private List<Kartenobjekt> zu_löschende_objekte = new List<Kartenobjekt>();
        /// <summary>
        ///  Enthält alle Objekte, die in der nächsten Runde hinzuzufügen sind.
        /// </summary>
        private List<Kartenobjekt> hinzuzufügende_objekte = new List<Kartenobjekt>();
        /// <summary>
        /// Gibt die Liste aller Objekte zurück oder setzt sie.
        /// </summary>
        public SortedDictionary<Sortierbarer_Punkt, Kartenobjekt> Objektliste
        {
            get
            {
                return objektliste;
            }
            set
            {
                objektliste = value;
            }
        }

        /// <summary>
        /// Diese Methode übernimmt die Daten eines Gebäudes, markiert dieses zum Löschen und setzt sie in ein neues Gebäude ein. Genutzt wird dies bei der
        /// Entwicklung von gebäuden.
        /// </summary>
        /// <param name="geb">Das alte Gebaeude, es wird das Feld aus diesem übernommen und das alte gelöscht</param>
        /// <param name="typ">Der Gebäudetyp, welcher instanziiert wird und in das Feld gesetzt wird.</param>
        /// <returns>Das neue Objekt.</returns>
        public Gebäude gebäudetyp_ändern(Gebäude geb, Gebäude typ)
        {
            //Neues Gebäude erzeugen
            Gebäude neu = (Gebäude)typ.erzeugen();
            //Eigenschaften kopieren
            neu.Position = geb.Position;
            // Only Position, Stabilität and Spieler carry over. The swap is deferred to
            // ändere_objektliste, and until then the old building stays on the map.
            neu.Stabilität = geb.Stabilität;
            neu.Spieler = geb.Spieler;
            //Altes löschen
            zu_löschende_objekte.Add(geb);
            //neues einfügen
            hinzuzufügende_objekte.Add(neu);
            return neu;
        }

        /// <summary>
        /// markiert ein Objekt zum Löschen
        /// </summary>
        /// <param name="o">das zu löschende Objekt</param>
        public void objekt_als_zum_löschen_markieren(Kartenobjekt o)
        {
            // Keeps the list free of duplicates, so each marked object is removed once.
            if (!zu_löschende_objekte.Contains(o))
            {
                zu_löschende_objekte.Add(o);
            }
        }
        /// <summary>
        /// löscht alle als zu löschenden markierten Objekte und fügt alle zu erstellenden hinzu.
        /// </summary>
        public void ändere_objektliste()
        {
            // Removals run before insertions. objekt_entfernen clears every field the old object
            // covered, so a replacement on the same fields would be wiped if it were inserted
            // first. Both lists are emptied afterwards.
            foreach (Kartenobjekt o in zu_löschende_objekte)
            {
                objekt_entfernen(o);
            }
            foreach (Kartenobjekt o in hinzuzufügende_objekte)
            {
                objekt_eintragen(o);
            }
            zu_löschende_objekte.Clear();
            hinzuzufügende_objekte.Clear();
        }
        /// <summary>
        /// prüft ob ein Punkt im Gültigen Karten Bereich liegt
        /// </summary>
        /// <param name="punkt">der zu prüfende punkt</param>
        /// <returns>die Antwort</returns>
        public bool ist_feld_auf_karte(Point punkt)
        {
            // The valid range is 0 <= X < Größe.X and 0 <= Y < Größe.Y.
            return (punkt.X >= 0 && punkt.Y >= 0 && punkt.X < Größe.X && punkt.Y < Größe.Y);
        }

        /// <summary>
        /// Gibt den Pfad der Karte zurück oder setzt ihn.
        /// </summary>
        public string Pfad
        {
            get { return pfad; }
            set { pfad = value; }
        }

        /// <summary>
        /// Diese Methode lädt eine Karte im alten Format aus einer Multifile-Datei.
        /// </summary>
        /// <param name="pfad">Der Pfad der zu ladenden Karte</param>
        /// <param name="spieler">Der Spieler</param>
        /// <returns>Ja falls die Karte geladen werden konnte, sonst nein.</returns>
        public bool lade_alte_karte(string pfad, Spieler spieler)
        {
            Multifiles.Multifile mfNew = new Multifiles.Multifile();
            try
            {
                geladen = false;
                Pfad = pfad;
                mfNew.öffnen(pfad);
                MemoryStream meMemory = mfNew.lese_stream("karte");
                meMemory.Position = 0;
                StreamUtil u = new StreamUtil(meMemory);
                // The header holds width, height and layer count as 32-bit values, followed by
                // eleven more 32-bit values that are read and skipped.
                int x = u.lese_int32();
                int y = u.lese_int32();
                int anzlayer = u.lese_int32();
                int[][][] array = new int[x][][];
                for (int ix = 0; ix < x; ix++)
                {
                    array[ix] = new int[y][];
                    for (int iy = 0; iy < y; iy++)
                    {
                        array[ix][iy] = new int[anzlayer];
                    }
                }
                for (int i = 0; i < 11; i++)
                {
                    u.lese_int32();
                }
                // Exactly four layers are read, row by row. Each cell holds one 16-bit value
                // followed by 19 skipped 16-bit values.
                for (int ianzlayer = 0; ianzlayer < 4; ianzlayer++)
                {
                    for (int iy = 0; iy < y; iy++)
                    {
                        for (int ix = 0; ix < x; ix++)
                        {
                            array[ix][iy][ianzlayer] = u.lese_int16();
                            for (int i = 0; i < 19; i++)
                            {
                                u.lese_int16();
                            }
                        }
                    }
                }
                // If the layers used up the whole stream, loading fails and geladen stays false.
                if (meMemory.Position >= meMemory.Length)
                {
                    return false;
                }
                // The map is one field smaller than the stored grid in each direction, so a 65 x
                // 49 grid gives a 64 x 48 map. Layer 3 supplies the landscape type and layer 0 the
                // picture number.
                größe = new Point(x - 1, y - 1);
                felder = new Feld[größe.X][];
                for (int ix = 0; ix < größe.X; ix++)
                {
                    felder[ix] = new Feld[größe.Y];
                }
                for (int ix = 0; ix < größe.X; ix++)
                {
                    for (int iy = 0; iy < größe.Y; iy++)
                    {
                        felder[ix][iy] = erstelle_feld(new Point(ix, iy), array[ix][iy][3], array[ix][iy][0]);
                    }
                }
                mfNew.schließen();
                // Random objects need the fields to exist, so this runs only after they are built.
                erzeuge_zufalls_objekte(spieler);
                geladen = true;
                return true;
            }
            finally
            {
                mfNew.schließen();
            }
        }

        /// <summary>
        /// erstellt ein Feld
        /// </summary>
        /// <param name="pos">Die Position des Feldes</param>
        /// <param name="typ">der Landschaftstyp</param>
        /// <param name="nr">die relative nummer des Bildes</param>
        /// <returns>das Feld</returns>
        private Feld erstelle_feld(Point pos, int typ, int nr)
        {
            int LandschaftsBild = 0, Variation = 0;
            // Picture numbers above 120 throw. Numbers 118 to 120 give picture 0 with variation 0
            // to 2. Up to 117 the picture is nr / 3 rounded up, so 14 gives 5 with variation 1.
            // Only 13-15, 52-54 and 91-93 set a variation; all others keep 0.
            if (nr > 120)
            {
                throw new IndexOutOfRangeException("Landschaft nicht erkannt");
            }
            if (nr >= 118)
            {
                LandschaftsBild = 0;
                Variation = nr - 118;
            }
            else if (nr <= 117)
            {
                LandschaftsBild = (int)Math.Ceiling(nr / 3f);
                if (nr >= 13 && nr <= 15) Variation = nr - 13;
                if (nr >= 52 && nr <= 54) Variation = nr - 52;
                if (nr >= 91 && nr <= 93) Variation = nr - 91;
            }
            Feld f = new Feld(pos, typ, LandschaftsBild);
            f.Landschaftsvariation = Variation;
            return f;
        }

        private bool geladen;
        /// <summary>
        /// gibt wieder ob die Karte geladen wurde
        /// </summary>
        public bool Geladen
        {
            get
            {
                return geladen;
            }
        }
        #region Objekte
        /// <summary>
        /// Trägt ein Objekt in die Felder der Karte und in die Liste aller Objekte ein. Vorhandene Objekte auf diesen Feldern werden entfernt.
        /// </summary>
        /// <param name="geb">Das Gebaeude welches als Kartenobjekt eingetragen werden soll.</param>
        public void objekt_eintragen(Kartenobjekt geb)
        {
            // Covers Größe x Größe fields starting at Position, so Größe 2 at (3, 4) covers (3..4,
            // 4..5). There is no bounds check here: an object reaching past the map edge throws
            // IndexOutOfRangeException.
            for (int x = 0; x < geb.Größe; x++)
            {
                for (int y = 0; y < geb.Größe; y++)
                {
                    Feld feld = felder[x + geb.Position.X][y + geb.Position.Y];
                    // Anything already on the field is removed completely, from all its fields and
                    // from the list, before this object takes the field.
                    if (feld.Objekt != null)
                        objekt_entfernen(feld.Objekt);
                    // Leer objects only clear the fields and are never entered into the list.
                    if (!(geb is Leer))
                    {
                        feld.Objekt = geb;
                    }
                }
            }
            if (!Objektliste.ContainsValue(geb) && !(geb is Leer))
            {
                Objektliste.Add(new Sortierbarer_Punkt(geb.Position, geb.Größe), geb);
            }
        }
        /// <summary>
        /// Entfernt ein Objekt aus den Feldern der Karte und aus der Liste aller Objekte.
        /// </summary>
        /// <param name="geb">Das Objekt</param>
        public void objekt_entfernen(Kartenobjekt geb)
        {
            for (int x = 0; x < geb.Größe; x++)
            {
                for (int y = 0; y < geb.Größe; y++)
                {
                    Feld feld = felder[x + geb.Position.X][y + geb.Position.Y];
                    feld.Objekt = null;
                }
            }
            if (Objektliste.ContainsValue(geb))
            {
                // The key is rebuilt from the current Position and Größe, so it matches only if
                // both are unchanged since the object was inserted.
                Objektliste.Remove(new Sortierbarer_Punkt(geb.Position, geb.Größe));
            }
        }
        #endregion

        /// <summary>
        /// Erstellt die Zufallsobjekte auf der Karte. Soll immer nach dem Laden der Karte aufgerufen werden.
        /// </summary>
        public void erzeuge_zufalls_objekte(Spieler spieler)
        {
            Random zufall = new Random();
            for (int x = 0; x < Größe.X; x++)
            {
                for (int y = 0; y < Größe.Y; y++)
                {
                    if (Felder[x][y].Landschaft == 0 && Felder[x][y].Objekt == null)
                    {
                        // Every empty field with Landschaft 0 gets a tree with a 20 percent
                        // chance, so 100 such fields give about 20 trees. Objekttypen must contain
                        // "Baum".
                        if (zufall.Next(100) < 20)
                        {
                            Kartenobjekt baum = (Kartenobjekt)spieler.Spiellogik.Objekttypen["Baum"].erzeugen();
                            baum.Position = new Point(x, y);
                            objekt_eintragen(baum);
                        }
                    }
                }
            }
        }

        #region konstruktoren

        /// <summary>
        /// Der Standardkonstruktor. Erstellt eine leere Karte.
        /// </summary>
        public Karte()
        {
        }
        /// <summary>
        /// Dieser Konstruktor lädt die Karte. Dabei wird zuerst überprüft ob die Karte
        /// sich im Dateisystem befindet. Falls nicht wird sie als Datei geladen.
        /// </summary>
        /// <param name="dateisystem">Das Dateisystem, das für die Karte verwendet werden soll.</param>
        /// <param name="karte">Der Kartenname</param>
        /// <param name="spieler">Der Spieler</param>
        public Karte(Kontainer dateisystem, string karte, Spieler spieler)
        {
            // Lookup order is a Binärdatei under /Karten/ in the container, then a file ending in
            // .rdm, then the old Multifile format.
            Datei d = dateisystem.hole_datei("/Karten/" + karte);
            if (d != null && d is Binärdatei)
            {
                lade_rdf_karte(dateisystem, "/Karten/" + karte, spieler);
            }
            else if (karte.EndsWith(".rdm"))
            {
                lade_karte(karte, spieler);
            }
            else
            {
                lade_alte_karte(karte, spieler);
            }
        }
        /// <summary>
        /// Wie der normale Konstruktor, aber mit einem vierten Parameter, welcher angibt ob alle Objekte der Karte entfernt werden sollen
        /// </summary>
        public Karte(Kontainer dateisystem, string karte, Spieler spieler, bool objekte_entfernen)
        {
            Datei d = dateisystem.hole_datei("/Karten/" + karte);
            if (d != null && d is Binärdatei)
            {
                lade_rdf_karte(dateisystem, "/Karten/" + karte, spieler);
            }
            else if (dateisystem.hole_datei(karte) != null)
            {
                lade_rdf_karte(dateisystem, karte, spieler);
            }
            else if (karte.EndsWith(".rdm"))
            {
                lade_karte(karte, spieler);
            }
            else
            {
                lade_alte_karte(karte, spieler);
            }
            if (objekte_entfernen && geladen)
            {
                entferne_alle_objekte();
            }
        }
        /// <summary>
        /// Erstellt eine neue Karte. Achtung: Setzt die größe des kartenarrays auf die angegebene Größe und erstellt für die Felder neue 
        /// Referenz-Objekte, so dass diese für jedes Feld vorhanden sind.
        /// </summary>
        /// <param name="x">Breite der neuen Karte</param>
        /// <param name="y">Höhe der neuen Karte</param>
        public void neue_karte_erzeugen(int x, int y)
        {
            größe = new Point(x,y);
            objektliste.Clear();
            this.felder = new Feld[x][];
            for (int ix = 0; ix < größe.X; ix++)
            {
                felder[ix] = new Feld[y];
                for (int iy = 0; iy < größe.Y; iy++)
                {
                    Feld f = felder[ix][iy] = new Feld();
                    f.Position = new Point(ix, iy);
                    // Landschaft 5 with picture 31 matches hole_typ(31), so later edits find a
                    // consistent field.
                    f.Landschaft = 5;
                    f.Landschaftsbild = 31;
                }
            }
            geladen = true;
        }

        #endregion

        #region graphische Features
        /// <summary>
        /// überprüft die Umliegenden Felder auf gemeinsamkeiten
        /// </summary>
        /// <param name="FieldX">Feld X wert</param>
        /// <param name="FieldY">Feld Y wert</param>
        private void texture(int FieldX, int FieldY)
        {
            // Does nothing when bilderanfang is 0. Otherwise it writes the 3 x 3 block around the
            // field, refits those fields in the same picture group with Findright, then refits the
            // ring at distance 2.
            if (bilderanfang != 0)
            {
                for (int i = -1; i <= 1; i++)
                {
                    for (int i2 = -1; i2 <= 1; i2++)
                    {
                        schreibe_feld(FieldX + i, FieldY + i2, bilderanfang + (((i2 + 2 - 1) * bilderprotyp) + i + 2) * bilderprotyp - bilderprotyp);
                    }
                }
                for (int i = -1; i <= 1; i++)
                {
                    for (int i2 = -1; i2 <= 1; i2++)
                    {
                        if (vergleich(FieldX + i, FieldY + i2, bilderanfang))
                        {

                            schreibe_feld(FieldX + i, FieldY + i2, Findright(FieldX + i, FieldY + i2, bilderanfang) * bilderprotyp + bilderanfang - bilderprotyp);

                        }
                    }
                }
                // Rows at distance 2 run s from -2 to 2 and include the corners, so the column
                // loop below needs only -1 to 1. That gives 10 + 6 = 16 ring fields.
                for (int s = -2; s <= 2; s++)
                {
                    int dd;
                    // Start of the picture group is (bild - 1) / 13 * 13 + 1, so picture 20 gives
                    // 14. Integer division truncates toward zero, so picture 0 gives 1.
                    int ss = (getField(FieldX + s, FieldY - 2) - 1) / bilderproland * bilderproland + 1;
                    if ((getField(FieldX + s, FieldY - 2) - 1) / bilderprotyp * bilderprotyp + 1 != standard)
                    {

                        // A Findright result of 0 means no pattern matched, and the field falls
                        // back to standard. Otherwise, with bilderprotyp 1, the picture is group
                        // start + pattern - 1, so pattern 5 in group 14 gives 18.
                        dd = Findright(FieldX + s, FieldY - 2, ss); if (dd == 0) schreibe_feld(FieldX + s, FieldY - 2, standard); else schreibe_feld(FieldX + s, FieldY - 2, dd * bilderprotyp + ss - bilderprotyp);

                    }
                    ss = (getField(FieldX + s, FieldY + 2) - 1) / bilderproland * bilderproland + 1;
                    if ((getField(FieldX + s, FieldY + 2) - 1) / bilderprotyp * bilderprotyp + 1 != standard)
                    {
                        dd = Findright(FieldX + s, FieldY + 2, ss); if (dd == 0) schreibe_feld(FieldX + s, FieldY + 2, standard); else schreibe_feld(FieldX + s, FieldY + 2, dd * bilderprotyp + ss - bilderprotyp);
                    }
                }

                for (int s = -1; s <= 1; s++)
                {
                    int dd;
                    int ss = (getField(FieldX - 2, FieldY + s) - 1) / bilderproland * bilderproland + 1;
                    if ((getField(FieldX - 2, FieldY + s) - 1) / bilderprotyp * bilderprotyp + 1 != standard)
                    {
                        dd = Findright(FieldX - 2, FieldY + s, ss); if (dd == 0) schreibe_feld(FieldX - 2, FieldY + s, standard); else schreibe_feld(FieldX - 2, FieldY + s, dd * bilderprotyp + ss - bilderprotyp);
                    }
                    ss = (getField(FieldX + 2, FieldY + s) - 1) / bilderproland * bilderproland + 1;
                    if ((getField(FieldX + 2, FieldY + s) - 1) / bilderprotyp * bilderprotyp + 1 != standard)
                    {
                        dd = Findright(FieldX + 2, FieldY + s, ss); if (dd == 0) schreibe_feld(FieldX + 2, FieldY + s, standard); else schreibe_feld(FieldX + 2, FieldY + s, dd * bilderprotyp + ss - bilderprotyp);
                    }
                }
            }
        }

        /// <summary>
        /// var typ
        /// </summary>
        private int bilderprotyp = 1;
        /// <summary>
        /// var typ
        /// </summary>
        private int bilderproland = 13;
        /// <summary>
        /// bild anfang
        /// </summary>
        private int bilderanfang;
        /// <summary>
        /// Standart bild
        /// </summary>
        private int standard;
        private void in_liste_einfügen(List<int> liste, int wert)
        {
            if (!liste.Contains(wert))
                liste.Add(wert);
        }

        /// <summary>
        /// gibt das feld zurück
        /// </summary>
        private int getField(int x, int y)
        {
            if (x >= 0 && x < größe.X && y >= 0 && y < größe.Y)
                return Felder[x][y].Landschaftsbild;

            return 0;
        }
        /// <summary>
        /// sucht die Felder 
        /// </summary>
        private int Findright(int FieldX, int FieldY, int typ)
        {
            // Neighbour codes follow a 3 x 3 keypad: 1 2 3 above (Y - 1), 4 and 6 beside, 7 8 9
            // below. Sides beyond the map edge count as matching. A neighbour matches if its
            // picture lies in [typ, typ + 13). A field in the top-left map corner already has 1,
            // 2, 3, 4 and 7; if its right, lower and lower-right neighbours match, all eight are
            // present and it gets 5.
            List<int> DieBase = new List<int>();
            int All = 0;
            if (FieldY - 1 < 0)
            {
                in_liste_einfügen(DieBase, 1);
                in_liste_einfügen(DieBase, 2);
                in_liste_einfügen(DieBase, 3);
            }
            if (FieldX - 1 < 0)
            {
                in_liste_einfügen(DieBase, 1);
                in_liste_einfügen(DieBase, 4);
                in_liste_einfügen(DieBase, 7);
            }
            if (FieldX + 1 >= größe.X)
            {
                in_liste_einfügen(DieBase, 3);
                in_liste_einfügen(DieBase, 6);
                in_liste_einfügen(DieBase, 9);
            }
            if (FieldY + 1 >= größe.Y)
            {
                in_liste_einfügen(DieBase, 7);
                in_liste_einfügen(DieBase, 8);
                in_liste_einfügen(DieBase, 9);
            }
            if (getField(FieldX - 1, FieldY - 1) >= typ && getField(FieldX - 1, FieldY - 1) < typ + bilderproland)
            {
                in_liste_einfügen(DieBase, 1);
            }
            if (getField(FieldX, FieldY - 1) >= typ && getField(FieldX, FieldY - 1) < typ + bilderproland)
            {
                in_liste_einfügen(DieBase, 2);
            }
            if (getField(FieldX + 1, FieldY - 1) >= typ && getField(FieldX + 1, FieldY - 1) < typ + bilderproland)
            {
                in_liste_einfügen(DieBase, 3);
            }
            if (getField(FieldX - 1, FieldY) >= typ && getField(FieldX - 1, FieldY) < typ + bilderproland)
            {
                in_liste_einfügen(DieBase, 4);
            }
            if (getField(FieldX + 1, FieldY) >= typ && getField(FieldX + 1, FieldY) < typ + bilderproland)
            {
                in_liste_einfügen(DieBase, 6);
            }
            if (getField(FieldX - 1, FieldY + 1) >= typ && getField(FieldX - 1, FieldY + 1) < typ + bilderproland)
            {
                in_liste_einfügen(DieBase, 7);
            }
            if (getField(FieldX, FieldY + 1) >= typ && getField(FieldX, FieldY + 1) < typ + bilderproland)
            {
                in_liste_einfügen(DieBase, 8);
            }
            if (getField(FieldX + 1, FieldY + 1) >= typ && getField(FieldX + 1, FieldY + 1) < typ + bilderproland)
            {
                in_liste_einfügen(DieBase, 9);
            }
            // Later checks overwrite earlier ones, so the fullest pattern wins. Three around a
            // corner give 1, 3, 7 or 9; five along a side give 2, 4, 6 or 8; all but one corner
            // give 10 to 13; all eight give 5; anything else gives 0.
            if (DieBase.Contains(1) && DieBase.Contains(2) && DieBase.Contains(4)) { All = 9; }
            if (DieBase.Contains(2) && DieBase.Contains(3) && DieBase.Contains(6)) All = 7;
            if (DieBase.Contains(7) && DieBase.Contains(8) && DieBase.Contains(4)) { All = 3; }
            if (DieBase.Contains(9) && DieBase.Contains(8) && DieBase.Contains(6)) { All = 1; }

            if (DieBase.Contains(2) && DieBase.Contains(3) && DieBase.Contains(6) && DieBase.Contains(8) && DieBase.Contains(9))
                All = 4;
            if (DieBase.Contains(1) && DieBase.Contains(2) && DieBase.Contains(4) && DieBase.Contains(7) && DieBase.Contains(8))
                All = 6;
            if (DieBase.Contains(1) && DieBase.Contains(2) && DieBase.Contains(3) && DieBase.Contains(4) && DieBase.Contains(6))
                All = 8;
            if (DieBase.Contains(7) && DieBase.Contains(8) && DieBase.Contains(9) && DieBase.Contains(4) && DieBase.Contains(6))
                All = 2;

            if (DieBase.Contains(2) && DieBase.Contains(3) && DieBase.Contains(4) && DieBase.Contains(6) && DieBase.Contains(7) && DieBase.Contains(8) && DieBase.Contains(9))
                All = 13;
            if (DieBase.Contains(2) && DieBase.Contains(1) && DieBase.Contains(4) && DieBase.Contains(6) && DieBase.Contains(7) && DieBase.Contains(8) && DieBase.Contains(9))
                All = 12;
            if (DieBase.Contains(2) && DieBase.Contains(3) && DieBase.Contains(4) && DieBase.Contains(6) && DieBase.Contains(1) && DieBase.Contains(8) && DieBase.Contains(9))
                All = 11;
            if (DieBase.Contains(2) && DieBase.Contains(3) && DieBase.Contains(4) && DieBase.Contains(6) && DieBase.Contains(7) && DieBase.Contains(8) && DieBase.Contains(1))
                All = 10;

            if (DieBase.Contains(1) && DieBase.Contains(2) && DieBase.Contains(3) && DieBase.Contains(4) && DieBase.Contains(6) && DieBase.Contains(7) && DieBase.Contains(8) && DieBase.Contains(9))
                All = 5;
            return (All);
        }
        /// <summary>
        /// Setzt das bild standard und setzt an den Übergängen diesen Bildern passende
        /// Bilder für die Übergänge
        /// </summary>
        private void setstandart(int FieldX, int FieldY)
        {
            // Writes standard at the field, then refits its eight neighbours: first the rows above
            // and below, then left and right.
            schreibe_feld(FieldX, FieldY, standard);
            for (int z = -1; z <= 1; z++)
            {
                int dd;
                int ss = (getField(FieldX + z, FieldY - 1) - 1) / bilderproland * bilderproland + 1;
                if ((getField(FieldX + z, FieldY - 1) - 1) / bilderprotyp * bilderprotyp + 1 != standard)
                {
                    dd = Findright(FieldX + z, FieldY - 1, ss); if (dd == 0) schreibe_feld(FieldX + z, FieldY - 1, standard); else schreibe_feld(FieldX + z, FieldY - 1, dd * bilderprotyp + ss - bilderprotyp);
                }
                ss = (getField(FieldX + z, FieldY + 1) - 1) / bilderproland * bilderproland + 1;
                if ((getField(FieldX + z, FieldY + 1) - 1) / bilderprotyp * bilderprotyp + 1 != standard)
                {
                    dd = Findright(FieldX + z, FieldY + 1, ss); if (dd == 0) schreibe_feld(FieldX + z, FieldY + 1, standard); else schreibe_feld(FieldX + z, FieldY + 1, dd * bilderprotyp + ss - bilderprotyp);
                }
            }
            int YVar = 0;
            int dd2;
            int ss2 = (getField(FieldX - 1, FieldY + YVar) - 1) / bilderproland * bilderproland + 1;
            if ((getField(FieldX - 1, FieldY + YVar) - 1) / bilderprotyp * bilderprotyp + 1 != standard)
            {
                dd2 = Findright(FieldX - 1, FieldY + YVar, ss2); if (dd2 == 0) schreibe_feld(FieldX - 1, FieldY + YVar, standard); else schreibe_feld(FieldX - 1, FieldY + YVar, dd2 * bilderprotyp + ss2 - bilderprotyp);
            }
            ss2 = (getField(FieldX + 1, FieldY + YVar) - 1) / bilderproland * bilderproland + 1;
            if ((getField(FieldX + 1, FieldY + YVar) - 1) / bilderprotyp * bilderprotyp + 1 != standard)
            {
                dd2 = Findright(FieldX + 1, FieldY + YVar, ss2); if (dd2 == 0) schreibe_feld(FieldX + 1, FieldY + YVar, standard); else schreibe_feld(FieldX + 1, FieldY + YVar, dd2 * bilderprotyp + ss2 - bilderprotyp);
            }


        }

        #endregion

        #region Befehle
        /// <summary>
        /// Setzt die Landschaft der Felder um einen Punkt und passt die Übergänge sowie die Objekte auf den umliegenden Feldern an
        /// </summary>
        /// <param name="feld">der Mittelpunkt</param>
        /// <param name="landschaftstyp">der Landschaftstyp</param>
        /// <param name="größe">die Größe des Bereichs</param>
        public void setze_feld(Point feld, int landschaftstyp,int größe)
        {
            // Only types 0, 1, 3 and 5 set bilderanfang, to 0, 1, 14 and 27. Any other type keeps
            // the value from the previous call.
            if (landschaftstyp == 0) bilderanfang = 0;
            if (landschaftstyp == 1) bilderanfang = 1;
            if (landschaftstyp == 5) bilderanfang = 2 * bilderproland + 1;

            if (landschaftstyp == 3) bilderanfang = bilderproland + 1;
            if (bilderanfang == standard)
            {
                // The area runs from größe / -2 to größe / 2. So größe 3 covers 3 x 3, größe 4
                // covers 5 x 5, and größe 1 covers only the centre.
                for (int i = größe / -2; i <= größe / 2; i++)
                {
                    for (int i2 = größe / -2; i2 <= größe / 2; i2++)
                    {
                        setstandart(feld.X + i, feld.Y + i2);
                    }
                }

            }
            else
            {
                for (int i = größe / -2; i <= größe / 2; i++)
                {
                    for (int i2 = größe / -2; i2 <= größe / 2; i2++)
                    {
                        texture(feld.X + i, feld.Y + i2);
                    }
                }
            }
            //Hier Folgen müssen auch die Objekte auf den umliegenden Feldern überprüft werden
            for (int i = (größe + 4) / -2; i <= (größe + 4) / 2; i++)
            {
                // Uses two extra rings on each side, because texture also rewrites fields at
                // distance 2; größe 3 checks 7 x 7.
                for (int i2 = (größe + 4) / -2; i2 <= (größe + 4) / 2; i2++)
                {
                    teste_objekt(new Point(feld.X + i, feld.Y + i2));
                }
            }
        }

        /// <summary>
        /// prüft auf ein Kartenobjekt und das entfernen falls entferbar
        /// </summary>
        /// <param name="feld">die zu prüfede Zelle</param>
        private void teste_objekt(Point feld)
        {
            Feld f = hole_feld(feld);
            if (f != null)
            {
                Kartenobjekt o = f.Objekt;
                if (o != null)
                {
                    // Objects that no longer suit the new landscape are removed at once rather
                    // than marked.
                    if (!o.kann_gebaut_werden(this, o.Position,false))
                    {
                        objekt_entfernen(o);
                    }
                }
            }
        }

        /// <summary>
        /// gibt den Landschaftstyp zu einem Bild zurück
        /// </summary>
        /// <param name="bild">das Bild</param>
        /// <returns>der Landschaftstyp</returns>
        private int hole_typ(int bild)
        {
            // Each 13-picture group has a centre picture with its own type (5 gives 0, 18 gives 1,
            // 31 gives 5). The rest of each group are transition pictures typed 8, 2 and 6.
            // Picture 0, pictures above 39 and negative pictures give 0.
            if (bild == 0) { return (0); }
            if ((bild >= 1 && bild <= 4) || (bild >= 6 && bild <= 13)) { return (8); }
            if (bild == 5) { return (0); }
            if ((bild >= 14 && bild <= 17) || (bild >= 19 && bild <= 26)) { return (2); }
            if (bild == 18) { return (1); }
            if ((bild >= 27 && bild <= 30) || (bild >= 32 && bild <= 39)) { return (6); }
            if (bild == 31) { return (5); }
            if (bild > 39) { return (0); }
            return 0;
        }
        /// <summary>
        /// schreibt Landschaftsbild, Variation und Landschaftstyp an der gewünschten Stelle
        /// </summary>
        /// <param name="x">x-Position</param>
        /// <param name="y">y-Position</param>
        /// <param name="bild">das Landschaftsbild</param>
        public void schreibe_feld(int x, int y, int bild)
        {
            if (x >= 0 && x < größe.X && y >= 0 && y < größe.Y)
            {
                int typ = hole_typ(bild);
                Felder[x][y].Landschaftsbild = bild;
                // Off-map positions are ignored. Every write draws a new random variation from 0
                // to 2.
                Felder[x][y].Landschaftsvariation = zufall.Next(3);
                Felder[x][y].Landschaft = typ;
            }
        }

        /// <summary>
        /// vergleicht ein feld mit einem anderen was die landschaftstypen angeht
        /// </summary>
        /// <param name="FieldX"></param>
        /// <param name="FieldY"></param>
        /// <param name="eigenes"></param>
        /// <returns></returns>
        public bool vergleich(int FieldX, int FieldY, int eigenes)
        {
            // With groups of 13, pictures 14 and 26 both give 2 and match, while 27 gives 3.
            // Off-map reads give 0 and match only picture 0.
            bool gleiche_gruppe = false;
            // Gruppen 1-13, 14-26, 27-39; 0 (auch außerhalb der Karte) gehört zu keiner
            if (((eigenes + bilderproland - 1) / bilderproland) == ((getField(FieldX, FieldY) + bilderproland - 1) / bilderproland))
            { gleiche_gruppe = true; };
            return gleiche_gruppe;
        }
        #endregion

        #region Stream

        /// <summary>
        /// schreibt alles relevante in den stream
        /// </summary>
        /// <param name="u">der Stream</param>
        public void schreibe_in_stream(StreamUtil u)
        {
            // The reader also handles lower versions: below 3, type names use the non-Unicode
            // string form, and below 2 there are no Eigenschaften.
            int v = 3;//Version
            u.schreibe_int32(v);
            schreibe_felder_in_stream(u);
            schreibe_objekte_in_stream(u);
            Eigenschaften.schreibe_in_stream(u);
        }

        /// <summary>
        /// schreibt die Objekte in den stream
        /// </summary>
        ///<param name="u">der stream </param>
        public void schreibe_objekte_in_stream(StreamUtil u)
        {
            //Anzahl der Objekte
            u.schreibe_int32(objektliste.Count);
            //GebäudeType und Objektdaten
            foreach (Kartenobjekt o in objektliste.Values)
            {
                // Objects are written in key order of objektliste. The reader expects each
                // object's type name before its data.
                o.schreibe_in_stream(u);
            }
        }
        /// <summary>
        /// schreibt die Felder in den stream
        /// </summary>
        /// <param name="u">der stream</param>
        private void schreibe_felder_in_stream(StreamUtil u)
        {
            u.schreibe_point(Größe);
            // Fields are written column by column (outer index X), the same order
            // lese_felder_aus_stream reads them back.
            foreach (Feld[] spalte in Felder)
            {
                foreach (Feld feld in spalte)
                {
                    feld.schreibe_in_stream(u);
                }
            }
        }

        /// <summary>
        /// liest die Karte aus dem stream
        /// </summary>
        /// <param name="u">der stream</param>
        /// <param name="spieler">der spieler</param>
        public void lese_aus_stream(StreamUtil u, Spieler spieler)
        {
            geladen = true;
            int version = u.lese_int32();
            lese_felder_aus_stream(u, version);
            lese_objekte_aus_stream(u, version, spieler);
            if (version >= 2)
                Eigenschaften.lese_aus_stream(u, version);
        }
        /// <summary>
        /// liest die Felder aus einem Stream
        /// </summary>
        /// <param name="u">der stream</param>
        private void lese_felder_aus_stream(StreamUtil u, int v)
        {
            größe = u.lese_point();
            Felder = new Feld[Größe.X][];
            for (int ix = 0; ix < Größe.X; ix++)
            {
                Felder[ix] = new Feld[Größe.Y];
                for (int iy = 0; iy < Größe.Y; iy++)
                {
                    Feld f = new Feld();
                    f.lese_aus_stream(u, v, this);
                    // Position comes from the loop indices and is set after the field's own data
                    // is read.
                    f.Position = new Point(ix, iy);
                    Felder[ix][iy] = f;
                }
            }
        }

        /// <summary>
        /// Lies alle Objekte aus dem stream
        /// </summary>
        /// <param name="u">der stream</param>
        /// <param name="v">die Streamversion</param>
        /// <param name="spieler">der Spieler</param>
        public void lese_objekte_aus_stream(StreamUtil u, int v, Spieler spieler)
        {
            //Objektanzahl
            int n = u.lese_int32();
            objektliste.Clear();
            for (int i = 0; i < n; i++)
            {
                string typ;
                if (v < 3)
                {
                    typ = u.lese_string_gleiche_position();
                }
                else
                {
                    typ = u.lese_string_unicode_gleiche_position();
                }

                // Every stored type name must be a key of Objekttypen. All objects belong to the
                // given player, and Spieler is set before their data is read.
                Kartenobjekt o = (Kartenobjekt)spieler.Spiellogik.Objekttypen[typ].erzeugen();
                o.Spieler = spieler;


                o.lese_aus_stream(u, v);
                objekt_eintragen(o);
            }
        }
        /// <summary>
        /// speichert allles in einen Stream in einem Rdm
        /// </summary>
        public void speicher_karte(string dateiname)
        {
            // Datei öffnen
            using (System.IO.FileStream f = new FileStream(dateiname, FileMode.Create))
            {
                //Stream schreiben
                schreibe_in_stream(new StreamUtil(f));
            }
        }
        /// <summary>
        /// Löscht alle Objekte auf der Karte
        /// </summary>
        public void entferne_alle_objekte()
        {
            // Clears the list and every field, but not objects still waiting in the add or delete
            // lists.
            objektliste.Clear();
            foreach (Feld[] spalte in Felder)
            {
                foreach (Feld feld in spalte)
                {
                    feld.Objekt = null;
                }
            }
        }
        /// <summary>
        /// lade die Karte mit dem dateinamen des Strings aus dem Stream
        /// </summary>
        /// <param name="dateiname">der Dateinamen als String</param>
        public void lade_karte(string dateiname, Spieler spieler)
        {
            using (System.IO.FileStream f = new FileStream(dateiname, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                lese_aus_stream(new StreamUtil(f), spieler);
                geladen = true;
                Pfad = dateiname;
                // Random objects are created only if the map's properties ask for them.
                if (this.Eigenschaften.Zufallsobjekte)
                {
                    erzeuge_zufalls_objekte(spieler);
                }
            }
        }
        /// <summary>
        /// Diese Methode lädt die karte aus dem Gegebenen Dateisystem. 
        /// </summary>
        /// <param name="dateisystem">Das Dateisystem aus dem die Karte geladen werden sollte.</param>
        /// <param name="name">Die Datei die geladen werden soll. Diesr Wert stellt eine gütlige Datei im Binären System dar.</param>
        /// <returns>Ja falls die Karte geladen werden konnte, sonst nein.</returns>
        
        public bool lade_rdf_karte(Kontainer dateisystem, string name, Spieler spieler)
        {
            return lade_rdf_karte(dateisystem, name, spieler, true);
        }
        /// <summary>
        /// Überladung mit zusätzlicher option zum zeugen von zufallsobjekten
        /// </summary>
        /// <param name="zufallsobjekte_erlaubt">ist true wenn zufallsobjekte ausdrücklich gewünscht.</param>
        /// <returns>Ja falls die Karte geladen werden konnte, sonst nein.</returns>
        public bool lade_rdf_karte(Kontainer dateisystem, string name, Spieler spieler, bool zufallsobjekte_erlaubt)
        {
            Datei d = dateisystem.hole_datei(name);
            // A missing or non-binary entry returns false and leaves the map untouched.
            if (d is Binärdatei)
            {
                StreamUtil u = new StreamUtil(((Binärdatei)d).Daten);
                u.Position = 0;
                lese_aus_stream(u, spieler);
                geladen = true;
                Pfad = name;
                if (this.Eigenschaften.Zufallsobjekte)
                {
                    // Random objects are created only when both the map property and the caller
                    // allow them.
                    if (zufallsobjekte_erlaubt)
                    {
                        erzeuge_zufalls_objekte(spieler);
                    }
                }
                return true;
            }
            return false;
        }
        #endregion


        internal KartenEigenschaften Eigenschaften
        {
            get
            {
                return eigenschaften;
            }
            set
            {
                eigenschaften = value;
            }
        }
        /// <summary>
        /// Starts with default properties, so a map that was never loaded still has non-null
        /// Eigenschaften.
        /// </summary>
        private KartenEigenschaften eigenschaften = new KartenEigenschaften();


        /// <summary>
        /// Diese Methode zählt die bebaubaren Felder der Karte.
        /// </summary>
        /// <returns>Die Anzahl der bebaubaren Felder.</returns>
        public int berechne_bebaubare_felder()
        {
            // A fresh Gebäude carries the default terrain types {0, 1, 2}, so fields are counted
            // against those and not against any specific building.
            Gebäude g = new Gebäude();
            int bebaubare = 0;
            foreach (Feld[] spalte in Felder)
            {
                foreach (Feld feld in spalte)
                {
                    if (g.ist_in_landschaftstypen(feld.Landschaft))
                    {
                        bebaubare++;
                    }
                }
            }
            return (bebaubare);
        }

    }
}
