/*
 * Shows a borderless dialog where the user enters JIRA and XRay credentials for the selected
 * project, checks them against both services, and saves them to appsettings.json. On construction
 * the controls are built, then the fields are either cleared or prefilled from the project's
 * Homolog JIRA integration. The Configure button runs ConfigureIntegration, which checks that all
 * five fields are filled before calling Add. Add connects to JIRA and requests an XRay token. Only
 * if both succeed does it put the project back into AppSettingsInfo.AppSettings and rewrite the
 * Projects section of the settings file.
 */
using System.Diagnostics;
using AlmeRia.App.Integrations.Jira;
using AlmeRia.Data.Infrastructure.Configuration;
using AlmeRia.Data.Models;
using AlmeRia.App.Integrations.Jira.Xray;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlmeRia.App
{
    public class AddEditIntegrations : Form, IFormActionsEditable<JIRA, JIRA>, IMessagesShow
    {

        #region Variables
        /// <summary>
        /// Fixed once, when the type is initialised, from the process working directory;
        /// appsettings.json is read from here, while WriteFile writes to
        /// InitializeConnection.pathToDirectory.
        /// </summary>
        private static readonly string basePath = Directory.GetCurrentDirectory() ?? "";
        private System.ComponentModel.IContainer components = null;
        private Button btnClose;
        private Label lblAddEditIntegration;
        private Button btnConfigureIntegration;
        private Panel pnlJira;
        private Label label1;
        private TextBox txtBoxJIRAEmail;
        private TextBox txtBoxJIRAKey;
        private Label label3;
        private TextBox txtBoxJIRAProjectLink;
        private Label label4;
        private LinkLabel linklblSiteAccessKey;
        private Label lblPlataforma;
        private Label label2;
        private TextBox txtBoxClientSecret;
        private Label label6;
        private TextBox txtBoxClientId;
        private Label label5;
        private LinkLabel linklblXRayAPIKey;
        #endregion
        public AddEditIntegrations()
        {
            InitializeForm();
        }

        /// <summary>
        /// showMsgBox only controls the success message and closing the form; failures always show
        /// a message. Example: JIRA connects but the XRay token is empty, so isSuccess becomes
        /// false, nothing is saved and the retry message appears.
        /// </summary>
        public void Add(bool showMsgBox = true)
        {
            // PREPARAR OBJETOS
            Projects projects = AppSettingsInfo.ProjectSelected;
            JIRA jira = projects.Connections.Homolog.Integrations.JIRA;
            XRay xray = projects.Connections.Homolog.Integrations.JIRA.XRay;

            // One flag carries the result through every step; each later step runs only while it
            // is still true.
            bool isSuccess = true;
            try
            {
                // TESTAR CONEXÃO JIRA EA ACESSO
                JiraService jiraService = new JiraService();
                isSuccess = jiraService.ConnectJira(txtBoxJIRAProjectLink.Text.Trim(), txtBoxJIRAEmail.Text.Trim(), txtBoxJIRAKey.Text.Trim());
                if (isSuccess)
                {
                    // PREENCHER OBJETOS JIRA
                    jira.Username = txtBoxJIRAEmail.Text.Trim();
                    jira.AccessKey = txtBoxJIRAKey.Text.Trim();
                    jira.ProjectLink = txtBoxJIRAProjectLink.Text.Trim();
                    projects.Connections.Homolog.Integrations.JIRA = jira;
                }

                // TESTAR CONEXÃO XRAY E ACESSO
                XRayService xrayService = new XRayService();
                // A null or empty token counts as an XRay failure. If the JIRA check already
                // failed, a valid token does not make isSuccess true again.
                string token = xrayService.ConnectXRayToken(txtBoxClientId.Text.Trim(), txtBoxClientSecret.Text.Trim());
                if (!string.IsNullOrEmpty(token))
                {
                    // PREENCHER OBJETOS XRAY
                    xray.ClientId = txtBoxClientId.Text.Trim();
                    xray.ClientSecret = txtBoxClientSecret.Text.Trim();
                    xray.Token = token;
                    projects.Connections.Homolog.Integrations.JIRA.XRay = xray;
                }
                else
                {
                    isSuccess = false;
                }

                // The project is written back at its own IndexProject slot before saving, so the
                // save includes the new credentials.
                if (isSuccess)
                {
                    // SOBRESCREVE OBJETO CONNECTIONS COM VALORES INSERIDOS
                    AppSettingsInfo.AppSettings.Projects[projects.IndexProject] = projects;
                }

                // SE PODEU INSERIR OBJETOS
                if (isSuccess)
                {
                    // WriteToFileAppSettings returns false only when the write fails. Errors while
                    // reading or parsing the file are thrown and reach the catch below.
                    isSuccess = WriteToFileAppSettings(AppSettingsInfo.AppSettings);
                }

                // MOSTRAR MENSAGEM DE CONCLUIDO
                if (isSuccess)
                {
                    if (showMsgBox)
                    {
                        ShowMessage("Configurado com sucesso!");
                        // With showMsgBox false, a successful save leaves the form open and shows
                        // nothing.
                        this.Close();
                    }
                }
                else
                {
                    ShowMessage("Houve um problema ao configurar a integração, por favor tente novamente em alguns minutos!");
                }
            }
            catch(Exception ex)
            {
                // Catches exceptions from either service call and from reading the settings file,
                // and shows them as a connection problem.
                ShowMessageException("Houve um problema ao conectar, por favor revise as informações de conexão", ex);
                isSuccess = false;
            }
        }

        public void Edit()
        {
            throw new NotSupportedException();
        }

        public void Exclude(int index)
        {
            throw new NotSupportedException();
        }

        public void InitializeAdd()
        {
            this.txtBoxJIRAEmail.Text = "";
            this.txtBoxJIRAKey.Text = "";
            this.txtBoxJIRAProjectLink.Text = "";
            this.txtBoxClientId.Text = "";
            this.txtBoxClientSecret.Text = "";
        }

        /// <summary>
        /// Needs jira.XRay to be non-null, because its ClientId and ClientSecret are read without a
        /// check.
        /// </summary>
        public void InitializeEdit(JIRA jira)
        {
            this.txtBoxJIRAEmail.Text = jira.Username;
            this.txtBoxJIRAKey.Text = jira.AccessKey;
            this.txtBoxJIRAProjectLink.Text = jira.ProjectLink;
            this.txtBoxClientId.Text = jira.XRay.ClientId;
            this.txtBoxClientSecret.Text = jira.XRay.ClientSecret;
        }

        public void ShowMessage(string message)
        {
            System.Windows.Forms.MessageBox.Show(message, "Informação", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowMessageException(string message, Exception ex)
        {
            string caption = "Um erro foi lançado";
            // Only the given message is shown to the user; the exception message and stack trace
            // go to the console.
            MessageBox.Show("Um erro foi lançado ao realizar ação. Por favor, contate o administrador. Erro: " + message, caption, MessageBoxButtons.OK);
            Console.WriteLine(ex.Message);
            Console.WriteLine(ex.StackTrace);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void linklblSiteAccessKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenBrowser("SiteAccessKeyJIRA");
        }

        private void btnConfigureIntegration_Click(object sender, EventArgs e)
        {
            ConfigureIntegration();
        }

        private void OpenBrowser(string propSiteAppSettings)
        {
            // Reads the target from the settings file by key and starts it with UseShellExecute,
            // so a URL opens in the default browser.
            string path = AppSettingsInfo.GetInformationsAppSettingsFile(propSiteAppSettings);
            var ps = new ProcessStartInfo();
            ps.UseShellExecute = true;
            ps.FileName = path;
            // The link to mark as visited is chosen by a case-insensitive match on the key:
            // "SiteAccessKeyJIRA" contains "jira" and "XRayAPIAccessKey" contains "xray".
            if(propSiteAppSettings.ToLower().Contains("jira"))
            {
                this.linklblSiteAccessKey.LinkVisited = true;
            }
            else if (propSiteAppSettings.ToLower().Contains("xray"))
            {
                this.linklblXRayAPIKey.LinkVisited = true;
            }
            // Open the URI in Browser
            Process.Start(ps);
        }

        //METHODS
        private void InitializeForm()
        {
            // InitializeComponent must run first because Initialize writes into the text boxes it
            // creates.
            InitializeComponent();
            Initialize(AppSettingsInfo.ProjectSelected);
        }

        private void ConfigureIntegration()
        {
            this.Cursor = Cursors.WaitCursor;
            // Every value is trimmed before the check, so a field holding only spaces counts as
            // empty under both IsNullOrEmpty and IsNullOrWhiteSpace.
            if (string.IsNullOrWhiteSpace(txtBoxJIRAEmail.Text.Trim())
                || string.IsNullOrEmpty(txtBoxJIRAKey.Text.Trim())
                || string.IsNullOrWhiteSpace(txtBoxJIRAProjectLink.Text.Trim())
                || string.IsNullOrWhiteSpace(txtBoxClientId.Text.Trim())
                || string.IsNullOrEmpty(txtBoxClientSecret.Text.Trim()))
            {
                ShowMessage("Por favor, preencha todos os campos!");
            }
            else
            {
                Add(true);
            }
            // This line is always reached after Add, because Add catches every exception itself.
            this.Cursor = Cursors.Default;
        }

        private void Initialize(Projects projects)
        {
            JIRA jira = projects.Connections.Homolog.Integrations.JIRA;
            // An empty Username alone selects add mode, even if other JIRA or XRay values are
            // stored.
            if (string.IsNullOrEmpty(jira.Username))
            {
                // IF DOESN'T HAVE JIRA INTEGRATION
                InitializeAdd();
                return;
            }
            else
            {
                InitializeEdit(jira);
                return;
            }
        }

        private bool WriteToFileAppSettings(AppSettings appSettings)
        {
            bool isSuccess;

            // Wrapping the list in an anonymous object produces {"Projects": [...]}, so the array
            // can be taken back out as a token.
            JObject json = JObject.FromObject(new
            {
                Projects = appSettings.Projects
            });

            JObject fullAppSettings = JObject.Parse(System.IO.File.ReadAllText(basePath + "\\appsettings.json"));
            // Only the AppSettings.Projects node is replaced, so the file's other keys keep their
            // values. If that path is missing, SelectToken returns null and the call throws
            // outside the try.
            fullAppSettings.SelectToken("AppSettings.Projects").Replace(json.SelectToken("Projects"));

            try
            {
                WriteFile(fullAppSettings);
                isSuccess = true;
            }
            catch (Exception)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        private void WriteFile(JObject json)
        {
            // File.CreateText truncates any existing file, so the whole JSON document is
            // rewritten, indented.
            using (StreamWriter sw = File.CreateText(InitializeConnection.pathToDirectory))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Formatting = Formatting.Indented;
                serializer.Serialize(sw, json);
                sw.Close();
            }
        }

        private void linklblXRayAPIKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenBrowser("XRayAPIAccessKey");
        }

        private void AddEditIntegrations_Paint(object sender, PaintEventArgs e)
        {
            // The form has no border style, so one is drawn in this colour on each paint.
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
                                    System.Drawing.Color.FromArgb(95, 132, 184),
                                    ButtonBorderStyle.Solid);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places every control; SuspendLayout and ResumeLayout make the layout run
        /// once, after all properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new Button();
            this.lblAddEditIntegration = new Label();
            this.btnConfigureIntegration = new Button();
            this.pnlJira = new Panel();
            this.linklblXRayAPIKey = new LinkLabel();
            this.txtBoxClientSecret = new TextBox();
            this.label6 = new Label();
            this.txtBoxClientId = new TextBox();
            this.label5 = new Label();
            this.label2 = new Label();
            this.lblPlataforma = new Label();
            this.linklblSiteAccessKey = new LinkLabel();
            this.txtBoxJIRAProjectLink = new TextBox();
            this.label4 = new Label();
            this.txtBoxJIRAKey = new TextBox();
            this.label3 = new Label();
            this.txtBoxJIRAEmail = new TextBox();
            this.label1 = new Label();
            this.pnlJira.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.btnClose.ForeColor = System.Drawing.Color.Red;
            this.btnClose.Location = new System.Drawing.Point(315, 9);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(36, 36);
            this.btnClose.TabIndex = 28;
            this.btnClose.Text = "X";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // lblAddEditIntegration
            // 
            this.lblAddEditIntegration.AutoSize = true;
            this.lblAddEditIntegration.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblAddEditIntegration.Location = new System.Drawing.Point(12, 17);
            this.lblAddEditIntegration.Name = "lblAddEditIntegration";
            this.lblAddEditIntegration.Size = new System.Drawing.Size(178, 21);
            this.lblAddEditIntegration.TabIndex = 29;
            this.lblAddEditIntegration.Text = "Configurar integração";
            // 
            // btnConfigureIntegration
            // 
            this.btnConfigureIntegration.BackColor = System.Drawing.Color.White;
            this.btnConfigureIntegration.FlatStyle = FlatStyle.Flat;
            this.btnConfigureIntegration.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.btnConfigureIntegration.ForeColor = System.Drawing.Color.FromArgb(55, 102, 154);
            this.btnConfigureIntegration.Location = new System.Drawing.Point(227, 422);
            this.btnConfigureIntegration.Name = "btnConfigureIntegration";
            this.btnConfigureIntegration.Size = new System.Drawing.Size(124, 36);
            this.btnConfigureIntegration.TabIndex = 27;
            this.btnConfigureIntegration.Text = "Configurar";
            this.btnConfigureIntegration.UseVisualStyleBackColor = false;
            this.btnConfigureIntegration.Click += new EventHandler(this.btnConfigureIntegration_Click);
            // 
            // pnlJira
            // 
            this.pnlJira.Controls.Add(this.linklblXRayAPIKey);
            this.pnlJira.Controls.Add(this.txtBoxClientSecret);
            this.pnlJira.Controls.Add(this.label6);
            this.pnlJira.Controls.Add(this.txtBoxClientId);
            this.pnlJira.Controls.Add(this.label5);
            this.pnlJira.Controls.Add(this.label2);
            this.pnlJira.Controls.Add(this.lblPlataforma);
            this.pnlJira.Controls.Add(this.linklblSiteAccessKey);
            this.pnlJira.Controls.Add(this.txtBoxJIRAProjectLink);
            this.pnlJira.Controls.Add(this.label4);
            this.pnlJira.Controls.Add(this.txtBoxJIRAKey);
            this.pnlJira.Controls.Add(this.label3);
            this.pnlJira.Controls.Add(this.txtBoxJIRAEmail);
            this.pnlJira.Controls.Add(this.label1);
            this.pnlJira.Location = new System.Drawing.Point(13, 51);
            this.pnlJira.Name = "pnlJira";
            this.pnlJira.Size = new System.Drawing.Size(338, 365);
            this.pnlJira.TabIndex = 32;
            // 
            // linklblXRayAPIKey
            // 
            this.linklblXRayAPIKey.AutoSize = true;
            this.linklblXRayAPIKey.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.linklblXRayAPIKey.Location = new System.Drawing.Point(2, 336);
            this.linklblXRayAPIKey.Name = "linklblXRayAPIKey";
            this.linklblXRayAPIKey.Size = new System.Drawing.Size(177, 13);
            this.linklblXRayAPIKey.TabIndex = 46;
            this.linklblXRayAPIKey.TabStop = true;
            this.linklblXRayAPIKey.Text = "Adquirir chave de acesso ao XRay";
            this.linklblXRayAPIKey.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linklblXRayAPIKey_LinkClicked);
            // 
            // txtBoxClientSecret
            // 
            this.txtBoxClientSecret.BorderStyle = BorderStyle.FixedSingle;
            this.txtBoxClientSecret.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtBoxClientSecret.Location = new System.Drawing.Point(2, 310);
            this.txtBoxClientSecret.Name = "txtBoxClientSecret";
            this.txtBoxClientSecret.Size = new System.Drawing.Size(335, 23);
            this.txtBoxClientSecret.TabIndex = 45;
            this.txtBoxClientSecret.UseSystemPasswordChar = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 292);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(76, 15);
            this.label6.TabIndex = 44;
            this.label6.Text = "Client Secret:";
            // 
            // txtBoxClientId
            // 
            this.txtBoxClientId.BorderStyle = BorderStyle.FixedSingle;
            this.txtBoxClientId.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtBoxClientId.Location = new System.Drawing.Point(2, 260);
            this.txtBoxClientId.Name = "txtBoxClientId";
            this.txtBoxClientId.Size = new System.Drawing.Size(335, 23);
            this.txtBoxClientId.TabIndex = 43;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(3, 207);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 25);
            this.label5.TabIndex = 42;
            this.label5.Text = "XRay";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 242);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 15);
            this.label2.TabIndex = 41;
            this.label2.Text = "Client Id:";
            // 
            // lblPlataforma
            // 
            this.lblPlataforma.AutoSize = true;
            this.lblPlataforma.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblPlataforma.ForeColor = System.Drawing.Color.Black;
            this.lblPlataforma.Location = new System.Drawing.Point(1, 2);
            this.lblPlataforma.Name = "lblPlataforma";
            this.lblPlataforma.Size = new System.Drawing.Size(51, 25);
            this.lblPlataforma.TabIndex = 33;
            this.lblPlataforma.Text = "JIRA";
            // 
            // linklblSiteAccessKey
            // 
            this.linklblSiteAccessKey.AutoSize = true;
            this.linklblSiteAccessKey.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.linklblSiteAccessKey.Location = new System.Drawing.Point(1, 128);
            this.linklblSiteAccessKey.Name = "linklblSiteAccessKey";
            this.linklblSiteAccessKey.Size = new System.Drawing.Size(174, 13);
            this.linklblSiteAccessKey.TabIndex = 39;
            this.linklblSiteAccessKey.TabStop = true;
            this.linklblSiteAccessKey.Text = "Adquirir chave de acesso ao JIRA";
            this.linklblSiteAccessKey.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linklblSiteAccessKey_LinkClicked);
            // 
            // txtBoxJIRAProjectLink
            // 
            this.txtBoxJIRAProjectLink.BorderStyle = BorderStyle.FixedSingle;
            this.txtBoxJIRAProjectLink.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtBoxJIRAProjectLink.Location = new System.Drawing.Point(1, 171);
            this.txtBoxJIRAProjectLink.Name = "txtBoxJIRAProjectLink";
            this.txtBoxJIRAProjectLink.Size = new System.Drawing.Size(335, 23);
            this.txtBoxJIRAProjectLink.TabIndex = 38;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(2, 153);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 15);
            this.label4.TabIndex = 37;
            this.label4.Text = "Link do Jira:";
            // 
            // txtBoxJIRAKey
            // 
            this.txtBoxJIRAKey.BorderStyle = BorderStyle.FixedSingle;
            this.txtBoxJIRAKey.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtBoxJIRAKey.Location = new System.Drawing.Point(2, 102);
            this.txtBoxJIRAKey.Name = "txtBoxJIRAKey";
            this.txtBoxJIRAKey.Size = new System.Drawing.Size(334, 23);
            this.txtBoxJIRAKey.TabIndex = 36;
            this.txtBoxJIRAKey.UseSystemPasswordChar = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(2, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(97, 15);
            this.label3.TabIndex = 35;
            this.label3.Text = "Chave de acesso:";
            // 
            // txtBoxJIRAEmail
            // 
            this.txtBoxJIRAEmail.BorderStyle = BorderStyle.FixedSingle;
            this.txtBoxJIRAEmail.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtBoxJIRAEmail.Location = new System.Drawing.Point(1, 56);
            this.txtBoxJIRAEmail.Name = "txtBoxJIRAEmail";
            this.txtBoxJIRAEmail.Size = new System.Drawing.Size(335, 23);
            this.txtBoxJIRAEmail.TabIndex = 34;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 15);
            this.label1.TabIndex = 33;
            this.label1.Text = "Email:";
            // 
            // AddEditIntegrations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(359, 468);
            this.Controls.Add(this.pnlJira);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblAddEditIntegration);
            this.Controls.Add(this.btnConfigureIntegration);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "AddEditIntegrations";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "AddEditIntegrations";
            this.Paint += new PaintEventHandler(this.AddEditIntegrations_Paint);
            this.pnlJira.ResumeLayout(false);
            this.pnlJira.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
