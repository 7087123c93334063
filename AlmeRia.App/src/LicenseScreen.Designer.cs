namespace AlmeRia.App
{
    partial class LicenseScreen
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
            lblTitle = new Label();
            btnClose = new Button();
            lblPlans = new Label();
            lstPlans = new ListBox();
            lblName = new Label();
            txtName = new TextBox();
            lblCompany = new Label();
            txtCompany = new TextBox();
            lblCpfCnpj = new Label();
            txtCpfCnpj = new TextBox();
            lblEmail = new Label();
            txtEmail = new TextBox();
            btnBuy = new Button();
            btnImport = new Button();
            SuspendLayout();
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            lblTitle.Location = new Point(12, 15);
            lblTitle.Name = "lblTitle";
            lblTitle.Text = "Obter Licença";
            // 
            // btnClose
            // 
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            btnClose.ForeColor = Color.Red;
            btnClose.Location = new Point(472, 9);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(36, 36);
            btnClose.Text = "X";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // lblPlans
            // 
            lblPlans.AutoSize = true;
            lblPlans.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            lblPlans.Location = new Point(12, 55);
            lblPlans.Name = "lblPlans";
            lblPlans.Text = "Planos";
            // 
            // lstPlans
            // 
            lstPlans.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            lstPlans.Location = new Point(12, 75);
            lstPlans.Name = "lstPlans";
            lstPlans.Size = new Size(496, 80);
            // 
            // buyer's fields
            // 
            var fields = new (Label Label, TextBox TextBox, string Text)[]
            {
                (lblName, txtName, "Nome"), (lblCompany, txtCompany, "Empresa"), (lblCpfCnpj, txtCpfCnpj, "CPF/CNPJ"), (lblEmail, txtEmail, "E-mail")
            };
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i].Label.AutoSize = true;
                fields[i].Label.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
                fields[i].Label.Location = new Point(12, 170 + i * 52);
                fields[i].Label.Text = fields[i].Text;
                fields[i].TextBox.BorderStyle = BorderStyle.FixedSingle;
                fields[i].TextBox.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
                fields[i].TextBox.Location = new Point(12, 190 + i * 52);
                fields[i].TextBox.Size = new Size(496, 23);
            }
            // 
            // btnBuy
            // 
            btnBuy.BackColor = Color.White;
            btnBuy.FlatStyle = FlatStyle.Flat;
            btnBuy.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            btnBuy.ForeColor = Color.FromArgb(55, 102, 154);
            btnBuy.Location = new Point(384, 400);
            btnBuy.Name = "btnBuy";
            btnBuy.Size = new Size(124, 36);
            btnBuy.Text = "Comprar";
            btnBuy.UseVisualStyleBackColor = false;
            btnBuy.Click += btnBuy_Click;
            // 
            // btnImport
            // 
            btnImport.BackColor = Color.White;
            btnImport.FlatStyle = FlatStyle.Flat;
            btnImport.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            btnImport.ForeColor = Color.FromArgb(55, 102, 154);
            btnImport.Location = new Point(12, 400);
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(180, 36);
            btnImport.Text = "Importar licença";
            btnImport.UseVisualStyleBackColor = false;
            btnImport.Click += btnImport_Click;
            // 
            // LicenseScreen
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            ClientSize = new Size(520, 450);
            Controls.AddRange(new Control[] { lblTitle, btnClose, lblPlans, lstPlans, lblName, txtName, lblCompany, txtCompany, lblCpfCnpj, txtCpfCnpj, lblEmail, txtEmail, btnBuy, btnImport });
            FormBorderStyle = FormBorderStyle.None;
            Name = "LicenseScreen";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Obter Licença";
            Load += LicenseScreen_Load;
            Paint += LicenseScreen_Paint;
            ResumeLayout(false);
            PerformLayout();
        }

        private Label lblTitle;
        private Button btnClose;
        private Label lblPlans;
        private ListBox lstPlans;
        private Label lblName;
        private TextBox txtName;
        private Label lblCompany;
        private TextBox txtCompany;
        private Label lblCpfCnpj;
        private TextBox txtCpfCnpj;
        private Label lblEmail;
        private TextBox txtEmail;
        private Button btnBuy;
        private Button btnImport;
    }
}
