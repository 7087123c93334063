using AlmeRia.App.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace AlmeRia.App
{
    public static class Program
    {
        /// <summary>
        /// The program's services; LicenseExpiredForm builds a new host after a licence is renewed.
        /// </summary>
        public static IHost Host { get; set; }

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Host = ApplicationModule.Load().Build();

            // The project chooser checks the licence when it opens; OK means a project is connected.
            using var initialConnectionForm = Host.Services.GetRequiredService<InitializeConnection>();
            if (initialConnectionForm.ShowDialog() != DialogResult.OK)
                return;

            using var scope = Host.Services.CreateScope();
            Application.Run(scope.ServiceProvider.GetRequiredService<MainScreen>());
        }
    }
}
