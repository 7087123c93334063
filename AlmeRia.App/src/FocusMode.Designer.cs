namespace AlmeRia.App
{
    partial class FocusMode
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FocusMode));
            this.cmbKeywords = new System.Windows.Forms.ComboBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.btnPassou = new System.Windows.Forms.Button();
            this.bntFalhou = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnProximo = new System.Windows.Forms.Button();
            this.btnAnterior = new System.Windows.Forms.Button();
            this.lblcenarionome = new System.Windows.Forms.Label();
            this.lblCenario = new System.Windows.Forms.Label();
            this.btnMenos = new System.Windows.Forms.Button();
            this.btnMais = new System.Windows.Forms.Button();
            this.btnFechar = new System.Windows.Forms.Button();
            this.txtVariaveis = new System.Windows.Forms.TextBox();
            this.btnMin = new System.Windows.Forms.Button();
            this.btnObs = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbKeywords
            // 
            this.cmbKeywords.BackColor = System.Drawing.Color.White;
            this.cmbKeywords.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKeywords.FormattingEnabled = true;
            this.cmbKeywords.Location = new System.Drawing.Point(12, 47);
            this.cmbKeywords.Name = "cmbKeywords";
            this.cmbKeywords.Size = new System.Drawing.Size(221, 28);
            this.cmbKeywords.TabIndex = 0;
            // 
            // txtDescription
            // 
            this.txtDescription.BackColor = System.Drawing.Color.White;
            this.txtDescription.Location = new System.Drawing.Point(12, 78);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(419, 91);
            this.txtDescription.TabIndex = 1;
            // 
            // btnPassou
            // 
            this.btnPassou.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPassou.ForeColor = System.Drawing.Color.FromArgb(0, 64, 0);
            this.btnPassou.Location = new System.Drawing.Point(437, 47);
            this.btnPassou.Name = "btnPassou";
            this.btnPassou.Size = new System.Drawing.Size(115, 29);
            this.btnPassou.TabIndex = 2;
            this.btnPassou.Text = "&Passou";
            this.btnPassou.UseVisualStyleBackColor = true;
            this.btnPassou.Click += new System.EventHandler(this.btnPassou_Click);
            // 
            // bntFalhou
            // 
            this.bntFalhou.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bntFalhou.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.bntFalhou.Location = new System.Drawing.Point(437, 79);
            this.bntFalhou.Name = "bntFalhou";
            this.bntFalhou.Size = new System.Drawing.Size(115, 29);
            this.bntFalhou.TabIndex = 3;
            this.bntFalhou.Text = "&Falhou";
            this.bntFalhou.UseVisualStyleBackColor = true;
            this.bntFalhou.Click += new System.EventHandler(this.bntFalhou_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrint.ForeColor = System.Drawing.Color.Black;
            this.btnPrint.Location = new System.Drawing.Point(437, 143);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(115, 29);
            this.btnPrint.TabIndex = 4;
            this.btnPrint.Text = "&Abrir Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnProximo
            // 
            this.btnProximo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnProximo.Location = new System.Drawing.Point(388, 47);
            this.btnProximo.Name = "btnProximo";
            this.btnProximo.Size = new System.Drawing.Size(43, 29);
            this.btnProximo.TabIndex = 8;
            this.btnProximo.Text = "&>";
            this.btnProximo.UseVisualStyleBackColor = true;
            this.btnProximo.Click += new System.EventHandler(this.btnProximo_Click);
            // 
            // btnAnterior
            // 
            this.btnAnterior.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAnterior.Location = new System.Drawing.Point(340, 47);
            this.btnAnterior.Name = "btnAnterior";
            this.btnAnterior.Size = new System.Drawing.Size(43, 29);
            this.btnAnterior.TabIndex = 7;
            this.btnAnterior.Text = "&<";
            this.btnAnterior.UseVisualStyleBackColor = true;
            this.btnAnterior.Click += new System.EventHandler(this.btnAnterior_Click);
            // 
            // lblcenarionome
            // 
            this.lblcenarionome.AutoSize = true;
            this.lblcenarionome.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblcenarionome.Location = new System.Drawing.Point(12, 13);
            this.lblcenarionome.Name = "lblcenarionome";
            this.lblcenarionome.Size = new System.Drawing.Size(67, 21);
            this.lblcenarionome.TabIndex = 4;
            this.lblcenarionome.Text = "Cenário:";
            // 
            // lblCenario
            // 
            this.lblCenario.AutoSize = true;
            this.lblCenario.Location = new System.Drawing.Point(3, 9);
            this.lblCenario.Name = "lblCenario";
            this.lblCenario.Size = new System.Drawing.Size(51, 20);
            this.lblCenario.TabIndex = 5;
            this.lblCenario.Text = "label1";
            // 
            // btnMenos
            // 
            this.btnMenos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMenos.Location = new System.Drawing.Point(242, 47);
            this.btnMenos.Name = "btnMenos";
            this.btnMenos.Size = new System.Drawing.Size(43, 29);
            this.btnMenos.TabIndex = 5;
            this.btnMenos.Text = "&-";
            this.btnMenos.UseVisualStyleBackColor = true;
            this.btnMenos.Click += new System.EventHandler(this.btnMenos_Click);
            // 
            // btnMais
            // 
            this.btnMais.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMais.Location = new System.Drawing.Point(291, 47);
            this.btnMais.Name = "btnMais";
            this.btnMais.Size = new System.Drawing.Size(43, 29);
            this.btnMais.TabIndex = 6;
            this.btnMais.Text = "&+";
            this.btnMais.UseVisualStyleBackColor = true;
            this.btnMais.Click += new System.EventHandler(this.btnMais_Click);
            // 
            // btnFechar
            // 
            this.btnFechar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFechar.ForeColor = System.Drawing.Color.Black;
            this.btnFechar.Location = new System.Drawing.Point(437, 175);
            this.btnFechar.Name = "btnFechar";
            this.btnFechar.Size = new System.Drawing.Size(115, 30);
            this.btnFechar.TabIndex = 4;
            this.btnFechar.Text = "Fe&char";
            this.btnFechar.UseVisualStyleBackColor = true;
            this.btnFechar.Click += new System.EventHandler(this.btnFechar_Click);
            // 
            // txtVariaveis
            // 
            this.txtVariaveis.Location = new System.Drawing.Point(12, 175);
            this.txtVariaveis.Name = "txtVariaveis";
            this.txtVariaveis.Size = new System.Drawing.Size(419, 26);
            this.txtVariaveis.TabIndex = 10;
            // 
            // btnMin
            // 
            this.btnMin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMin.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.btnMin.ForeColor = System.Drawing.Color.FromArgb(55, 102, 154);
            this.btnMin.Location = new System.Drawing.Point(516, 5);
            this.btnMin.Name = "btnMin";
            this.btnMin.Size = new System.Drawing.Size(36, 36);
            this.btnMin.TabIndex = 11;
            this.btnMin.Text = "_";
            this.btnMin.UseVisualStyleBackColor = true;
            this.btnMin.Click += new System.EventHandler(this.btnMin_Click);
            // 
            // btnObs
            // 
            this.btnObs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnObs.ForeColor = System.Drawing.Color.Black;
            this.btnObs.Location = new System.Drawing.Point(437, 111);
            this.btnObs.Name = "btnObs";
            this.btnObs.Size = new System.Drawing.Size(115, 29);
            this.btnObs.TabIndex = 12;
            this.btnObs.Text = "Observação";
            this.btnObs.UseVisualStyleBackColor = true;
            this.btnObs.Click += new System.EventHandler(this.btnObs_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblCenario);
            this.panel1.Location = new System.Drawing.Point(76, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(434, 36);
            this.panel1.TabIndex = 13;
            // 
            // FocusMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(559, 215);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnObs);
            this.Controls.Add(this.btnMin);
            this.Controls.Add(this.txtVariaveis);
            this.Controls.Add(this.btnFechar);
            this.Controls.Add(this.btnMais);
            this.Controls.Add(this.btnMenos);
            this.Controls.Add(this.lblcenarionome);
            this.Controls.Add(this.btnAnterior);
            this.Controls.Add(this.btnProximo);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.bntFalhou);
            this.Controls.Add(this.btnPassou);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.cmbKeywords);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ForeColor = System.Drawing.Color.FromArgb(62, 120, 138);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FocusMode";
            this.Text = "AlmeRia";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FocusMode_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FocusMode_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FocusMode_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FocusMode_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FocusMode_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FocusMode_MouseUp);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cmbKeywords;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Button btnPassou;
        private System.Windows.Forms.Button bntFalhou;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnProximo;
        private System.Windows.Forms.Button btnAnterior;
        private System.Windows.Forms.Label lblcenarionome;
        private System.Windows.Forms.Label lblCenario;
        private System.Windows.Forms.Button btnMenos;
        private System.Windows.Forms.Button btnMais;
        private System.Windows.Forms.Button btnFechar;
        private System.Windows.Forms.TextBox txtVariaveis;
        private System.Windows.Forms.Button btnMin;
        private System.Windows.Forms.Button btnObs;
        private System.Windows.Forms.Panel panel1;
    }
}
