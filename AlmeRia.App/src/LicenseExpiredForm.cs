using System.Drawing;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using AlmeRia.App.Modules;
using AlmeRia.App.Navigation;
using AlmeRia.Data.Licensing.Interfaces;
using AlmeRia.Data.Licensing.Services;

namespace AlmeRia.App;

/// <summary>
/// Dialog shown when the license needs attention. Button texts double as mode switches: "Continuar"
/// on the confirm button and "Cancelar" on the close button change what the clicks do.
/// </summary>
public class LicenseExpiredForm : Form
{
    // Constantes para dimensões e espaçamentos
    private const int PADDING = 20;
    private const int ICON_SIZE = 40;
    private const int MIN_WIDTH = 400;
    private const int MIN_HEIGHT = 130;
    private const int BUTTON_HEIGHT = 30;

    private bool _showWelcomeMessage;
    private bool _openedAtStartup;
    private bool _proceedWithhRequest = false;
    /// <summary>
    /// True only after the confirm button was clicked while it read "Continuar".
    /// </summary>
    public bool ProceedWithRequest => _proceedWithhRequest;

    private readonly IVerifyLicenseFactory _verifyLicenseFactory;
    private readonly ILicenseExpiredHandler _licenseExpiredHandler;
    private IFormRefreshCallback? _refreshCallback;
    /// <summary>
    /// Defaults to true, so the close button exits the application unless SetMessage says
    /// otherwise.
    /// </summary>
    private bool _shouldCloseApp = true;

    private System.ComponentModel.IContainer components = null;
    private PictureBox picWarning;
    private Label lblMessage;
    private Button btnRenew;
    private Button btnClose;

    public LicenseExpiredForm(IVerifyLicenseFactory verifyLicenseFactory, ILicenseExpiredHandler licenseExpiredHandler)
    {
        
        ControlBox = false;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        KeyPreview = true;
        Visible = false;
        ShowInTaskbar = false;
        InitializeComponent();
        // Repaints the whole client area on resize so the border drawn in OnPaint stays on the new
        // edges.
        ResizeRedraw = true;
        _verifyLicenseFactory = verifyLicenseFactory;
        _licenseExpiredHandler = licenseExpiredHandler;
    }

    /// <summary>
    /// This overwrites the close button text, so call SetCustomButtons after it for custom texts to
    /// stick.
    /// </summary>
    public void SetMessage(string message, bool shouldCloseApp = true)
    {
        lblMessage.Text = message;
        _shouldCloseApp = shouldCloseApp;
        btnClose.Text = _shouldCloseApp ? "Fechar Aplicação" : "Voltar à Aplicação";
        AdjustFormSizeToMessage();
        btnRenew.Visible = true;
        btnClose.Visible = true;
    }

    /// <summary>
    /// Passing "Continuar" or "Cancelar" switches the buttons into their continue or cancel modes.
    /// </summary>
    public void SetCustomButtons(string confirmText, string cancelText)
    {
        btnRenew.Text = confirmText;
        btnClose.Text = cancelText;
    }

    public void SetRefreshCallback(IFormRefreshCallback callback)
    {
        _refreshCallback = callback;
    }

    public void SetInitializationContext(bool openedAtStartup, bool showWelcomeMessage)
    {
        _openedAtStartup = openedAtStartup;
        _showWelcomeMessage = showWelcomeMessage;
    }

    /// <summary>
    /// Example: a message measuring 500x60 gives width max(400, 500+60+40) = 600, height max(130,
    /// 60+70+40) = 170, a label 500 wide, and buttons at y = 120, with the close button at x = 430.
    /// </summary>
    private void AdjustFormSizeToMessage()
    {
        // Define o comprimento máximo possível do texto dentro do card
        this.lblMessage.MaximumSize = new Size(800, 0);
        // Define um comprimento mínimo
        this.lblMessage.MinimumSize = new Size(320, 0);
        // Define a propriedade autosize como true
        this.lblMessage.AutoSize = true;

        // Medir o texto da mensagem com base no comprimento máximo do label
        var textSize = TextRenderer.MeasureText(
            lblMessage.Text,
            lblMessage.Font,
            new Size(lblMessage.MaximumSize.Width, 0),
            TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);

        // Calcular a largura ideal - maior entre a largura mínima e a largura do texto + padding + ícone
        int idealWidth = Math.Max(MIN_WIDTH, textSize.Width + PADDING * 3 + ICON_SIZE);
        // Limitar a largura máxima para evitar que o form fique muito largo
        idealWidth = Math.Min(idealWidth, Screen.PrimaryScreen.WorkingArea.Width - 100);

        // Calcular a altura necessária para o texto (com múltiplas linhas)
        int textHeight = Math.Max(ICON_SIZE, textSize.Height);

        // altura espaço entre botão da licenca e botao não
        int idealHeight = Math.Max(MIN_HEIGHT, textHeight + 70 + ICON_SIZE);

        // Atualizar o tamanho do formulário
        this.Size = new Size(idealWidth, idealHeight);

        // Reposicionar o ícone de aviso
        this.picWarning.Location = new Point(PADDING, PADDING);
        // Forces the icon to a square ICON_SIZE, overriding the designer's 37x36.
        this.picWarning.Size = new Size(ICON_SIZE, ICON_SIZE);

        // Reposicionar o label de mensagem
        lblMessage.Location = new Point(70, PADDING);
        // Redimensionar o label para acomodar o texto possivelmente maior
        this.lblMessage.Size = new Size(idealWidth - (PADDING * 3) - ICON_SIZE, textHeight);

        // Top of the button row, PADDING above the bottom edge.
        int buttonForm = idealHeight - BUTTON_HEIGHT - PADDING;
        int buttonWidth = 150;

        // Posicionar os botões ao fundo
        btnRenew.Location = new Point(PADDING, buttonForm);
        btnRenew.Size = new Size(buttonWidth, BUTTON_HEIGHT);

        // Right-aligns the close button with the same padding as the left one.
        btnClose.Location = new Point(idealWidth - buttonWidth - PADDING, buttonForm);
        btnClose.Size = new Size(buttonWidth, BUTTON_HEIGHT);

        //Centraliza o formulário
        this.CenterToScreen();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // Desenha uma borda branca
        ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
            Color.White, ButtonBorderStyle.Solid);
    }

    private void btnRenew_Click(object sender, EventArgs e)
    {
        // Trial checks stay suppressed for the whole renewal flow and are re-enabled in the
        // finally block, even on early return or exception.
        var licenseManager = Program.Host.Services.GetRequiredService<LicenseManager>();
        licenseManager.SetSuppressTrialChecks(true);

        try
        {
            // Verificar se não é para prosseguir com a requisição
            if (btnRenew.Text == "Continuar")
            {
                _proceedWithhRequest = true;
                this.Close();
                return;
            }

            DialogResult = DialogResult.OK;
            this.Close();

            // Method 1: Check for an already open LicenseScreen
            var existingLicenseScreen = Application.OpenForms.OfType<LicenseScreen>().FirstOrDefault();
            // If a license screen is already open, it is closed and nothing new is opened.
            if (existingLicenseScreen != null)
            {
                // If license screen is already open, close and dispose it
                existingLicenseScreen.Close();
                existingLicenseScreen.Dispose();
                return;
            }

            // Method 2: Create new LicenseScreen instance from DI container
            using var scope = Program.Host.Services.CreateScope();
            var licenseScreen = scope.ServiceProvider.GetRequiredService<LicenseScreen>();
            // The license screen inherits whether cancelling must close the application.
            licenseScreen.ForceCloseApplication = _shouldCloseApp;

            var mainScreen = Application.OpenForms.OfType<MainScreen>().FirstOrDefault();
            if (mainScreen != null)
            {
                mainScreen.Hide();
            }

            var result = licenseScreen.ShowDialog();
            licenseScreen.Dispose();
            if (result == DialogResult.OK)
            {
                // At startup there is no caller to refresh, so services are rebuilt and the main
                // window opened; otherwise only the caller is refreshed.
                if (_openedAtStartup)
                {
                    OpenInitializeConnectionAndTheMain();
                }
                else
                {
                    // Refresh form when license is renewed
                    _refreshCallback?.RefreshForm();
                }
                return;
            }

            // If license screen result is cancelled, exit application
            Application.Exit();
        }
        finally
        {
            licenseManager.SetSuppressTrialChecks(false);
        }
    }
    /// <summary>
    /// The host is rebuilt twice: once before the connection dialog and again after it succeeds, so
    /// MainScreen resolves from a fresh container. If the connection dialog is not OK, the
    /// application exits.
    /// </summary>
    private void OpenInitializeConnectionAndTheMain()
    {
        // Dispose do host existente
        Program.Host?.Dispose();

        // Reinicia a aplicação completamente
        Program.Host = ApplicationModule.Load().Build();

        using var initialConnectionForm = Program.Host.Services.GetRequiredService<InitializeConnection>();
        initialConnectionForm.ShowWelcomeMessage = _showWelcomeMessage;
        var result = initialConnectionForm.ShowDialog();

        if (result == DialogResult.OK)
        {
            // Persists the license state before the host that holds it is disposed.
            Program.Host.Services.GetRequiredService<LicenseManager>().ForceLicenseStatePersist();
            // Dispose do host existente
            Program.Host?.Dispose();

            // Reinicia a aplicação completamente
            Program.Host = ApplicationModule.Load().Build();

            // Cria novo escopo para o serviço principal
            using var scope = Program.Host.Services.CreateScope();
            var mainForm = scope.ServiceProvider.GetRequiredService<MainScreen>();
            mainForm.ShowDialog();
            return;
        }

        Application.Exit();
    }

    /// <summary>
    /// "Cancelar" marks the request as not proceeding and returns Cancel to the caller; otherwise
    /// the outcome depends on the flag set by SetMessage.
    /// </summary>
    private void btnClose_Click(object sender, EventArgs e)
    {

        // Verificar se está mostrando "Cancelar" (ajuda extra sobre dados e senha incorretos)
        if (btnClose.Text == "Cancelar")
        {
            _proceedWithhRequest = false;
            DialogResult = DialogResult.Cancel;
            this.Close();
            return;
        }

        if (_shouldCloseApp)
        {
            Application.Exit();
        }
        else
        {
            // Returning to the application reports OK rather than Cancel.
            DialogResult = DialogResult.OK;
            this.Close();
        }
    }

    private void LicenseExpired_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Previne que o usuário feche o formulário a menos que tenha clicado em algum botão; os
        // botões que fecham a janela definem DialogResult como OK antes de fechá-la
        if (e.CloseReason == CloseReason.UserClosing && !_proceedWithhRequest && btnClose.Text != "Cancelar" && DialogResult != DialogResult.OK)
        {
            e.Cancel = true;
        }
    }

    private void LicenseExpiredForm_KeyDown(object sender, KeyEventArgs e)
    {
        // Ignora combinações de teclas que fecham o aplicativo, ALT+F4 e ESC
        if ((e.KeyCode == Keys.F4 && e.Alt) || e.KeyCode == Keys.Escape)
        {
            e.Handled = true;
        }
    }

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
        lblMessage = new Label();
        btnRenew = new Button();
        btnClose = new Button();
        picWarning = new PictureBox();
        ((System.ComponentModel.ISupportInitialize)picWarning).BeginInit();
        SuspendLayout();
        // 
        // lblMessage
        // 
        lblMessage.AutoSize = true;
        lblMessage.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
        lblMessage.ForeColor = Color.White;
        lblMessage.Location = new Point(0, 0);
        lblMessage.MaximumSize = new Size(800, 0);
        lblMessage.MinimumSize = new Size(360, 0);
        lblMessage.Name = "lblMessage";
        lblMessage.Size = new Size(360, 20);
        lblMessage.TabIndex = 0;
        // 
        // btnRenew
        // 
        btnRenew.FlatStyle = FlatStyle.Flat;
        btnRenew.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold);
        btnRenew.ForeColor = Color.White;
        btnRenew.Location = new Point(20, 80);
        btnRenew.Name = "btnRenew";
        btnRenew.Size = new Size(150, 30);
        btnRenew.TabIndex = 1;
        btnRenew.Text = "Obter Licença";
        btnRenew.UseVisualStyleBackColor = true;
        btnRenew.Click += btnRenew_Click;
        // 
        // btnClose
        // 
        btnClose.FlatStyle = FlatStyle.Flat;
        btnClose.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold);
        btnClose.ForeColor = Color.White;
        btnClose.Location = new Point(230, 80);
        btnClose.Name = "btnClose";
        btnClose.Size = new Size(150, 30);
        btnClose.TabIndex = 2;
        btnClose.Text = "Fechar Aplicação";
        btnClose.UseVisualStyleBackColor = true;
        btnClose.Click += btnClose_Click;
        // 
        // picWarning
        // 
        picWarning.BackColor = Color.FromArgb(91, 108, 125);
        picWarning.Image = Properties.Resources.warning_;
        picWarning.Location = new Point(20, 20);
        picWarning.Margin = new Padding(0);
        picWarning.Name = "picWarning";
        picWarning.Size = new Size(37, 36);
        picWarning.SizeMode = PictureBoxSizeMode.Zoom;
        picWarning.TabIndex = 0;
        picWarning.TabStop = false;
        // 
        // LicenseExpiredForm
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = Color.FromArgb(91, 108, 120);
        ClientSize = new Size(400, 130);
        Controls.Add(picWarning);
        Controls.Add(btnClose);
        Controls.Add(btnRenew);
        Controls.Add(lblMessage);
        FormBorderStyle = FormBorderStyle.None;
        MinimumSize = new Size(400, 130);
        Name = "LicenseExpiredForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Licença Expirada";
        ControlBox = false;
        FormClosing += LicenseExpired_FormClosing;
        KeyDown += LicenseExpiredForm_KeyDown;
        ((System.ComponentModel.ISupportInitialize)picWarning).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
