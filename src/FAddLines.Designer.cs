namespace ObdeVik
{
    partial class FAddLines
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FAddLines));
            this.label1 = new System.Windows.Forms.Label();
            this.NUD_Count = new System.Windows.Forms.NumericUpDown();
            this.B_OK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Count)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 14);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "COUNT:";
            // 
            // NUD_Count
            // 
            this.NUD_Count.Location = new System.Drawing.Point(78, 12);
            this.NUD_Count.Margin = new System.Windows.Forms.Padding(4);
            this.NUD_Count.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.NUD_Count.Name = "NUD_Count";
            this.NUD_Count.Size = new System.Drawing.Size(103, 23);
            this.NUD_Count.TabIndex = 0;
            this.NUD_Count.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NUD_Count.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NUD_Count_KeyDown);
            // 
            // B_OK
            // 
            this.B_OK.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.B_OK.Location = new System.Drawing.Point(0, 50);
            this.B_OK.Margin = new System.Windows.Forms.Padding(4);
            this.B_OK.Name = "B_OK";
            this.B_OK.Size = new System.Drawing.Size(197, 28);
            this.B_OK.TabIndex = 1;
            this.B_OK.Text = "&OK";
            this.B_OK.UseVisualStyleBackColor = true;
            this.B_OK.Click += new System.EventHandler(this.B_OK_Click);
            // 
            // FAddLines
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(197, 78);
            this.Controls.Add(this.B_OK);
            this.Controls.Add(this.NUD_Count);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("MS Reference Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FAddLines";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ADD";
            ((System.ComponentModel.ISupportInitialize)(this.NUD_Count)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown NUD_Count;
        private System.Windows.Forms.Button B_OK;
    }
}
