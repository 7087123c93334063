/*
 * Writes an expired-license message to the console with an "[ALERTA]" prefix and then throws
 * InvalidOperationException whatever shouldCloseApp is.
 */
using System;
using AlmeRia.Data.Licensing.Interfaces;

namespace AlmeRia.Data.Licensing.Handlers
{
    public class ConsoleLicenseExpiredHandler : ILicenseExpiredHandler
    {
        public void ShowExpiredLicenseMessage(string message, bool shouldCloseApp)
        {
            Console.WriteLine("[ALERTA] " + message);
            throw new InvalidOperationException("A licença está expirada");
        }
    }
}
