using System.Management;

namespace AlmeRia.Data.Hardware.Providers
{
    public static partial class HardwareInfoProvider
    {
        /// <summary>
        /// Recupera o endereço MAC do primeiro adaptador de rede físico habilitado.
        /// </summary>
        public static string GetNetworkAdapterMacAddress()
        {
            return QueryWmiProperty("SELECT MACAddress FROM Win32_NetworkAdapter WHERE PhysicalAdapter = TRUE AND MACAddress IS NOT NULL", "MACAddress");
        }

        /// <summary>
        /// Lê a propriedade da primeira instância WMI da consulta; DefaultValue quando a consulta
        /// não traz valor ou falha.
        /// </summary>
        private static string QueryWmiProperty(string query, string property)
        {
            try
            {
                using var searcher = new ManagementObjectSearcher(query);
                foreach (var instance in searcher.Get())
                {
                    var value = instance[property]?.ToString();
                    if (!string.IsNullOrWhiteSpace(value))
                        return value.Trim();
                }
            }
            catch (Exception)
            {
            }
            return DefaultValue;
        }
    }
}
