/*
 * Shows commands as bitmaps in a grid of equal cells that scrolls vertically by dragging. A click
 * maps the pointer to a cell, runs that cell's command and then raises Befehl_ausgeführt; hovering
 * writes the command's Infotext into an attached label. Mouse down, move and up share gedrückt,
 * verschieben and maus_position to tell a drag from a click, and verschiebung is the scroll offset
 * used by hit testing and painting alike.
 */
using System;
using System.Collections.Generic;

namespace RTRSP2
{
    using System.Drawing;
    using System.Windows.Forms;

    public class Befehlsmenü : Panel
    {
        /// <summary>
        /// die im Menü angezeigten Befehle
        /// </summary>
        public List<Befehl> befehle;

        private Point größe;

        /// <summary>
        /// die größe der einzelnen Kästchen in Pixel
        /// </summary>
        public Point Größe
        {
            get { return größe; }
            set { größe = value; }
        }

        private Point anzahl_kästchen;
        /// <summary>
        /// die Anzahl der Kästchen (mehr gehen nach unten raus)
        /// </summary>
        public Point Anzahl_Kästchen
        {
            get { return anzahl_kästchen; }
            set { anzahl_kästchen = value; }
        }
      
        private Color hintergrundfarbe;

        /// <summary>
        /// Scroll offset added to every cell position; its Y stays between -(größe.Y *
        /// anzahl_kästchen.Y - Height) and 0.
        /// </summary>
        private Vector verschiebung = new Vector();
        private Label infotext;
        /// <summary>
        /// hier wird der Infotext des Befehls eingeblendet, wenn die Maus über das Feld fährt
        /// </summary>
        public Label Infotext
        {
            get { return infotext; }
            set { infotext = value; }
        }

        public class Befehl_args : EventArgs
        {
            public Point feld;
            public Befehl befehl;

            public Befehl_args(Point feld, Befehl befehl)
            {
                this.feld = feld;
                this.befehl = befehl;
            }
            
        };
        EventHandler<Befehl_args> befehl_ausgeführt;
        /// <summary>
        /// wird geworfen, wenn ein Befehl aktiviert wurde
        /// </summary>
        public event EventHandler<Befehl_args> Befehl_ausgeführt
        {
            add { befehl_ausgeführt += value; }
            remove { befehl_ausgeführt -= value; }
        }

        public Befehlsmenü()
        {
            this.Größe = new Point(32, 32);
            befehle = new List<Befehl>();
        }

        /// <summary>
        /// Pixels the pointer must move with a button held before a press counts as a drag.
        /// </summary>
        private float toleranz = 5;
        private Vector maus_position;
        private bool gedrückt;
        private bool verschieben;
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Painting everything in OnPaint with double buffering avoids flicker, since every
            // drag step calls Refresh.
            this.SetStyle( ControlStyles.UserPaint|ControlStyles.AllPaintingInWmPaint|ControlStyles.OptimizedDoubleBuffer, true );
        }
        protected override void OnResize(EventArgs eventargs)
        {
       	    base.OnResize(eventargs);
            // The lower bound stops the last row from rising above the bottom edge: 10 rows of 32
            // pixels in a 200 pixel panel give -120. When the grid is shorter than the panel this
            // bound is positive, and the next check resets it to 0, so that check must come
            // second.
            if(verschiebung.Y < (größe.Y*anzahl_kästchen.Y- Height)*-1)
            {
                verschiebung.Y = (größe.Y*anzahl_kästchen.Y- Height)*-1;
            }
            if(verschiebung.Y >0)
            {
                verschiebung.Y = 0;
            }

            Refresh();
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Clicks are ignored while verschieben is set, so a drag does not also run a command.
            if (Enabled && !verschieben)
            {
                // With 32 pixel cells, 4 columns and offset Y -40, a click at (70, 50) gives x =
                // 2, y = 2 and nr = 10.
                int x = (e.X - verschiebung.toPoint().X) / größe.X;
                int y = (e.Y - verschiebung.toPoint().Y) / größe.Y;
                int nr = (y * anzahl_kästchen.X) + x;

                Point feld = new Point(x, y);

                // x < anzahl_kästchen.X rejects clicks right of the grid, which would otherwise
                // wrap into the next row's index.
                if (befehle.Count > nr && x < anzahl_kästchen.X)
                {
                    // The command runs before the event is raised, so handlers already see its
                    // effects.
                    befehle[nr].ausführen(feld);

                    if (befehl_ausgeführt != null)
                    {
                        befehl_ausgeführt(this, new Befehlsmenü.Befehl_args(feld, befehle[nr]));
                    }
                }
            }
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            maus_position = new Vector(e.X, e.Y);
            gedrückt = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (gedrückt)
            {
                // Once the pointer strays more than toleranz from the press point, the press stays
                // a drag until the button is released.
                if ((maus_position - new Vector(e.X, e.Y)).betrag() > toleranz)
                {
                    verschieben = true;
                }
            }
            if (Enabled)
            {
                if (verschieben)
                {
                    // Adds only the vertical movement since the last handled move, then stores e.Y
                    // so the next move adds just its own delta.
                    verschiebung.Y += e.Y - maus_position.toPoint().Y;
                    if (verschiebung.Y < (größe.Y * anzahl_kästchen.Y - Height) * -1)
                    {
                        verschiebung.Y = (größe.Y * anzahl_kästchen.Y - Height) * -1;
                    }
                    if (verschiebung.Y > 0)
                    {
                        verschiebung.Y = 0;
                    }

                    maus_position.Y = e.Y;

                    Refresh();
                }
            }
            if (Enabled)
            {
                if (Infotext != null)
                {
                    int x = (e.X - verschiebung.toPoint().X) / größe.X;
                    int y = (e.Y - verschiebung.toPoint().Y) / größe.Y;
                    int nr = y * anzahl_kästchen.X + x;
                    Point zahl = new Point(x, y);
                    // The label is cleared wherever the pointer is over no command.
                    if (befehle.Count > nr && nr >= 0 && x < anzahl_kästchen.X) Infotext.Text = befehle[nr].Infotext;
                    else Infotext.Text = "";
                }
            }
        }

       

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Resetting both flags ends a drag, so the next press starts a fresh click-or-drag
            // decision.
            verschieben = false;
            gedrückt = false;
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (Infotext != null)
            {
                Infotext.Text = "";
            }
        }

        protected override void  OnPaint(PaintEventArgs e)
        {
 	         base.OnPaint(e);
             int index = 0;
             if (anzahl_kästchen.X > 0 && anzahl_kästchen.Y > 0)
             {
                 foreach (Befehl b in befehle)
                 {
                     if (b.Bitmap != null)
                     {
                         // Commands fill cells row by row; each bitmap keeps its own size rather
                         // than being scaled to the cell.
                         e.Graphics.DrawImage(b.Bitmap, new Rectangle((index % anzahl_kästchen.X) * größe.X + verschiebung.toPoint().X, (index / anzahl_kästchen.X) * größe.Y + verschiebung.toPoint().Y, b.Bitmap.Width, b.Bitmap.Height));
                     }
                     index++;
                 }
             }
             Pen stift = new Pen(ForeColor);
             // anzahl_kästchen.Y + 1 horizontal and anzahl_kästchen.X + 1 vertical lines outline
             // every cell, shifted by the same offset as the bitmaps.
             for (int y = 0; y <= anzahl_kästchen.Y; y++)
             {
                 e.Graphics.DrawLine(stift, 0, y * größe.Y + verschiebung.toPoint().Y, anzahl_kästchen.X * größe.X + verschiebung.toPoint().X, y * größe.Y + verschiebung.toPoint().Y);
             }
             for (int x = 0; x <= anzahl_kästchen.X; x++)
             {
                 e.Graphics.DrawLine(stift, x * größe.X + verschiebung.toPoint().X, verschiebung.toPoint().Y, x * größe.X + verschiebung.toPoint().X, anzahl_kästchen.Y * größe.Y + verschiebung.toPoint().Y);
             }
             stift.Dispose();

        }

        /// <summary>
        /// fügt einen Befehl hinzu. ein Befehl ist ein bild im Kasten, wobei ein Kasten (auch mehrere) die Größe eines Objektbildes haben sollten
        /// </summary>
        /// <param name="befehl"></param>
        public void befehl_hinzufügen(Befehl befehl)
        {
            befehle.Add(befehl);
            this.Refresh();
        }
        /// <summary>
        /// löscht alle Befehle aus der Liste
        /// </summary>
        public void befehle_leeren()
        {
            befehle.Clear();
            Refresh();
        }
        /// <summary>
        /// lässt die Liste die Befehle einer anderen Liste sein
        /// </summary>
        /// <param name="liste">die alte Liste</param>
        public void linke_befehlsliste(List<Befehl> liste)
        {
            // The menu keeps the passed list object, so later changes through either reference
            // appear at the next paint; unlike the other list methods this calls no Refresh.
            befehle = liste;
        }
    }
}
