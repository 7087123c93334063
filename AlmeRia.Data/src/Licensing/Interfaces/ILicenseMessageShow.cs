/*
 * Shows a welcome message for license data in a given context, or a trial-mode message.
 */
using AlmeRia.Data.Models;

namespace AlmeRia.Data.Licensing.Interfaces;

public interface ILicenseMessageShow
{
    void ShowLicenseWelcomeMessage(LicenseData licenseData, string messageContext);
    void ShowTrialModeMessage();
}
