namespace AlmeRia.App
{
    partial class InitializeScreen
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
            buttonGoGaltaRo = new System.Windows.Forms.Button();
            buttonSettings = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // buttonGoGaltaRo
            // 
            buttonGoGaltaRo.Location = new System.Drawing.Point(48, 46);
            buttonGoGaltaRo.Name = "buttonGoGaltaRo";
            buttonGoGaltaRo.Size = new System.Drawing.Size(147, 44);
            buttonGoGaltaRo.TabIndex = 0;
            buttonGoGaltaRo.Text = "Entrar";
            buttonGoGaltaRo.UseVisualStyleBackColor = true;
            buttonGoGaltaRo.Click += buttonGoGaltaRo_Click;
            // 
            // buttonSettings
            // 
            buttonSettings.Location = new System.Drawing.Point(48, 117);
            buttonSettings.Name = "buttonSettings";
            buttonSettings.Size = new System.Drawing.Size(147, 44);
            buttonSettings.TabIndex = 0;
            buttonSettings.Text = "Configurar";
            buttonSettings.UseVisualStyleBackColor = true;
            buttonSettings.Click += button1_Click;
            // 
            // InitializeScreen
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(254, 225);
            Controls.Add(buttonSettings);
            Controls.Add(buttonGoGaltaRo);
            Name = "InitializeScreen";
            Text = "InitializeScreen";
            ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonGoGaltaRo;
        private System.Windows.Forms.Button buttonSettings;
    }
}
