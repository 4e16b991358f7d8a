using System;
using System.IO;
using System.Windows.Forms;
using Diagnostic.Bundle;

namespace Diagnostic
{
    internal static class Program
    {
        /// <summary>Shows the options; on Collect writes report.zip into the current directory.</summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();

            using (var form = new OptionsForm())
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                var request = new BundleRequest
                {
                    BuildId = typeof(Program).Assembly.GetName().Version.ToString(),
                    IncludeStackTraces = form.IncludeStackTraces,
                };
                string zip = Path.GetFullPath("report.zip");

                BundleRunner.Run(new BundleContext(request, Path.Combine(Path.GetTempPath(), "CyneRex.Diagnostic." + Guid.NewGuid().ToString("N"))), zip);
                Console.WriteLine(zip);
            }
        }
    }
}
