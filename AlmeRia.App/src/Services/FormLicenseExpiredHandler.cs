using AlmeRia.Data.Licensing.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace AlmeRia.App.Services
{
    /// <summary>
    /// Shows LicenseExpiredForm for a licence or trial that needs attention. The licence timers call
    /// it off the UI thread, so the window is shown on the thread of the open windows.
    /// </summary>
    public class FormLicenseExpiredHandler : ILicenseExpiredHandler
    {
        public void ShowExpiredLicenseMessage(string message, bool shouldCloseApp)
        {
            var openForm = Application.OpenForms.Cast<Form>().FirstOrDefault();
            if (openForm != null && openForm.InvokeRequired)
            {
                openForm.Invoke(new Action(() => ShowExpiredLicenseMessage(message, shouldCloseApp)));
                return;
            }

            using var licenseExpiredForm = Program.Host.Services.GetRequiredService<LicenseExpiredForm>();
            licenseExpiredForm.SetMessage(message, shouldCloseApp);
            var mainScreen = Application.OpenForms.OfType<MainScreen>().FirstOrDefault();
            if (mainScreen != null)
            {
                licenseExpiredForm.SetRefreshCallback(mainScreen);
            }
            else
            {
                licenseExpiredForm.SetInitializationContext(true, true);
            }
            licenseExpiredForm.ShowDialog();
        }
    }
}
