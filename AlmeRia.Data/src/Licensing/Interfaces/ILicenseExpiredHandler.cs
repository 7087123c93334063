/*
 * Shows an expiry message; the flag tells whether the application should close.
 */
namespace AlmeRia.Data.Licensing.Interfaces;

public interface ILicenseExpiredHandler
{
    void ShowExpiredLicenseMessage(string message, bool shouldCloseApp);
}
