using System.Management;

namespace AlmeRia.Data.Hardware.Providers
{
    public static partial class HardwareInfoProvider
    {
        private const string DefaultValue = "UNKNOWN";

        /// <summary>
        /// Recupera o ID do processador.
        /// </summary>
        /// <returns>ID do processador.</returns>
        public static string GetProcessorId()
        {
            // The value comes from the first matching WMI instance in QueryWmiProperty; a
            // machine-ID built on it changes if that value does.
            return QueryWmiProperty("SELECT ProcessorId FROM Win32_Processor", "ProcessorId");
        }
    }
}
