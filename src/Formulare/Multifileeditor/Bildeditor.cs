/*
 * Lets the user replace the image of the picture file selected in the multifile editor's tree. The
 * Laden button opens a file dialog and reads the chosen file into a Bitmap. The Bitmap is stored
 * on the selected node's Bilddatei, that file is marked changed, and the picture box shows it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;

namespace RTRSP2.Formulare.Multifileeditor
{
	public class Bildeditor : Unterformular
	{
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton laden;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		public Bildeditor()
		{
			//wird für das Layout des Formulars benötigt
			InitializeComponent();
		}
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Bildeditor));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.laden = new System.Windows.Forms.ToolStripButton();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.Location = new System.Drawing.Point(3, 25);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(350, 214);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.laden});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(350, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// laden
			// 
			this.laden.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.laden.Image = ((System.Drawing.Image)(resources.GetObject("laden.Image")));
			this.laden.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.laden.Name = "laden";
			this.laden.Size = new System.Drawing.Size(23, 22);
			this.laden.Text = "Laden";
			this.laden.Click += new System.EventHandler(this.laden_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "*.png";
			this.openFileDialog1.Filter = "Bitmap (*.bmp,*.png)|*.bmp;*.png|Alle Dateien (*.*)|*.*";
			this.openFileDialog1.Title = "Bild laden";
			this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
			// 
			// Bildeditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.pictureBox1);
			this.Name = "Bildeditor";
			this.Size = new System.Drawing.Size(350, 242);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void laden_Click(object sender, System.EventArgs e)
		{
			// Cancelling the dialog leaves the selected file and the shown image unchanged.
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				// aus einer Kopie im Speicher laden, damit die Datei nicht gesperrt bleibt
				Bitmap bmp = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(openFileDialog1.FileName)));
				// Requires a selected tree node whose Tag is a Bilddatei; with no selection or
				// another Tag type this line throws.
				Bilddatei b = (Bilddatei)Hauptformular.Multifile_Editor.ordner.SelectedNode.Tag;
				b.Bild = bmp;
				b.Geändert = true;
				pictureBox1.Image = bmp;
			}
		}

		private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}
	}
}
