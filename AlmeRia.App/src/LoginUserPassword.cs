/*
 * Shows a borderless login dialog that posts the username and password as JSON to the configured
 * site's "/login" address. The login button and Enter in the password box both start the same
 * request. A success status sets the static flag, returns OK and closes the dialog; any other
 * status, or an exception, shows a message and re-enables the inputs.
 */
namespace AlmeRia.App
{
    public partial class LoginUserPassword : Form
    {
        /// <summary>
        /// Static, so callers can read the outcome after the dialog is gone. Each new dialog resets
        /// it to false in the constructor.
        /// </summary>
        public static bool _isPassed;
        public LoginUserPassword()
        {
            InitializeComponent();
            _isPassed = false;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            LoginToSiteAsync();
        }

        private void txtBoxPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            PressKeyEnterOnPassword(sender, e);
        }
        private void InitializeConnection_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
                Color.FromArgb(95, 132, 184), ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Disabling every input, the close button included, keeps a second request or a close from
        /// starting while a request is in flight.
        /// </summary>
        private void TreatComponentsOnConnecting(bool isActivate)
        {
            if (!isActivate)
            {
                btnLogin.Enabled = false;
                txtBoxUsername.Enabled = false;
                txtBoxPassword.Enabled = false;
                btnClose.Enabled = false;
                return;
            }
            btnLogin.Enabled = true;
            txtBoxUsername.Enabled = true;
            txtBoxPassword.Enabled = true;
            btnClose.Enabled = true;
        }

        /// <summary>
        /// Sends the user and password to the site's sign-in; on success the dialog closes with OK,
        /// otherwise the user is told and the inputs come back.
        /// </summary>
        private async Task LoginToSiteAsync()
        {
            TreatComponentsOnConnecting(false);
            try
            {
                using var client = new HttpClient();
                // Only the username is trimmed; the password is sent exactly as typed.
                var body = Newtonsoft.Json.JsonConvert.SerializeObject(new { username = txtBoxUsername.Text.Trim(), password = txtBoxPassword.Text });
                using var response = await client.PostAsync(AlmeRia.Data.Infrastructure.Configuration.AppSettingsInfo.AppSettings.SiteURL + "/login",
                    new StringContent(body, System.Text.Encoding.UTF8, "application/json"));
                // Any 2xx status counts as a valid login, and the response body is never read.
                if (response.IsSuccessStatusCode)
                {
                    _isPassed = true;
                    DialogResult = DialogResult.OK;
                    Close();
                    // Returning here skips re-enabling the controls, since the form is already
                    // closing.
                    return;
                }
                MessageBox.Show("Usuário ou senha inválidos.", "Informação", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Não foi possível conectar ao site. Erro: " + ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            TreatComponentsOnConnecting(true);
        }

        private void PressKeyEnterOnPassword(object sender, KeyPressEventArgs e)
        {
            // Enter in the password box starts the same request as clicking the login button.
            if (e.KeyChar == (char)Keys.Enter)
            {
                LoginToSiteAsync();
            }
        }
    }
}
