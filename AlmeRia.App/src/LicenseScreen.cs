using System.Diagnostics;
using AlmeRia.Data.Hardware.Services;
using AlmeRia.Data.Infrastructure.Configuration;
using AlmeRia.Data.Licensing.Services;
using AlmeRia.Data.Models;
using AlmeRia.Data.Models.License;
using AlmeRia.Data.Utils;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace AlmeRia.App
{
    /// <summary>
    /// The purchase of a licence (a plan and the buyer's data, sent as a licence request that
    /// returns a payment link) and the import of licence files. OK means a licence is now in force.
    /// </summary>
    public partial class LicenseScreen : Form
    {
        private readonly ILogger<LicenseScreen> _logger;
        private readonly LicenseManager _licenseManager;
        private readonly RequestFileService _requestFileService;
        private readonly IOptions<AppSettings> _appSettings;
        private List<Plan> _plans = new List<Plan>();

        /// <summary>
        /// When true, closing this screen ends the program.
        /// </summary>
        public bool ForceCloseApplication { get; set; }

        public LicenseScreen(ILogger<LicenseScreen> logger, LicenseManager licenseManager, RequestFileService requestFileService, IOptions<AppSettings> appSettings)
        {
            _logger = logger;
            _licenseManager = licenseManager;
            _requestFileService = requestFileService;
            _appSettings = appSettings;
            InitializeComponent();
        }

        private void LicenseScreen_Load(object sender, EventArgs e)
        {
            try
            {
                var plansFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plans.json");
                _plans = System.Text.Json.JsonSerializer.Deserialize<List<Plan>>(File.ReadAllText(plansFile));
                _plans.ForEach(plan => lstPlans.Items.Add($"{plan.Title} - {plan.Subtitle} - R$ {plan.Price:N2}"));
                if (lstPlans.Items.Count > 0)
                    lstPlans.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ShowMessageException("Não foi possível carregar os planos.", ex);
            }
        }

        private async void btnBuy_Click(object sender, EventArgs e)
        {
            if (lstPlans.SelectedIndex < 0 || string.IsNullOrWhiteSpace(txtName.Text) || string.IsNullOrWhiteSpace(txtCompany.Text)
                || string.IsNullOrWhiteSpace(txtCpfCnpj.Text) || string.IsNullOrWhiteSpace(txtEmail.Text))
            {
                ShowMessage("Por favor, preencha todos os campos!");
                return;
            }

            var plan = _plans[lstPlans.SelectedIndex];
            var request = new LicenseRequest
            {
                PurchaseId = Guid.NewGuid().ToString(),
                MachineId = MachineInfo.GetMachineId(),
                RequestedAt = DateTime.Now,
                UserName = txtName.Text.Trim(),
                Company = txtCompany.Text.Trim(),
                CpfCnpj = txtCpfCnpj.Text.Trim(),
                Email = txtEmail.Text.Trim(),
                Duration = plan.Duration,
                Price = plan.Price
            };

            Cursor = Cursors.WaitCursor;
            btnBuy.Enabled = false;
            try
            {
                var paymentLink = await _requestFileService.SendLicenseRequestAsync(request, _appSettings.Value.Endpoints.FileUploads);
                _licenseManager.EnqueuePurchasePolling(request.PurchaseId);
                OpenLink(paymentLink);
                ShowMessage($"Conclua o pagamento em:{Environment.NewLine}{paymentLink}{Environment.NewLine}" +
                            "A licença será instalada assim que o pagamento for confirmado.");
            }
            catch (Exception ex)
            {
                ShowMessageException("Não foi possível enviar a solicitação de licença.", ex);
            }
            btnBuy.Enabled = true;
            Cursor = Cursors.Default;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            using var licenseDialog = new OpenFileDialog { Title = "Selecione o arquivo de licença", Filter = "Licença (*.bnlicense)|*.bnlicense" };
            if (licenseDialog.ShowDialog() != DialogResult.OK)
                return;
            using var keyDialog = new OpenFileDialog { Title = "Selecione a chave da licença", Filter = "Chave (*.secret)|*.secret" };
            if (keyDialog.ShowDialog() != DialogResult.OK)
                return;

            try
            {
                new LicenseImporter(AppPaths.UserDataDir, _appSettings).ImportFiles(licenseDialog.FileName, keyDialog.FileName);
                var (isValid, message) = _licenseManager.ValidateAndSetLicense(FileUtils.GetLicenseDirectory(), false);
                if (isValid)
                {
                    ShowMessage("Licença importada com sucesso!");
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }
                ShowMessage(message);
            }
            catch (Exception ex)
            {
                ShowMessageException("Não foi possível importar a licença.", ex);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (ForceCloseApplication)
            {
                Application.Exit();
                return;
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OpenLink(string link)
        {
            try
            {
                Process.Start(new ProcessStartInfo(link) { UseShellExecute = true })?.Dispose();
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Não foi possível abrir o link de pagamento {Link}", link);
            }
        }

        private void LicenseScreen_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.FromArgb(95, 132, 184), ButtonBorderStyle.Solid);
        }

        private void ShowMessage(string message)
        {
            MessageBox.Show(message, "Informação", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void ShowMessageException(string message, Exception ex)
        {
            MessageBox.Show($"{message} Erro: {ex.Message}", "Um erro foi lançado", MessageBoxButtons.OK, MessageBoxIcon.Error);
            _logger.LogError(ex, message);
        }
    }
}
