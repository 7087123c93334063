namespace AlmeRia.App;

partial class JIRAImportScenario
{
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    ///  Clean up any resources being used.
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

    #region Windows Form Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.btnClose = new System.Windows.Forms.Button();
        this.lblAddEditIntegration = new System.Windows.Forms.Label();
        this.cBoxProjects = new System.Windows.Forms.ComboBox();
        this.lblProject = new System.Windows.Forms.Label();
        this.pnlImportScenario = new System.Windows.Forms.Panel();
        this.lblStatusPage = new System.Windows.Forms.Label();
        this.pnlPageControl = new System.Windows.Forms.Panel();
        this.lblPageCount = new System.Windows.Forms.Label();
        this.lblPageNext = new System.Windows.Forms.Label();
        this.lblPageBack = new System.Windows.Forms.Label();
        this.lblTotalItems = new System.Windows.Forms.Label();
        this.lblUnselectAll = new System.Windows.Forms.Label();
        this.lblSelectAll = new System.Windows.Forms.Label();
        this.lblScenarios = new System.Windows.Forms.Label();
        this.lstBoxScenarios = new System.Windows.Forms.ListBox();
        this.btnJIRAImportScenarios = new System.Windows.Forms.Button();
        this.pnlImportScenario.SuspendLayout();
        this.pnlPageControl.SuspendLayout();
        this.SuspendLayout();
        // 
        // btnClose
        // 
        this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnClose.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        this.btnClose.ForeColor = System.Drawing.Color.Red;
        this.btnClose.Location = new System.Drawing.Point(475, 9);
        this.btnClose.Name = "btnClose";
        this.btnClose.Size = new System.Drawing.Size(36, 36);
        this.btnClose.TabIndex = 30;
        this.btnClose.Text = "X";
        this.btnClose.UseVisualStyleBackColor = true;
        this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
        // 
        // lblAddEditIntegration
        // 
        this.lblAddEditIntegration.AutoSize = true;
        this.lblAddEditIntegration.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        this.lblAddEditIntegration.Location = new System.Drawing.Point(12, 17);
        this.lblAddEditIntegration.Name = "lblAddEditIntegration";
        this.lblAddEditIntegration.Size = new System.Drawing.Size(145, 21);
        this.lblAddEditIntegration.TabIndex = 31;
        this.lblAddEditIntegration.Text = "Importar cenários";
        // 
        // cBoxProjects
        // 
        this.cBoxProjects.BackColor = System.Drawing.SystemColors.Window;
        this.cBoxProjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cBoxProjects.ForeColor = System.Drawing.SystemColors.WindowText;
        this.cBoxProjects.FormattingEnabled = true;
        this.cBoxProjects.Location = new System.Drawing.Point(3, 22);
        this.cBoxProjects.Name = "cBoxProjects";
        this.cBoxProjects.Size = new System.Drawing.Size(495, 23);
        this.cBoxProjects.Sorted = true;
        this.cBoxProjects.TabIndex = 32;
        this.cBoxProjects.SelectedIndexChanged += new System.EventHandler(this.cBoxProjects_SelectedIndexChanged);
        // 
        // lblProject
        // 
        this.lblProject.AutoSize = true;
        this.lblProject.Location = new System.Drawing.Point(3, 4);
        this.lblProject.Name = "lblProject";
        this.lblProject.Size = new System.Drawing.Size(53, 15);
        this.lblProject.TabIndex = 33;
        this.lblProject.Text = "Projetos:";
        // 
        // pnlImportScenario
        // 
        this.pnlImportScenario.Controls.Add(this.lblStatusPage);
        this.pnlImportScenario.Controls.Add(this.pnlPageControl);
        this.pnlImportScenario.Controls.Add(this.lblTotalItems);
        this.pnlImportScenario.Controls.Add(this.lblUnselectAll);
        this.pnlImportScenario.Controls.Add(this.lblSelectAll);
        this.pnlImportScenario.Controls.Add(this.lblScenarios);
        this.pnlImportScenario.Controls.Add(this.lstBoxScenarios);
        this.pnlImportScenario.Controls.Add(this.lblProject);
        this.pnlImportScenario.Controls.Add(this.cBoxProjects);
        this.pnlImportScenario.Location = new System.Drawing.Point(10, 51);
        this.pnlImportScenario.Name = "pnlImportScenario";
        this.pnlImportScenario.Size = new System.Drawing.Size(501, 330);
        this.pnlImportScenario.TabIndex = 34;
        // 
        // lblStatusPage
        // 
        this.lblStatusPage.AutoSize = true;
        this.lblStatusPage.Font = new System.Drawing.Font("Segoe UI", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.lblStatusPage.Location = new System.Drawing.Point(313, 308);
        this.lblStatusPage.Name = "lblStatusPage";
        this.lblStatusPage.Size = new System.Drawing.Size(31, 12);
        this.lblStatusPage.TabIndex = 43;
        this.lblStatusPage.Text = "Status";
        // 
        // pnlPageControl
        // 
        this.pnlPageControl.Controls.Add(this.lblPageCount);
        this.pnlPageControl.Controls.Add(this.lblPageNext);
        this.pnlPageControl.Controls.Add(this.lblPageBack);
        this.pnlPageControl.Location = new System.Drawing.Point(204, 302);
        this.pnlPageControl.Name = "pnlPageControl";
        this.pnlPageControl.Size = new System.Drawing.Size(103, 26);
        this.pnlPageControl.TabIndex = 42;
        // 
        // lblPageCount
        // 
        this.lblPageCount.AutoSize = true;
        this.lblPageCount.Cursor = System.Windows.Forms.Cursors.Arrow;
        this.lblPageCount.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.lblPageCount.ForeColor = System.Drawing.SystemColors.Highlight;
        this.lblPageCount.Location = new System.Drawing.Point(45, 2);
        this.lblPageCount.Name = "lblPageCount";
        this.lblPageCount.Size = new System.Drawing.Size(17, 19);
        this.lblPageCount.TabIndex = 41;
        this.lblPageCount.Text = "1";
        // 
        // lblPageNext
        // 
        this.lblPageNext.AutoSize = true;
        this.lblPageNext.Cursor = System.Windows.Forms.Cursors.Hand;
        this.lblPageNext.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.lblPageNext.ForeColor = System.Drawing.SystemColors.Highlight;
        this.lblPageNext.Location = new System.Drawing.Point(68, 2);
        this.lblPageNext.Name = "lblPageNext";
        this.lblPageNext.Size = new System.Drawing.Size(19, 19);
        this.lblPageNext.TabIndex = 40;
        this.lblPageNext.Text = ">";
        this.lblPageNext.Click += new System.EventHandler(this.lblPageNext_Click);
        // 
        // lblPageBack
        // 
        this.lblPageBack.AutoSize = true;
        this.lblPageBack.Cursor = System.Windows.Forms.Cursors.Hand;
        this.lblPageBack.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.lblPageBack.ForeColor = System.Drawing.SystemColors.Highlight;
        this.lblPageBack.Location = new System.Drawing.Point(21, 2);
        this.lblPageBack.Name = "lblPageBack";
        this.lblPageBack.Size = new System.Drawing.Size(19, 19);
        this.lblPageBack.TabIndex = 39;
        this.lblPageBack.Text = "<";
        this.lblPageBack.Click += new System.EventHandler(this.lblPageBack_Click);
        // 
        // lblTotalItems
        // 
        this.lblTotalItems.AutoSize = true;
        this.lblTotalItems.Location = new System.Drawing.Point(454, 308);
        this.lblTotalItems.Name = "lblTotalItems";
        this.lblTotalItems.Size = new System.Drawing.Size(44, 15);
        this.lblTotalItems.TabIndex = 38;
        this.lblTotalItems.Text = "Total: 0";
        this.lblTotalItems.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lblUnselectAll
        // 
        this.lblUnselectAll.AutoSize = true;
        this.lblUnselectAll.Cursor = System.Windows.Forms.Cursors.Hand;
        this.lblUnselectAll.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.lblUnselectAll.ForeColor = System.Drawing.SystemColors.Highlight;
        this.lblUnselectAll.Location = new System.Drawing.Point(84, 307);
        this.lblUnselectAll.Name = "lblUnselectAll";
        this.lblUnselectAll.Size = new System.Drawing.Size(93, 13);
        this.lblUnselectAll.TabIndex = 37;
        this.lblUnselectAll.Text = "Desmarcar todos";
        this.lblUnselectAll.Click += new System.EventHandler(this.lblUnselectAll_Click);
        // 
        // lblSelectAll
        // 
        this.lblSelectAll.AutoSize = true;
        this.lblSelectAll.Cursor = System.Windows.Forms.Cursors.Hand;
        this.lblSelectAll.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.lblSelectAll.ForeColor = System.Drawing.SystemColors.Highlight;
        this.lblSelectAll.Location = new System.Drawing.Point(3, 307);
        this.lblSelectAll.Name = "lblSelectAll";
        this.lblSelectAll.Size = new System.Drawing.Size(75, 13);
        this.lblSelectAll.TabIndex = 36;
        this.lblSelectAll.Text = "Marcar todos";
        this.lblSelectAll.Click += new System.EventHandler(this.lblSelectAll_Click);
        // 
        // lblScenarios
        // 
        this.lblScenarios.AutoSize = true;
        this.lblScenarios.Location = new System.Drawing.Point(3, 54);
        this.lblScenarios.Name = "lblScenarios";
        this.lblScenarios.Size = new System.Drawing.Size(122, 15);
        this.lblScenarios.TabIndex = 35;
        this.lblScenarios.Text = "Selecione os cenários:";
        // 
        // lstBoxScenarios
        // 
        this.lstBoxScenarios.FormattingEnabled = true;
        this.lstBoxScenarios.HorizontalScrollbar = true;
        this.lstBoxScenarios.ItemHeight = 15;
        this.lstBoxScenarios.Location = new System.Drawing.Point(3, 72);
        this.lstBoxScenarios.Name = "lstBoxScenarios";
        this.lstBoxScenarios.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
        this.lstBoxScenarios.Size = new System.Drawing.Size(495, 229);
        this.lstBoxScenarios.TabIndex = 34;
        // 
        // btnJIRAImportScenarios
        // 
        this.btnJIRAImportScenarios.BackColor = System.Drawing.Color.White;
        this.btnJIRAImportScenarios.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnJIRAImportScenarios.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        this.btnJIRAImportScenarios.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(102)))), ((int)(((byte)(154)))));
        this.btnJIRAImportScenarios.Location = new System.Drawing.Point(387, 387);
        this.btnJIRAImportScenarios.Name = "btnJIRAImportScenarios";
        this.btnJIRAImportScenarios.Size = new System.Drawing.Size(124, 36);
        this.btnJIRAImportScenarios.TabIndex = 36;
        this.btnJIRAImportScenarios.Text = "Importar";
        this.btnJIRAImportScenarios.UseVisualStyleBackColor = false;
        this.btnJIRAImportScenarios.Click += new System.EventHandler(this.btnJIRAImportScenarios_Click);
        // 
        // JIRAImportScenario
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(523, 435);
        this.Controls.Add(this.btnJIRAImportScenarios);
        this.Controls.Add(this.pnlImportScenario);
        this.Controls.Add(this.btnClose);
        this.Controls.Add(this.lblAddEditIntegration);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "JIRAImportScenario";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "JIRAImportScenario";
        this.Load += new System.EventHandler(this.JIRAImportScenario_Load);
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.JIRAImportScenario_Paint);
        this.pnlImportScenario.ResumeLayout(false);
        this.pnlImportScenario.PerformLayout();
        this.pnlPageControl.ResumeLayout(false);
        this.pnlPageControl.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private Button btnClose;
    private Label lblAddEditIntegration;
    private ComboBox cBoxProjects;
    private Label lblProject;
    private Panel pnlImportScenario;
    private Label lblScenarios;
    private ListBox lstBoxScenarios;
    private Button btnJIRAImportScenarios;
    private Label lblUnselectAll;
    private Label lblSelectAll;
    private Label lblTotalItems;
    private Label lblPageCount;
    private Label lblPageNext;
    private Label lblPageBack;
    private Panel pnlPageControl;
    private Label lblStatusPage;
}
