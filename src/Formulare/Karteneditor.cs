/*
 * Map editor sub-form: toolbar buttons choose a terrain type, a placeable object or delete mode
 * plus a brush size, and clicks or drags on the editor view are routed through Karte_ändern into
 * the current map. The game instance is created lazily by spiel_erzeugen on the first "new map" or
 * "load", which also adds one toolbar button per placeable object type. After every edit the
 * buildable-field count and the view are refreshed. Saving writes the map into a fresh multifile
 * under ./Data and loads that file back into the game's file system.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RTRSP2.Formulare
{
    public partial class Karteneditor : Unterformular
    {
        /// <summary>
        /// Terrain values are turned into map codes by landtyp_nach_int; objekt and objekt_löschen
        /// switch Karte_ändern to placing or removing objects instead.
        /// </summary>
        private enum Landschaftstyp { gras, gebirge, matsch, wasser, objekt, objekt_löschen };

        private Spiel spiel;
        /// <summary>
        /// Normally changed through the Typ property so the button check states follow;
        /// baue_objekt_click writes the field directly and refreshes the buttons itself.
        /// </summary>
        private Landschaftstyp typ = Landschaftstyp.gras;
        /// <summary>
        /// Set by MouseDown and cleared by MouseUp; drag painting in editor_Feld_Mausbewegen
        /// happens only while it is true.
        /// </summary>
        private bool maus_gedrückt = false;
        /// <summary>
        /// Mirrors the hidden "Info" toggle button; while true, clicks and drags show field data
        /// instead of editing.
        /// </summary>
        private bool info = false;
        /// <summary>
        /// Object buttons created in spiel_erzeugen, kept so aktualisier_knöpfe_der_objekte can set
        /// their check state.
        /// </summary>
        private List<ToolStripButton> gebäude = new List<ToolStripButton>();
        /// <summary>
        /// Template for placement; each placed object is a new instance from objekt.erzeugen().
        /// </summary>
        private Kartenobjekt objekt;
        /// <summary>
        /// Brush edge length in fields; the toolbar offers 1, 3 and 5.
        /// </summary>
        private int pinsel_größe = 1;

        public Karteneditor()
        {
            InitializeComponent();
        }

        public Spiel Spiel
        {
            get { return spiel; }
            set { spiel = value; }
        }

        /// <summary>
        /// Parses width and height from the two size boxes (both preset to "60"); non-numbers or
        /// negative values abort with a message. The map is then rebuilt, the buildable count
        /// recomputed and the view centred on half the map size, e.g. (30, 30) for a 60 by 60 map.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            int breite, höhe;
            if (!int.TryParse(toolStripTextBox1.Text, out breite) || !int.TryParse(toolStripTextBox2.Text, out höhe) || breite < 0 || höhe < 0)
            {
                MessageBox.Show("Sie müssen für die Größe Zahlen ab 0 eingeben");
                return;
            }

            if (this.Spiel == null)
            {
                spiel_erzeugen();
            }

            this.Spiel.Aktuelle_karte.neue_karte_erzeugen(breite, höhe);
            bebaubare_felder.Text = this.Spiel.Aktuelle_karte.berechne_bebaubare_felder().ToString();
            editor.neues_fenster();
            editor.Mittelpunkt = new Vector(this.Spiel.Aktuelle_karte.Größe.X / 2, this.Spiel.Aktuelle_karte.Größe.Y / 2);
            editor.Refresh();
        }

        /// <summary>
        /// Wires image loading to the editor, initialises the logic and the game, then adds a
        /// single player who becomes the current player and whose Karte becomes the current map.
        /// Callers check Spiel for null first, so the object buttons are added only once.
        /// </summary>
        private void spiel_erzeugen()
        {
            this.Spiel = new Spiel();
            this.Spiel.Dateisystem = this.Hauptformular.Dateisystem;
            this.Spiel.Grafikliste.Bild_laden += new EventHandler<Grafikliste.Bildladen_ereignis_args>(editor.Grafikliste_Bild_laden);
            this.Spiel.Spiellogik.initialisieren();
            this.Spiel.initialisieren();
            this.Spiel.Spiellogik.Spielerliste.Add(new Spieler(this.Spiel.Spiellogik));
            this.Spiel.Spiellogik.Aktueller_spieler = this.Spiel.Spiellogik.Spielerliste[0];
            this.Spiel.Aktuelle_karte = this.Spiel.Spiellogik.Aktueller_spieler.Karte;

            editor.Spiel = this.Spiel;

            //Gebäude zur Toolstrip hinzufügen
            foreach (KeyValuePair<string, Objekt> o in this.Spiel.Spiellogik.Objekttypen)
            {
                // Only Kartenobjekt types with Setzbar get a button; the button text is the
                // object's Name, which baue_objekt_click later uses as the Objekttypen key.
                if (o.Value is Kartenobjekt && ((Kartenobjekt)o.Value).Setzbar)
                {
                    ToolStripButton schalter = new ToolStripButton(o.Value.Name, this.Spiel.Grafikliste.gebäudeicons_holen(o.Value.Name).Icon32);
                    schalter.Click += new EventHandler(baue_objekt_click);
                    gebäude.Add(schalter);
                    toolStrip1.Items.Add(schalter);
                }
            }
        }

        private Landschaftstyp Typ
        {
            get { return typ; }
            set
            {
                typ = value;
                aktualisiere_knöpfe_der_landschaftstypen();
            }
        }

        /// <summary>
        /// Exactly one terrain button ends up checked for a terrain mode and none in object or
        /// delete mode; object buttons are refreshed in the same pass.
        /// </summary>
        private void aktualisiere_knöpfe_der_landschaftstypen()
        {
            gras.Checked = typ == Landschaftstyp.gras;
            wasser.Checked = typ == Landschaftstyp.wasser;
            matsch.Checked = typ == Landschaftstyp.matsch;
            gebirge.Checked = typ == Landschaftstyp.gebirge;
            aktualisier_knöpfe_der_objekte();
        }

        private void gras_Click(object sender, EventArgs e)
        {
            Typ = Landschaftstyp.gras;
        }

        private void wasser_Click(object sender, EventArgs e)
        {
            Typ = Landschaftstyp.wasser;
        }

        private void gebirge_Click(object sender, EventArgs e)
        {
            Typ = Landschaftstyp.gebirge;
        }

        private void matsch_Click(object sender, EventArgs e)
        {
            Typ = Landschaftstyp.matsch;
        }

        private void editor_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Returns the code passed to setze_feld; objekt and objekt_löschen fall to the default 0,
        /// but Karte_ändern never calls this for them.
        /// </summary>
        private int landtyp_nach_int(Landschaftstyp l)
        {
            switch (l)
            {
                case Landschaftstyp.gebirge:
                    return 1;
                case Landschaftstyp.wasser:
                    return 5;
                case Landschaftstyp.matsch:
                    return 3;
                case Landschaftstyp.gras:
                    return 0;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// In info mode shows the clicked field's Landschaft and Landschaftsbild; otherwise applies
        /// the current tool to that field.
        /// </summary>
        private void editor_Feld_Mausklick(object sender, Spielfeld.Feld_maus_args e)
        {
            if (info)
            {
                info_text.Text = this.Spiel.Aktuelle_karte.hole_feld(e.Feld).Landschaft.ToString() + " " + this.Spiel.Aktuelle_karte.hole_feld(e.Feld).Landschaftsbild.ToString();
            }
            else
            {
                Karte_ändern(e.Feld);
            }
        }

        /// <summary>
        /// Same as a click, but only while a mouse button is held, so dragging paints continuously.
        /// </summary>
        private void editor_Feld_Mausbewegen(object sender, Spielfeld.Feld_maus_args e)
        {
            if (maus_gedrückt)
            {
                if (info)
                {
                    info_text.Text = this.Spiel.Aktuelle_karte.hole_feld(e.Feld).Landschaft.ToString() + " " + this.Spiel.Aktuelle_karte.hole_feld(e.Feld).Landschaftsbild.ToString();
                }
                else
                {
                    Karte_ändern(e.Feld);
                }
            }
        }

        /// <summary>
        /// Applies the active tool around the given field and then recomputes the buildable count
        /// and repaints, on every call including each drag step.
        /// </summary>
        private void Karte_ändern(System.Drawing.Point feld)
        {
            if (typ == Landschaftstyp.objekt)
            {
                // Size-1 objects are stamped over a square brush: p/2 uses integer division, so
                // brush 3 covers offsets -1..1 (9 fields) and brush 5 covers -2..2 (25 fields);
                // each field is placed only if kann_gebaut_werden allows it for the current
                // player.
                if (objekt.Größe == 1)
                {
                    int p = Pinselgröße;
                    for (int y = -p / 2; y <= p / 2; y++)
                    {
                        for (int x = -p / 2; x <= p / 2; x++)
                        {
                            if (objekt.kann_gebaut_werden(this.Spiel.Spiellogik.Aktueller_spieler, new System.Drawing.Point(feld.X + x, feld.Y + y)))
                            {
                                Kartenobjekt k = (Kartenobjekt)objekt.erzeugen();
                                k.Position = new System.Drawing.Point(feld.X + x, feld.Y + y);
                                this.Spiel.Aktuelle_karte.objekt_eintragen(k);
                            }
                        }
                    }
                }
                else
                    if (objekt.kann_gebaut_werden(this.Spiel.Spiellogik.Aktueller_spieler, feld))
                    {
                        Kartenobjekt k = (Kartenobjekt)objekt.erzeugen();
                        k.Position = feld;
                        this.Spiel.Aktuelle_karte.objekt_eintragen(k);
                    }
            }
            else
                if (typ == Landschaftstyp.objekt_löschen)
                {
                    // Same square as the object brush; fields where hole_feld returns null or that
                    // hold no object are skipped.
                    int p = Pinselgröße / 2;
                    for (int y = -p; y <= p; y++)
                    {
                        for (int x = -p; x <= p; x++)
                        {
                            if (this.Spiel.Aktuelle_karte.hole_feld(new System.Drawing.Point(feld.X + x, feld.Y + y)) != null && this.Spiel.Aktuelle_karte.hole_feld(new System.Drawing.Point(feld.X + x, feld.Y + y)).Objekt != null)
                            {
                                this.Spiel.Aktuelle_karte.objekt_entfernen(this.Spiel.Aktuelle_karte.hole_feld(new System.Drawing.Point(feld.X + x, feld.Y + y)).Objekt);
                            }
                        }
                    }
                }
                else
                {
                    // Terrain painting passes the brush size through, so setze_feld handles the
                    // area itself.
                    this.Spiel.Aktuelle_karte.setze_feld(feld, landtyp_nach_int(typ), Pinselgröße);
                }
            bebaubare_felder.Text = this.Spiel.Aktuelle_karte.berechne_bebaubare_felder().ToString();
            editor.Refresh();
        }

        private void editor_MouseDown(object sender, MouseEventArgs e)
        {
            maus_gedrückt = true;
        }

        private void editor_MouseUp(object sender, MouseEventArgs e)
        {
            maus_gedrückt = false;
        }

        private void toolStripButton2_Click_1(object sender, EventArgs e)
        {
            info = toolStripButton2.Checked;
        }

        /// <summary>
        /// objekt is assigned before the buttons are refreshed because
        /// aktualisier_knöpfe_der_objekte reads objekt.Name whenever typ is objekt; going through
        /// the Typ property first would refresh with the previous object.
        /// </summary>
        private void baue_objekt_click(object sender, EventArgs e)
        {
            typ = Landschaftstyp.objekt;
            objekt = (Kartenobjekt)this.Spiel.Spiellogik.Objekttypen[((ToolStripButton)sender).Text];
            aktualisiere_knöpfe_der_landschaftstypen();
        }

        /// <summary>
        /// Creates the game if needed and loads "/Karten/&lt;name&gt;" for the current player; the
        /// view is reset and recentred only when lade_rdf_karte reports success.
        /// </summary>
        private void laden_Click(object sender, EventArgs e)
        {
            string karte = Multifileeditor.Eingabefenster.eingabe("Soll nicht so bleiben", "Bitte geben Sie den Namen der Karte ein", "");

            if (this.Spiel == null)
            {
                spiel_erzeugen();
            }
            if (this.Spiel.Aktuelle_karte.lade_rdf_karte(this.Spiel.Dateisystem, "/Karten/" + karte, this.Spiel.Spiellogik.Aktueller_spieler, false))
            {
                editor.neues_fenster();
                editor.Mittelpunkt = new Vector(this.Spiel.Aktuelle_karte.Größe.X / 2, this.Spiel.Aktuelle_karte.Größe.Y / 2);
                bebaubare_felder.Text = this.Spiel.Aktuelle_karte.berechne_bebaubare_felder().ToString();
                editor.Refresh();
            }
        }

        /// <summary>
        /// Does nothing without a game, without a loaded map or with an empty name.
        /// </summary>
        private void speichern_Click(object sender, EventArgs e)
        {
            if (this.Spiel == null || !this.Spiel.Aktuelle_karte.Geladen)
            {
                return;
            }

            string name = Multifileeditor.Eingabefenster.eingabe("Kartenname", "Bitte geben Sie den Kartennamen an", "");
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            // An existing map is replaced only after a Yes; its entry is removed under the
            // upper-cased name, and the file system is saved, before the new file is written.
            if (this.Spiel.Dateisystem.hole_datei("/Karten/" + name) == null || MessageBox.Show("Die Karte existiert bereist. Soll diese überschrieben werden?", "Kartenname", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (this.Spiel.Dateisystem.hole_datei("/Karten/" + name) != null)
                {
                    this.Spiel.Dateisystem.gehe_zu_pfad("/Karten/").Dateien.Remove(name.ToUpper());
                    this.Spiel.Dateisystem.speichern();
                }

                // The map is written into a new multifile with a single Karten folder holding one
                // binary file, saved as ./Data/<name>.rdf, then loaded into the game's file system
                // so it can be found under /Karten/.
                MemoryMultifile mf = new MemoryMultifile();      //Karte wird erzeugt, ein Ordner wird erzeugt und die Karte eiigetragen
                Binärdatei bd = new Binärdatei();
                bd.Name = name;
                mf.Root.neuer_ordner("Karten").neue_datei(bd);
                bd.Geändert = true;
                this.Spiel.Aktuelle_karte.schreibe_in_stream(new StreamUtil(bd.Daten));
                mf.speichern("./Data/" + name + ".rdf");
                this.Spiel.Dateisystem.lade_mf("./Data/" + name + ".rdf");
            }
        }

        private void Karteneditor_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns to the main menu sub-form.
        /// </summary>
        private void toolStripButton3_Click_1(object sender, EventArgs e)
        {
            this.Hauptformular.unterformular_anzeigen(this.Hauptformular.Hauptmenü);
        }

        /// <summary>
        /// Opens the map properties sub-form.
        /// </summary>
        private void toolStripButton4_Click_1(object sender, EventArgs e)
        {
            this.Hauptformular.unterformular_anzeigen(this.Hauptformular.Karteneigenschaften);
        }

        /// <summary>
        /// Setting a value other than 1, 3 or 5 leaves all three brush buttons unchecked.
        /// </summary>
        public int Pinselgröße
        {
            get { return pinsel_größe; }
            set
            {
                pinsel_größe = value;
                zeige_pinselgröße();
            }
        }

        private void zeige_pinselgröße()
        {
            pinsel1.Checked = Pinselgröße == 1;
            pinsel3.Checked = Pinselgröße == 3;
            pinsel5.Checked = Pinselgröße == 5;
        }

        private void aktualisier_knöpfe_der_objekte()
        {
            foreach (ToolStripButton tb in gebäude)
            {
                // The && stops objekt.Name from being read in terrain or delete mode, where objekt
                // may still be null.
                tb.Checked = typ == Landschaftstyp.objekt && tb.Text == objekt.Name;
            }
        }

        private void pinsel1_Click(object sender, EventArgs e)
        {
            Pinselgröße = 1;
        }

        private void pinsel3_Click(object sender, EventArgs e)
        {
            Pinselgröße = 3;
        }

        private void pinsel5_Click(object sender, EventArgs e)
        {
            Pinselgröße = 5;
        }

        /// <summary>
        /// Switches to removing objects, using the current brush size.
        /// </summary>
        private void objekte_löschen_Click(object sender, EventArgs e)
        {
            Typ = Landschaftstyp.objekt_löschen;
        }
    }
}
