namespace AlmeRia.App
{
    partial class ExecutionObs
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExecutionObs));
            lblObs = new Label();
            richTBoxObs = new RichTextBox();
            btnClose = new Button();
            btnSave = new Button();
            SuspendLayout();
            // 
            // lblObs
            // 
            lblObs.AutoSize = true;
            lblObs.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblObs.Location = new System.Drawing.Point(12, 9);
            lblObs.Name = "lblObs";
            lblObs.Size = new System.Drawing.Size(104, 21);
            lblObs.TabIndex = 29;
            lblObs.Text = "Observação:";
            // 
            // richTBoxObs
            // 
            richTBoxObs.BackColor = System.Drawing.Color.WhiteSmoke;
            richTBoxObs.BorderStyle = BorderStyle.None;
            richTBoxObs.Location = new System.Drawing.Point(12, 51);
            richTBoxObs.Name = "richTBoxObs";
            richTBoxObs.Size = new System.Drawing.Size(442, 130);
            richTBoxObs.TabIndex = 30;
            richTBoxObs.Text = "";
            // 
            // btnClose
            // 
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            btnClose.ForeColor = System.Drawing.Color.Red;
            btnClose.Location = new System.Drawing.Point(418, 9);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(36, 36);
            btnClose.TabIndex = 31;
            btnClose.Text = "X";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // btnSave
            // 
            btnSave.BackColor = System.Drawing.Color.White;
            btnSave.FlatStyle = FlatStyle.Flat;
            btnSave.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            btnSave.ForeColor = System.Drawing.Color.FromArgb(55, 102, 154);
            btnSave.Location = new System.Drawing.Point(330, 187);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(124, 36);
            btnSave.TabIndex = 34;
            btnSave.Text = "Salvar";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += btnSave_Click;
            // 
            // ExecutionObs
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(466, 235);
            Controls.Add(btnSave);
            Controls.Add(btnClose);
            Controls.Add(richTBoxObs);
            Controls.Add(lblObs);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "ExecutionObs";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "ExecutionFailObs";
            Load += ExecutionObs_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        private Label lblObs;
        private RichTextBox richTBoxObs;
        private Button btnClose;
        private Button btnSave;
    }
}
