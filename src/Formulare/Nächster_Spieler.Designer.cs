namespace RTRSP2.Formulare
{
    partial class Nächster_Spieler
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
            this.spielername = new System.Windows.Forms.Label();
            this.ok = new System.Windows.Forms.Button();
            this.trotzdem_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // spielername
            // 
            this.spielername.AutoSize = true;
            this.spielername.Location = new System.Drawing.Point(117, 68);
            this.spielername.Name = "spielername";
            this.spielername.Size = new System.Drawing.Size(35, 13);
            this.spielername.TabIndex = 0;
            this.spielername.Text = "label1";
            // 
            // ok
            // 
            this.ok.Location = new System.Drawing.Point(194, 202);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 1;
            this.ok.Text = "OK";
            this.ok.UseVisualStyleBackColor = true;
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // trotzdem_ok
            // 
            this.trotzdem_ok.Location = new System.Drawing.Point(184, 231);
            this.trotzdem_ok.Name = "trotzdem_ok";
            this.trotzdem_ok.Size = new System.Drawing.Size(104, 23);
            this.trotzdem_ok.TabIndex = 2;
            this.trotzdem_ok.Text = "Trotzdem OK";
            this.trotzdem_ok.UseVisualStyleBackColor = true;
            this.trotzdem_ok.Visible = false;
            this.trotzdem_ok.Click += new System.EventHandler(this.trotzdem_ok_Click);
            // 
            // Nächster_Spieler
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.trotzdem_ok);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.spielername);
            this.Name = "Nächster_Spieler";
            this.Size = new System.Drawing.Size(514, 335);
            this.Load += new System.EventHandler(this.Nächster_Spieler_Load);
            this.VisibleChanged += new System.EventHandler(this.Nächster_Spieler_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label spielername;
        public System.Windows.Forms.Button ok;
        private System.Windows.Forms.Button trotzdem_ok;
    }
}
