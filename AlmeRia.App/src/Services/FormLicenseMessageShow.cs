/*
 * Shows the licence welcome and trial-mode notices as modal information boxes with one OK button;
 * each call blocks until the user closes its box.
 */
using AlmeRia.Data.Licensing.Interfaces;
using AlmeRia.Data.Models;

namespace AlmeRia.App.Services
{
    /// <summary>
    /// The licence's welcome message and the trial-mode message, shown in message boxes.
    /// </summary>
    public class FormLicenseMessageShow : ILicenseMessageShow
    {
        public void ShowLicenseWelcomeMessage(LicenseData licenseData, string messageContext)
        {
            // The expiration date is converted to local time before it is formatted as
            // day/month/year, so the day shown follows the user's time zone.
            MessageBox.Show($"Bem-vindo ao AlmeRia!{Environment.NewLine}Sua licença é válida até {licenseData.ExpirationDate.ToLocalTime():dd/MM/yyyy}.",
                "Licença", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowTrialModeMessage()
        {
            MessageBox.Show($"O AlmeRia está em modo Trial: é possível criar até 5 cenários.{Environment.NewLine}" +
                "Para criar mais cenários, adquira uma licença.", "Modo Trial", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
