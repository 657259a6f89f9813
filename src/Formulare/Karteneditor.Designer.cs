namespace RTRSP2.Formulare
{
    partial class Karteneditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Vector vector1 = new Vector();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Karteneditor));
            this.editor = new DirectX_Spielfeld();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.laden = new System.Windows.Forms.ToolStripButton();
            this.speichern = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBox2 = new System.Windows.Forms.ToolStripTextBox();
            this.gras = new System.Windows.Forms.ToolStripButton();
            this.wasser = new System.Windows.Forms.ToolStripButton();
            this.gebirge = new System.Windows.Forms.ToolStripButton();
            this.matsch = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.info_text = new System.Windows.Forms.ToolStripLabel();
            this.pinsel1 = new System.Windows.Forms.ToolStripButton();
            this.pinsel3 = new System.Windows.Forms.ToolStripButton();
            this.pinsel5 = new System.Windows.Forms.ToolStripButton();
            this.objekte_löschen = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.bebaubare_felder = new System.Windows.Forms.ToolStripLabel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // editor
            // 
            this.editor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.editor.Blickpunkt = new System.Drawing.Point(-13019, -8401);
            this.editor.Factor_fenster_größe = 1F;
            this.editor.Feld_größe = 32;
            this.editor.Fenster_position = new System.Drawing.Point(0, 0);
            this.editor.Location = new System.Drawing.Point(3, 3);
            this.editor.Maximal_angezeigte_Nachrichten = 0;
            vector1.X = 476.4063F;
            vector1.Y = 59.90625F;
            this.editor.Mittelpunkt = vector1;
            this.editor.Name = "editor";
            this.editor.Size = new System.Drawing.Size(620, 362);
            this.editor.Spiel = null;
            this.editor.TabIndex = 0;
            this.editor.Verschieben = System.Windows.Forms.MouseButtons.Right;
            this.editor.Feld_Mausbewegen += new System.EventHandler<Spielfeld.Feld_maus_args>(this.editor_Feld_Mausbewegen);
            this.editor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.editor_MouseClick);
            this.editor.Feld_Mausklick += new System.EventHandler<Spielfeld.Feld_maus_args>(this.editor_Feld_Mausklick);
            this.editor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.editor_MouseDown);
            this.editor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.editor_MouseUp);
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.editor);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(626, 368);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(626, 407);
            this.toolStripContainer1.TabIndex = 1;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.laden,
            this.speichern,
            this.toolStripButton4,
            this.toolStripButton3,
            this.toolStripLabel2,
            this.toolStripTextBox1,
            this.toolStripLabel1,
            this.toolStripTextBox2,
            this.gras,
            this.wasser,
            this.gebirge,
            this.matsch,
            this.toolStripButton2,
            this.info_text,
            this.pinsel1,
            this.pinsel3,
            this.pinsel5,
            this.objekte_löschen,
            this.toolStripLabel3,
            this.bebaubare_felder});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(623, 39);
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton1.Text = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // laden
            // 
            this.laden.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.laden.Image = ((System.Drawing.Image)(resources.GetObject("laden.Image")));
            this.laden.ImageTransparentColor = System.Drawing.Color.White;
            this.laden.Name = "laden";
            this.laden.Size = new System.Drawing.Size(36, 36);
            this.laden.Text = "Laden";
            this.laden.Click += new System.EventHandler(this.laden_Click);
            // 
            // speichern
            // 
            this.speichern.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.speichern.Image = ((System.Drawing.Image)(resources.GetObject("speichern.Image")));
            this.speichern.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.speichern.Name = "speichern";
            this.speichern.Size = new System.Drawing.Size(36, 36);
            this.speichern.Text = "Speichern";
            this.speichern.Click += new System.EventHandler(this.speichern_Click);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton4.Text = "toolStripButton4";
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click_1);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton3.Text = "Schließen";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click_1);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(42, 36);
            this.toolStripLabel2.Text = "Größe:";
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(50, 39);
            this.toolStripTextBox1.Text = "60";
            this.toolStripTextBox1.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(10, 36);
            this.toolStripLabel1.Text = ":";
            // 
            // toolStripTextBox2
            // 
            this.toolStripTextBox2.Name = "toolStripTextBox2";
            this.toolStripTextBox2.Size = new System.Drawing.Size(50, 39);
            this.toolStripTextBox2.Text = "60";
            this.toolStripTextBox2.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // gras
            // 
            this.gras.Checked = true;
            this.gras.CheckState = System.Windows.Forms.CheckState.Checked;
            this.gras.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.gras.Image = ((System.Drawing.Image)(resources.GetObject("gras.Image")));
            this.gras.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.gras.ImageTransparentColor = System.Drawing.Color.White;
            this.gras.Name = "gras";
            this.gras.Size = new System.Drawing.Size(36, 36);
            this.gras.Text = "Gras";
            this.gras.Click += new System.EventHandler(this.gras_Click);
            // 
            // wasser
            // 
            this.wasser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.wasser.Image = ((System.Drawing.Image)(resources.GetObject("wasser.Image")));
            this.wasser.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.wasser.Name = "wasser";
            this.wasser.Size = new System.Drawing.Size(36, 36);
            this.wasser.Text = "Wasser";
            this.wasser.Click += new System.EventHandler(this.wasser_Click);
            // 
            // gebirge
            // 
            this.gebirge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.gebirge.Image = ((System.Drawing.Image)(resources.GetObject("gebirge.Image")));
            this.gebirge.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.gebirge.Name = "gebirge";
            this.gebirge.Size = new System.Drawing.Size(36, 36);
            this.gebirge.Text = "Gebirge";
            this.gebirge.Click += new System.EventHandler(this.gebirge_Click);
            // 
            // matsch
            // 
            this.matsch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.matsch.Image = ((System.Drawing.Image)(resources.GetObject("matsch.Image")));
            this.matsch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.matsch.Name = "matsch";
            this.matsch.Size = new System.Drawing.Size(36, 36);
            this.matsch.Text = "Matsch";
            this.matsch.Click += new System.EventHandler(this.matsch_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.CheckOnClick = true;
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(32, 36);
            this.toolStripButton2.Text = "Info";
            this.toolStripButton2.Visible = false;
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click_1);
            // 
            // info_text
            // 
            this.info_text.Name = "info_text";
            this.info_text.Size = new System.Drawing.Size(86, 15);
            this.info_text.Text = "toolStripLabel3";
            this.info_text.Visible = false;
            // 
            // pinsel1
            // 
            this.pinsel1.BackColor = System.Drawing.SystemColors.Control;
            this.pinsel1.Checked = true;
            this.pinsel1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.pinsel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pinsel1.Image = ((System.Drawing.Image)(resources.GetObject("pinsel1.Image")));
            this.pinsel1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pinsel1.Name = "pinsel1";
            this.pinsel1.Size = new System.Drawing.Size(36, 36);
            this.pinsel1.Text = "Pinselgröße 1";
            this.pinsel1.Click += new System.EventHandler(this.pinsel1_Click);
            // 
            // pinsel3
            // 
            this.pinsel3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pinsel3.Image = ((System.Drawing.Image)(resources.GetObject("pinsel3.Image")));
            this.pinsel3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pinsel3.Name = "pinsel3";
            this.pinsel3.Size = new System.Drawing.Size(36, 36);
            this.pinsel3.Text = "Pinselgröße 3";
            this.pinsel3.Click += new System.EventHandler(this.pinsel3_Click);
            // 
            // pinsel5
            // 
            this.pinsel5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pinsel5.Image = ((System.Drawing.Image)(resources.GetObject("pinsel5.Image")));
            this.pinsel5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pinsel5.Name = "pinsel5";
            this.pinsel5.Size = new System.Drawing.Size(36, 36);
            this.pinsel5.Text = "Pinselgröße 5";
            this.pinsel5.Click += new System.EventHandler(this.pinsel5_Click);
            // 
            // objekte_löschen
            // 
            this.objekte_löschen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.objekte_löschen.Image = ((System.Drawing.Image)(resources.GetObject("objekte_löschen.Image")));
            this.objekte_löschen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.objekte_löschen.Name = "objekte_löschen";
            this.objekte_löschen.Size = new System.Drawing.Size(36, 36);
            this.objekte_löschen.Text = "Objekte löschen";
            this.objekte_löschen.Click += new System.EventHandler(this.objekte_löschen_Click);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(101, 15);
            this.toolStripLabel3.Text = "Bebaubare Felder:";
            // 
            // bebaubare_felder
            // 
            this.bebaubare_felder.AutoSize = false;
            this.bebaubare_felder.Name = "bebaubare_felder";
            this.bebaubare_felder.Size = new System.Drawing.Size(31, 15);
            this.bebaubare_felder.Text = "1000";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // Karteneditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "Karteneditor";
            this.Size = new System.Drawing.Size(626, 407);
            this.VisibleChanged += new System.EventHandler(this.Karteneditor_VisibleChanged);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        private DirectX_Spielfeld editor;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox2;
        private System.Windows.Forms.ToolStripButton gras;
        private System.Windows.Forms.ToolStripButton wasser;
        private System.Windows.Forms.ToolStripButton gebirge;
        private System.Windows.Forms.ToolStripButton matsch;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripLabel info_text;
        private System.Windows.Forms.ToolStripButton laden;
        private System.Windows.Forms.ToolStripButton speichern;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton pinsel1;
        private System.Windows.Forms.ToolStripButton pinsel3;
        private System.Windows.Forms.ToolStripButton pinsel5;
        private System.Windows.Forms.ToolStripButton objekte_löschen;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripLabel bebaubare_felder;
    }
}
