/*
 * Draws the current map as an isometric grid and turns mouse input into field events. Field (x, y)
 * maps to the pixel x*(L, L/2) + y*(-L, L/2) - (L, L), where L is Feld_größe. erster_ and
 * zweiter_linear_koeffizient invert that projection, and blickpunkt shifts the whole picture, so
 * dragging and Mittelpunkt scroll the view. OnPaint stores its Graphics in g and calls
 * neuzeichnen, which draws landscape, objects, overlays, target markers, field texts and the
 * newest messages in that order, each layer over the one before.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RTRSP2
{
    public class Spielfeld : Darstellung
    {
        #region Klassen
        /// <summary>
        /// Event data for field clicks, hovers and double clicks: the floored field coordinate plus
        /// the mouse button.
        /// </summary>
        public class Feld_maus_args : EventArgs 
        {
            private System.Drawing.Point feld;
            private MouseButtons knopf;

            public MouseButtons Knopf
            {
                get { return knopf; }
                set { knopf = value; }
            }
                        

            public Feld_maus_args(System.Drawing.Point feld, MouseButtons knopf)
            {
                Feld = feld;
                Knopf = knopf;
            }

            public System.Drawing.Point Feld
            {
                get { return feld; }
                set { feld = value; }
            }
        }
        #endregion

        #region Variablen
        /// <summary>
        /// Pixel offset added to every projected field position; changing it scrolls the view.
        /// </summary>
        private System.Drawing.Point blickpunkt;
        private System.Drawing.Bitmap fenster;
        private float factor_fenster_größe;
        private System.Drawing.Point fenster_position;
        private int maximal_angezeigte_Nachrichten;
        private int feld_größe;
        /// <summary>
        /// Graphics of the paint in progress. Only OnPaint assigns it, and zeichne_bitmap and
        /// schreibe draw through it, so drawing outside a paint cycle uses whatever OnPaint stored
        /// last.
        /// </summary>
        private Graphics g;
        /// <summary>
        /// gedrückt marks that the Verschieben button is held down. verschieben becomes true once
        /// the drag has moved more than 5 pixels, and it then suppresses the click that ends the
        /// drag.
        /// </summary>
        protected bool gedrückt;
        protected bool verschieben;
        private Vector alte_maus_position;
        private Vector maus_position_gedrückt;
        private MouseButtons verschieben_mausknopf;
        private bool feldtext_anzeigen = true;
        /// <summary>
        /// Last hovered field. OnMouseMove compares against it so that Feld_Mausbewegen fires only
        /// when the field changes.
        /// </summary>
        protected Vector altes_feld = new Vector(0, 0);

        #endregion

        #region Properties

        public System.Drawing.Point Blickpunkt
        {
            get { return blickpunkt; }
            set { blickpunkt = value; }
        }

        public System.Drawing.Point Fenster_position
        {
            get { return fenster_position; }
            set { fenster_position = value; }
        }


        #endregion


        public Spielfeld()
        {
            factor_fenster_größe = 1.0f;
            fenster_position = new System.Drawing.Point(0, 0);
            blickpunkt = new System.Drawing.Point(0, 0);
            feld_größe = 32;
        }

        public float Factor_fenster_größe
        {
            get { return factor_fenster_größe; }
            set
            {
                factor_fenster_größe = value;
                neues_fenster();
            }
        }

        /// <summary>
        /// Runs only when the control has a size and a loaded map. It sets blickpunkt.X to minus
        /// the X of fy * Größe.Y, which is how far the map reaches left of the origin. Example: L =
        /// 32 and Größe.Y = 10 give punkt_unten.X = -320, so blickpunkt becomes (320, 0).
        /// </summary>
        public void neues_fenster()
        {
            if (factor_fenster_größe > 0 && Width > 0 && Height > 0 &&
                Spiel != null && Spiel.Aktuelle_karte != null && Spiel.Aktuelle_karte.Geladen)
            {
                int größe = Feld_größe;
                Vector fx = new Vector(1, 0.5f) * größe;
                Vector fy = new Vector(-1, 0.5f) * größe;
                Vector schirmpos = new Vector(0.0f, 0.0f);
                Vector punkt_rechts = fx * Spiel.Aktuelle_karte.Größe.X;
                Vector punkt_unten = fy * Spiel.Aktuelle_karte.Größe.Y;
                Vector punkt_gesamt = punkt_rechts + punkt_unten;
                float xmin = punkt_rechts.X;
                float xmax = punkt_unten.X;
                float ymin = punkt_gesamt.Y;
                float ymax = schirmpos.Y;

                blickpunkt = new System.Drawing.Point((int)(-1 * punkt_unten).X, 0);
            }
        }


        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        /// <summary>
        /// Repaints at once, so the visible field range follows the new size.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);

            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Kept for the drawing helpers, which take no Graphics parameter.
            g = e.Graphics;
            

            g.Clear(Color.Black);
            g.DrawRectangle(Pens.Black, new Rectangle(0, 0, Width - 1, Height - 1));
            if (Spiel != null && Spiel.Landschaften_geladen && Spiel.Aktuelle_karte != null 
                && Spiel.Aktuelle_karte.Geladen)
            {
                // Resetting this here lets hole_feld_an_bildpunkt work in plain control pixels
                // during and after painting.
                fenster_position = new System.Drawing.Point(0, 0);
                neuzeichnen();
            }
        }

        /// <summary>
        /// Inverts the projection for the x field. A pixel is (L(x-y), L(x+y)/2), so 0.5*X + Y
        /// equals L*x. Example: L = 32 and pixel (64, 64) give (32 + 64) / 32 = 3.
        /// </summary>
        private float erster_linear_koeffizient(Vector c, int p)
        {
            return (0.5f * c.X + c.Y) / p;
        }

        /// <summary>
        /// Inverts the projection for the y field: Y - 0.5*X equals L*y. Pixel (64, 64) with L = 32
        /// gives (64 - 32) / 32 = 1.
        /// </summary>
        private float zweiter_linear_koeffizient(Vector c, int p)
        {
            return (c.Y - 0.5f * c.X) / p;
        }

        #region Component Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // SpielfeldNeu
            // 
            this.SuspendLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public bool Feldtext_anzeigen
        {
            get { return feldtext_anzeigen; }
            set { feldtext_anzeigen = value; }
        }

        public void neuzeichnen()
        {
            // The grid is turned 45 degrees. The smallest x field therefore sits at the top-left
            // window corner, the smallest y at top-right, the largest x at bottom-right and the
            // largest y at bottom-left, so each bound takes one coordinate from a different
            // corner. The +1 makes the upper bounds exclusive.
            System.Drawing.Point[] eckfelder = new System.Drawing.Point[4];
            for (int i = 0; i < 4; i++)
            {
                eckfelder[i] = eckpunkt(i + 1).abrunden().toPoint();
            }
            System.Drawing.Point obere_ecke = new System.Drawing.Point(eckfelder[0].X, eckfelder[1].Y);
            System.Drawing.Point untere_ecke = new System.Drawing.Point(eckfelder[2].X + 1, eckfelder[3].Y + 1);

            // Clamping to 0 and to the map size keeps the loops inside Felder.
            if (obere_ecke.X < 0) obere_ecke.X = 0;
            if (obere_ecke.Y < 0) obere_ecke.Y = 0;

            if (untere_ecke.X > Spiel.Aktuelle_karte.Größe.X) untere_ecke.X = Spiel.Aktuelle_karte.Größe.X;
            if (untere_ecke.Y > Spiel.Aktuelle_karte.Größe.Y) untere_ecke.Y = Spiel.Aktuelle_karte.Größe.Y;

            Vector fx = new Vector(1, 0.5f) * Feld_größe;
            Vector fy = new Vector(-1, 0.5f) * Feld_größe;

            

            if (Spiel != null && Spiel.Landschaften_geladen && Spiel.Aktuelle_karte != null 
                && Spiel.Aktuelle_karte.Geladen)
            {

                // Horizontale Schleife starten
                Vector xschleife = feld_nach_fensterpixel(obere_ecke);// Position auf dem Bitmap, an der die nächste Grafik gezeichnet wird
                Vector yschleife = new Vector();// Sie wird statt xschleife verwendet, wenn es horizontalen fortgesetzt wird.
                Vector schleife = new Vector();// Diese Schleife arbeitet genauso, wie die horizontale Schleife, nur das es um eine 45°-Drehung nach rechts gedreht ist
                Vector zusatz = new Vector(0, Feld_größe);
                // Steps through the fields in pixels instead of projecting each one. It starts at
                // the window pixel of obere_ecke, adds fy for each next y and fx for each next x.
                for (int x = obere_ecke.X; x < untere_ecke.X; x++)
                {
                    yschleife.setze(xschleife);
                    for (int y = obere_ecke.Y; y < untere_ecke.Y; y++)
                    {
                        Feld f = Spiel.Aktuelle_karte.Felder[x][y];
                        Bitmap bmp = Spiel.Grafikliste.grafik_holen("Landschaften",f.Landschaftsbild, f.Landschaftsvariation);
                        schleife.setze(yschleife);
                        if (bmp != null)
                        {
                        // Tiles that are not exactly 2*L high are moved down by L, the same rule
                        // zeichne_feld applies.
                        if (bmp.Height != 2 * Feld_größe)
                           schleife.add(zusatz);

                           zeichne_bitmap(bmp, schleife.toPoint());
                        }

                        // Rechtsschleife weiterschalten
                        yschleife.add(fy);
                     }
                     // Unten Schleife weiterschalten
                     xschleife.add(fx);
                }

                // Die externen Strukturen durchgehen.
                // Sie sind in einer Tabelle gespeichert. Der Schlüssel des Verzeichnisses ist die Kartenposition.
                foreach (Kartenobjekt ko in Spiel.Aktuelle_karte.Objektliste.Values)
                {
                    // Each object's graphic is chosen by name and Status. An object without a
                    // graphic is skipped, and so is its stability bar.
                    Bitmap bmp = Spiel.Grafikliste.grafik_holen(ko.Name, ko.Status, 0);
                    if (bmp == null)
                        continue;

                    int l = Feld_größe;
                    Vector pos = new Vector(fenster_position);
                    Vector blick = new Vector(blickpunkt);
                    Vector fx1 = new Vector(1, 0.5f) * l;
                    Vector fy1 = new Vector(-1, 0.5f) * l;
                    Vector halb = new Vector(l, l);

                    // Same projection as feld_nach_globale_pixel, plus blickpunkt and
                    // fenster_position.
                    Vector globaler_pixel = (ko.Position.X * fx1 + ko.Position.Y * fy1 - halb + blick + pos);

                    // Centres a wider bitmap on the field and raises a taller one so its base
                    // covers the object's Größe fields. Example: L = 32, a 64x96 bitmap and Größe
                    // 1 give (0, 32), so the bitmap is drawn 32 pixels higher.
                    Vector rueckw = new Vector((bmp.Width - Feld_größe * 2) / 2, bmp.Height - Feld_größe - ko.Größe * Feld_größe);
                    Vector fensterzeichnen = globaler_pixel - rueckw;

                    zeichne_bitmap(bmp, fensterzeichnen.toPoint());

                    // The bar appears only for damaged objects that are not destroyed.
                    if (ko.Stabilität < ko.Maximal_Stabilität && ko.Stabilität > 0)
                    {
                        int bbreit = 6;
                        rueckw = new Vector(Feld_größe, Feld_größe + ko.Größe * Feld_größe - bbreit);
                        fensterzeichnen = globaler_pixel + rueckw;
                        // The bar length is the length of a diamond edge L*Größe wide and half as
                        // high, minus the bar width. For L = 32 and Größe 1 that is
                        // floor(sqrt(1024 + 256)) - 6 = 35 - 6 = 29.
                        int laenge = (int)Math.Floor(Math.Sqrt(Math.Pow(ko.Größe * Feld_größe, 2) + Math.Pow(ko.Größe * Feld_größe / 2, 2))) - bbreit;
                        zeichne_stabilität(fensterzeichnen.toPoint(), laenge, ko.Größe + 1, (float)ko.Stabilität / ko.Maximal_Stabilität);
                    }

                }

               
                
                // A separate pass, so object overlays lie above every object bitmap. Overlay
                // positions are offsets from the window pixel of the owning field.
                foreach (Kartenobjekt ko in Spiel.Aktuelle_karte.Objektliste.Values)
                {
                    foreach (Überlagerung u in ko.Darstellung.Überlagerungen(this))
                    {
                        Bitmap bmp = Spiel.Grafikliste.überlagerungsgrafik_holen(u.Name, u.Bild);
                        Vector pos_gebäude = u.Position;
                        Vector pos_fenster = feld_nach_fensterpixel(ko.Position);
                        Vector pos_gesamt = pos_gebäude + pos_fenster;
                        if (bmp != null)
                            zeichne_bitmap(bmp, pos_gesamt.toPoint());
                    }
                }

                // Rocket overlays hold global pixel positions (see letze_rakete_holen), so only
                // blickpunkt is added here. The base zeichne_bitmap does not apply u.Drehung.
                if (raketen_zeichnen)
                {
                    foreach (Überlagerung u in Überlagerungen)
                    {
                        Bitmap bmp = Spiel.Grafikliste.überlagerungsgrafik_holen(u.Name, u.Bild);
                        Vector fpos = new Vector(blickpunkt);
                        Vector rpos = u.Position + fpos;
                        if (bmp != null)
                            zeichne_bitmap(bmp, rpos.toPoint(), u.Drehung);
                    }
                }
                foreach (Angriffsobjekt ob in Spiel.Spiellogik.Aktueller_spieler.Angriffsobjektliste)
                {
                    // Target markers are drawn only for attacks aimed at the map on display. A
                    // Zielposition.X of -1 or less is skipped.
                    if (Spiel.Aktuelle_karte == ob.Gegnerische_karte)
                    {
                        if (ob.Zielposition.X > -1)
                        {
                            Bitmap bmp_ziel = Spiel.Grafikliste.überlagerungsgrafik_holen("rakete", 2);

                            if (bmp_ziel != null) zeichne_feld(ob.Zielposition, bmp_ziel);
                        }
                    }
                }

                // Karte durchlaufen und Texte
                if (Feldtext_anzeigen)
                {
                    // The text pass repeats the landscape stepping, so texts lie above all
                    // graphics.
                    xschleife = feld_nach_fensterpixel(obere_ecke);
                    yschleife = new Vector();
                    schleife = new Vector();
                    for (int x = obere_ecke.X; x < untere_ecke.X; x++)
                    {
                        yschleife.setze(xschleife);
                        for (int y = obere_ecke.Y; y < untere_ecke.Y; y++)
                        {
                            Feld f = Spiel.Aktuelle_karte.Felder[x][y];

                            schleife.setze(yschleife);
                            if (f.Text != null && f.Text != "")
                            {
                                // Offset (L, 1.5*L) from the tile's drawing position is the point
                                // where schreibe_mittig receives the text.
                                schleife += new Vector(Feld_größe, 1.5f * Feld_größe);
                                schreibe_mittig(f.Text, schleife.toPoint());
                            }



                            // Rechtsschleife weiterschalten
                            yschleife.add(fy);
                        }
                        // Unten Schleife weiterschalten
                        xschleife.add(fx);
                    }
                }
            }

            //Nachrichten
            if (Spiel.Nachrichten != null && !Spiel.Nachrichten.ist_leer())
            {
                // Shows at most maximal_angezeigte_Nachrichten of the newest messages, 14 pixels
                // apart from the top. Example: 7 messages with a limit of 5 give anfang = 2, which
                // draws entries 2 to 6 at y = 0 to 56. The limit stays 0 until it is set, and then
                // nothing is drawn.
                int anfang = 0;
                if (Spiel.Nachrichten.anzahl() < maximal_angezeigte_Nachrichten)
                    anfang = 0;
                else
                    anfang = Spiel.Nachrichten.anzahl() - maximal_angezeigte_Nachrichten;


                for (int x = anfang; x < Spiel.Nachrichten.anzahl(); x++)
                {
                    schreibe(Spiel.Nachrichten[x].Text, new System.Drawing.Point(5, 14*(x-anfang)));
                }
            }
        }


        /// <summary>
        /// Overridable hook; the base draws nothing. The same holds for zeichne_stabilität.
        /// </summary>
        protected virtual void schreibe_mittig(string text, System.Drawing.Point pos)
        {
        
        }

        protected virtual void zeichne_stabilität(System.Drawing.Point position, int breite, int höhe, float stabilität)
        {
        }

        public int Maximal_angezeigte_Nachrichten
        {
            get { return maximal_angezeigte_Nachrichten; }
            set { maximal_angezeigte_Nachrichten = value; }
        }

        /// <summary>
        /// Draws black Arial 12 through g, creating and disposing the font on every call.
        /// </summary>
        public virtual void schreibe(String text, System.Drawing.Point pos)
        {
            using (System.Drawing.Font schrift = new System.Drawing.Font("Arial",12))
                g.DrawString(text, schrift, Brushes.Black, pos);
        }


        /// <summary>
        /// Window pixel of a field's tile; fenster_position is not added here.
        /// </summary>
        public Vector feld_nach_fensterpixel(System.Drawing.Point feld)
        {
            Vector fpos = new Vector(blickpunkt); 
            return feld_nach_globale_pixel(feld) + fpos;
        }
        /// <summary>
        /// Zeichnet Bilder der Größe Feldgröße×Feldgröße auf einem Feld
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="bmp"></param>
        private void zeichne_feld(System.Drawing.Point pos, System.Drawing.Bitmap bmp)
        {
            zeichne_feld(pos.X, pos.Y, bmp);
        }

        /// <summary>
        /// Same projection as feld_nach_globale_pixel plus blickpunkt. Bitmaps that are not 2*L
        /// high move down by L, as in the landscape loop.
        /// </summary>
        private void zeichne_feld(int x, int y, System.Drawing.Bitmap bmp)
        {
            int l = Feld_größe;
            Vector blick = new Vector(blickpunkt);
            Vector fx = new Vector(1, 0.5f) * l;
            Vector fy = new Vector(-1, 0.5f) * l;
            Vector halb = new Vector(l, l);
            
            Vector katpos = (x * fx + y * fy - halb + blick);      
            
            if (bmp.Height != 2 * Feld_größe)
            {
                Vector zusatz = new Vector(0, l);
                katpos += zusatz;
            }

            zeichne_bitmap(bmp, katpos.toPoint());
        }

        protected virtual void zeichne_bitmap(System.Drawing.Bitmap bmp, System.Drawing.Point pos)
        {
            zeichne_bitmap(bmp, pos, 0.0f);
        }

        /// <summary>
        /// Draws at the bitmap's own size; drehung is not used in this base version.
        /// </summary>
        protected virtual void zeichne_bitmap(System.Drawing.Bitmap bmp, System.Drawing.Point pos, float drehung)
        {
            g.DrawImage(bmp, new Rectangle(pos.X, pos.Y, bmp.Width, bmp.Height));
        }

        /// <summary>
        /// Turns a control pixel into fractional field coordinates, which callers floor with
        /// abrunden. It inverts only x*fx + y*fy, without the (L, L) tile offset that
        /// feld_nach_globale_pixel subtracts.
        /// </summary>
        public Vector hole_feld_an_bildpunkt(System.Drawing.Point bildpunkt)
        {
            Vector blick = new Vector(blickpunkt);
            Vector fenstpos = new Vector(fenster_position);
            Vector bild = new Vector(bildpunkt);

            Vector globaler_pixel = bild - fenstpos;
            Vector pixel = globaler_pixel - blick;


            return new Vector(erster_linear_koeffizient(pixel, Feld_größe), zweiter_linear_koeffizient(pixel, Feld_größe));
        }

        public Vector globaler_pixel_zu_feld(Vector pixel)
        {
            return new Vector(erster_linear_koeffizient(pixel, Feld_größe), zweiter_linear_koeffizient(pixel, Feld_größe));
        }

        /// <summary>
        /// WinForms raises MouseClick before MouseUp, so after a drag verschieben is still true
        /// here and the click is dropped.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (Spiel != null && Spiel.Aktuelle_karte != null && Spiel.Aktuelle_karte.Geladen)
            {

                System.Drawing.Point feld = hole_feld_an_bildpunkt(new System.Drawing.Point(e.X, e.Y)).abrunden().toPoint();
                if (Spiel.Aktuelle_karte.ist_feld_auf_karte(feld) && !verschieben)
                {
                    if (Feld_Mausklick != null)
                    {
                        Feld_Mausklick(this, new Feld_maus_args(feld, e.Button));
                    }
                }
            }
        }

        public int Feld_größe
        {
            get { return feld_größe; }
            set { feld_größe = value; }
        }
        /// <summary>
        /// 1 is top-left, 2 top-right, 3 bottom-right, 4 bottom-left and 5 the centre of the
        /// control; any other value returns null.
        /// </summary>
        public Vector eckpunkt(int ecke)
        {
            switch (ecke)
            {
                case 1:
                    return hole_feld_an_bildpunkt(new System.Drawing.Point(0, 0));
                case 2:
                    return hole_feld_an_bildpunkt(new System.Drawing.Point(Width - 1, 0));
                case 4:
                    return hole_feld_an_bildpunkt(new System.Drawing.Point(0, Height - 1));
                case 3:
                    return hole_feld_an_bildpunkt(new System.Drawing.Point(Width - 1, Height - 1));
                case 5:
                    return hole_feld_an_bildpunkt(new System.Drawing.Point((Width - 1) / 2, (Height - 1) / 2));
            }
            return null;
        }

        public Vector Mittelpunkt
        {
            get
            {
                return eckpunkt(5);
            }
            // Sets blickpunkt so the given field coordinate lands at the window centre, the
            // inverse of the getter while fenster_position is 0. Example: L = 32, a 201x101
            // control and (3, 1) give centre (100, 50), pixel (64, 64) and blickpunkt (36, -14).
            set
            {
                int l = Feld_größe;
                Vector fx = new Vector(1, 0.5f) * l;
                Vector fy = new Vector(-1, 0.5f) * l;
                Vector blick = new Vector(blickpunkt);

                Vector pixelzahl = value.X * fx + value.Y * fy;
                Vector fenstermitte = new Vector((Width - 1) / 2, (Height - 1) / 2);

                blickpunkt = (fenstermitte - (pixelzahl)).toPoint();
                if (onVerschieben != null)
                {
                    onVerschieben(this, new EventArgs());
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            verschieben = false;
            gedrückt = false;
        }

        public MouseButtons Verschieben
        {
            get { return verschieben_mausknopf; }
            set { verschieben_mausknopf = value; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // A drag can start only with the button chosen in Verschieben. Both stored positions
            // begin at the press point.
            if (e.Button == Verschieben)
            {
                gedrückt = true;
                verschieben = false;
                alte_maus_position = new Vector(e.X, e.Y);
                maus_position_gedrückt = alte_maus_position;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Vector feld = hole_feld_an_bildpunkt(new System.Drawing.Point(e.X, e.Y)).abrunden();

            if (Spiel != null && Spiel.Aktuelle_karte != null && Spiel.Aktuelle_karte.Geladen)
            {
                Vector maus = new Vector(e.X, e.Y);



                // Dragging moves blickpunkt by the mouse movement since the last event, then
                // repaints. The 5-pixel threshold is measured from the press point, not per step.
                if (gedrückt && maus != alte_maus_position)
                {
                    if ((maus_position_gedrückt - maus).betrag() > 5)
                        verschieben = true;
                    Vector blick = new Vector(blickpunkt);
                    blick = blick - alte_maus_position + maus;

                    alte_maus_position = maus;
                    blickpunkt = blick.toPoint();
                    if (onVerschieben != null)
                    {
                        onVerschieben(this, new EventArgs());
                    }
                    Refresh();
                }
                else if (!gedrückt && (altes_feld - feld).betrag() > 0.3f && Spiel.Aktuelle_karte.ist_feld_auf_karte(feld.toPoint()))
                {
                    altes_feld = feld;
                    if (Feld_Mausbewegen != null)
                    {
                        Feld_Mausbewegen(this, new Feld_maus_args(feld.toPoint(), e.Button));
                    }
                }
            }
        }

        #region Events

        public event EventHandler onVerschieben;

        public event EventHandler<Feld_maus_args> Feld_Mausklick;
        public event EventHandler<Feld_maus_args> Feld_Mausbewegen;
        #endregion

        public Vector feld_nach_globale_pixel(System.Drawing.Point feld)
        {

            int l = Feld_größe;
            Vector fx = new Vector(1, 0.5f) * l;
            Vector fy = new Vector(-1, 0.5f) * l;
            Vector halb = new Vector(l, l);

            Vector globaler_pixel = (feld.X * fx + feld.Y * fy - halb);

            return globaler_pixel;
        }
        public void letze_rakete_holen()
        {
            // Takes the current player's last attack object; with an empty list the index -1
            // throws. Only a Rakete gets an overlay, placed at the global pixel of its building,
            // to which drawing later adds blickpunkt.
            Angriffsobjekt ang = Spiel.Spiellogik.Aktueller_spieler.Angriffsobjektliste[Spiel.Spiellogik.Aktueller_spieler.Angriffsobjektliste.Count - 1];
            if(ang is Rakete)
            {
                System.Drawing.Point abschussposition = feld_nach_globale_pixel(ang.Gebäude.Position).toPoint();
                Überlagerungen.Add(new Überlagerung_Rakete(this, "rakete",0,abschussposition));
            }
        }


        #region Überlagerung
        
        public List<Überlagerung> Überlagerungen = new List<Überlagerung>();

        /// <summary>
        /// Runs every overlay's timer first and then removes the marked ones in a separate pass,
        /// because removing inside foreach would throw. x advances only when nothing was removed at
        /// that index.
        /// </summary>
        public void timer_von_überlagerung_ausführen()
        {
            foreach (Überlagerung ü in Überlagerungen)
            {
                ü.timer_ausführen();
            }
            for (int x = 0; x < Überlagerungen.Count; )
            {
                Überlagerung ü = Überlagerungen[x];
                if (ü.Zum_löschen_markiert)
                    Überlagerungen.Remove(ü);
                else
                    x++;
            }
        }

        public bool raketen_zeichnen = true;

        /// <summary>
        /// Floors the field under a global pixel and asks the map whether that field lies on it.
        /// </summary>
        public bool ist_globaler_pixel_im_spielfeld(Vector pixel)
        {
            return Spiel.Aktuelle_karte.ist_feld_auf_karte(this.globaler_pixel_zu_feld(pixel).abrunden().toPoint());

        }
        #endregion

        #region Mausklick
        /// <summary>
        /// Unlike a single click, this checks neither Geladen nor a drag, and it always reports
        /// MouseButtons.None.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            System.Drawing.Point feld = hole_feld_an_bildpunkt(new System.Drawing.Point(e.X, e.Y)).abrunden().toPoint();
            if (Spiel != null && Spiel.Aktuelle_karte != null && Spiel.Aktuelle_karte.ist_feld_auf_karte(feld))
            {
                if (Feld_Mausdoppelklick != null)
                {
                    Feld_Mausdoppelklick(this, new Feld_maus_args(feld, MouseButtons.None));
                }
            }
        }

        public event EventHandler<Feld_maus_args> Feld_Mausdoppelklick;
        #endregion

    }
}
