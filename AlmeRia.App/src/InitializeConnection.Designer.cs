namespace AlmeRia.App
{
    partial class InitializeConnection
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitializeConnection));
            pictureBox2 = new PictureBox();
            btnConnect = new Button();
            label3 = new Label();
            cBoxProjects = new ComboBox();
            label4 = new Label();
            lblAddProject = new Label();
            btnClose = new Button();
            lblEditProject = new Label();
            lblExcluirProjeto = new Label();
            ((System.ComponentModel.ISupportInitialize)pictureBox2).BeginInit();
            SuspendLayout();
            // 
            // pictureBox2
            // 
            pictureBox2.Image = (Image)resources.GetObject("pictureBox2.Image");
            pictureBox2.Location = new Point(12, 12);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(212, 28);
            pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox2.TabIndex = 8;
            pictureBox2.TabStop = false;
            // 
            // btnConnect
            // 
            btnConnect.BackColor = Color.White;
            btnConnect.Enabled = false;
            btnConnect.FlatStyle = FlatStyle.Flat;
            btnConnect.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            btnConnect.ForeColor = Color.FromArgb(55, 102, 154);
            btnConnect.Location = new Point(207, 154);
            btnConnect.Name = "btnConnect";
            btnConnect.Size = new Size(124, 36);
            btnConnect.TabIndex = 4;
            btnConnect.Text = "Conectar";
            btnConnect.UseVisualStyleBackColor = false;
            btnConnect.Click += btnConectar_Click;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Font = new Font("Segoe UI", 10F, FontStyle.Bold, GraphicsUnit.Point);
            label3.Location = new Point(12, 56);
            label3.Name = "label3";
            label3.Size = new Size(125, 19);
            label3.TabIndex = 14;
            label3.Text = "Escolha o projeto";
            // 
            // cBoxProjects
            // 
            cBoxProjects.DropDownStyle = ComboBoxStyle.DropDownList;
            cBoxProjects.FormattingEnabled = true;
            cBoxProjects.Location = new Point(12, 104);
            cBoxProjects.Name = "cBoxProjects";
            cBoxProjects.Size = new Size(319, 23);
            cBoxProjects.TabIndex = 0;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(12, 86);
            label4.Name = "label4";
            label4.Size = new Size(48, 15);
            label4.TabIndex = 18;
            label4.Text = "Projeto:";
            // 
            // lblAddProject
            // 
            lblAddProject.AutoSize = true;
            lblAddProject.Cursor = Cursors.Hand;
            lblAddProject.Font = new Font("Segoe UI", 8F, FontStyle.Regular, GraphicsUnit.Point);
            lblAddProject.ForeColor = SystemColors.Highlight;
            lblAddProject.Location = new Point(12, 130);
            lblAddProject.Name = "lblAddProject";
            lblAddProject.Size = new Size(73, 13);
            lblAddProject.TabIndex = 1;
            lblAddProject.Text = "[+] Adicionar";
            lblAddProject.Click += lblAddProjeto_Click;
            // 
            // btnClose
            // 
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            btnClose.ForeColor = Color.Red;
            btnClose.Location = new Point(295, 12);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(36, 36);
            btnClose.TabIndex = 5;
            btnClose.Text = "X";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // lblEditProject
            // 
            lblEditProject.AutoSize = true;
            lblEditProject.Cursor = Cursors.Hand;
            lblEditProject.Font = new Font("Segoe UI", 8F, FontStyle.Regular, GraphicsUnit.Point);
            lblEditProject.ForeColor = SystemColors.Highlight;
            lblEditProject.Location = new Point(136, 130);
            lblEditProject.Name = "lblEditProject";
            lblEditProject.Size = new Size(37, 13);
            lblEditProject.TabIndex = 3;
            lblEditProject.Text = "Editar";
            lblEditProject.Click += lblEditarProjeto_Click;
            // 
            // lblExcluirProjeto
            // 
            lblExcluirProjeto.AutoSize = true;
            lblExcluirProjeto.Cursor = Cursors.Hand;
            lblExcluirProjeto.Enabled = false;
            lblExcluirProjeto.Font = new Font("Segoe UI", 8F, FontStyle.Regular, GraphicsUnit.Point);
            lblExcluirProjeto.ForeColor = SystemColors.Highlight;
            lblExcluirProjeto.Location = new Point(91, 130);
            lblExcluirProjeto.Name = "lblExcluirProjeto";
            lblExcluirProjeto.Size = new Size(40, 13);
            lblExcluirProjeto.TabIndex = 2;
            lblExcluirProjeto.Text = "Excluir";
            lblExcluirProjeto.Click += lblExcluirProjeto_Click;
            // 
            // InitializeConnection
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            ClientSize = new Size(343, 202);
            Controls.Add(lblExcluirProjeto);
            Controls.Add(lblEditProject);
            Controls.Add(btnClose);
            Controls.Add(lblAddProject);
            Controls.Add(label4);
            Controls.Add(cBoxProjects);
            Controls.Add(label3);
            Controls.Add(btnConnect);
            Controls.Add(pictureBox2);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InitializeConnection";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Escolha o projeto";
            Load += InitializeConnection_Load;
            Paint += InitializeConnection_Paint;
            ((System.ComponentModel.ISupportInitialize)pictureBox2).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private PictureBox pictureBox2;
        private Button btnConnect;
        private Label label3;
        private ComboBox cBoxProjects;
        private Label label4;
        private Button btnClose;
        private Label lblEditProject;
        private Label lblAddProject;
        private Label lblExcluirProjeto;
    }
}
