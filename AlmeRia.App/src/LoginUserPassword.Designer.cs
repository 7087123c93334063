namespace AlmeRia.App
{
    partial class LoginUserPassword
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginUserPassword));
            btnClose = new Button();
            lblLogin = new Label();
            txtBoxUsername = new TextBox();
            lblUsername = new Label();
            txtBoxPassword = new TextBox();
            lblPassword = new Label();
            btnLogin = new Button();
            SuspendLayout();
            // 
            // btnClose
            // 
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            btnClose.ForeColor = Color.Red;
            btnClose.Location = new Point(259, 12);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(36, 36);
            btnClose.TabIndex = 27;
            btnClose.Text = "X";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // lblLogin
            // 
            lblLogin.AutoSize = true;
            lblLogin.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            lblLogin.Location = new Point(12, 9);
            lblLogin.Name = "lblLogin";
            lblLogin.Size = new Size(53, 21);
            lblLogin.TabIndex = 28;
            lblLogin.Text = "Login";
            // 
            // txtBoxUsername
            // 
            txtBoxUsername.BorderStyle = BorderStyle.FixedSingle;
            txtBoxUsername.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            txtBoxUsername.Location = new Point(12, 71);
            txtBoxUsername.Name = "txtBoxUsername";
            txtBoxUsername.Size = new Size(212, 23);
            txtBoxUsername.TabIndex = 29;
            // 
            // lblUsername
            // 
            lblUsername.AutoSize = true;
            lblUsername.Location = new Point(12, 53);
            lblUsername.Name = "lblUsername";
            lblUsername.Size = new Size(101, 15);
            lblUsername.TabIndex = 30;
            lblUsername.Text = "Nome de usuário:";
            // 
            // txtBoxPassword
            // 
            txtBoxPassword.BorderStyle = BorderStyle.FixedSingle;
            txtBoxPassword.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
            txtBoxPassword.Location = new Point(12, 126);
            txtBoxPassword.Name = "txtBoxPassword";
            txtBoxPassword.Size = new Size(212, 23);
            txtBoxPassword.TabIndex = 31;
            txtBoxPassword.UseSystemPasswordChar = true;
            txtBoxPassword.KeyPress += txtBoxPassword_KeyPress;
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.Location = new Point(12, 108);
            lblPassword.Name = "lblPassword";
            lblPassword.Size = new Size(42, 15);
            lblPassword.TabIndex = 32;
            lblPassword.Text = "Senha:";
            // 
            // btnLogin
            // 
            btnLogin.BackColor = Color.White;
            btnLogin.FlatStyle = FlatStyle.Flat;
            btnLogin.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point);
            btnLogin.ForeColor = Color.FromArgb(55, 102, 154);
            btnLogin.Location = new Point(171, 165);
            btnLogin.Name = "btnLogin";
            btnLogin.Size = new Size(124, 36);
            btnLogin.TabIndex = 33;
            btnLogin.Text = "Entrar";
            btnLogin.UseVisualStyleBackColor = false;
            btnLogin.Click += btnLogin_Click;
            // 
            // LoginUserPassword
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(307, 213);
            Controls.Add(btnLogin);
            Controls.Add(txtBoxPassword);
            Controls.Add(lblPassword);
            Controls.Add(txtBoxUsername);
            Controls.Add(lblUsername);
            Controls.Add(btnClose);
            Controls.Add(lblLogin);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "LoginUserPassword";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "LoginUserPassword";
            ResumeLayout(false);
            PerformLayout();
        }

        private Button btnClose;
        private Label lblLogin;
        private TextBox txtBoxUsername;
        private Label lblUsername;
        private TextBox txtBoxPassword;
        private Label lblPassword;
        private Button btnLogin;
    }
}
