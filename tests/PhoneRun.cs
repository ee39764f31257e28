using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace RalmeRel.Tests
{
    /// <summary>
    /// Runs the app in the phone host, as a user does: one process a launch, the touches typed in,
    /// its output read back.
    /// </summary>
    internal static class PhoneRun
    {
        private static readonly string Host = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/PhoneHost/bin/Debug/PhoneHost.exe"));

        /// <summary>
        /// Forgets everything the app saved, as a new install.
        /// </summary>
        public static void Install()
        {
            var store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".isolated-storage");
            if (Directory.Exists(store))
            {
                Directory.Delete(store, true);
            }
        }

        public static string Launch(params string[] touches)
        {
            return LaunchWith(null, touches);
        }

        /// <summary>
        /// A launch whose requests go to proxy instead of the web-services stand-in.
        /// </summary>
        public static string LaunchWith(string proxy, params string[] touches)
        {
            var start = new ProcessStartInfo("mono", "\"" + Host + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(Host)
            };
            if (proxy != null)
            {
                start.EnvironmentVariables["http_proxy"] = proxy;
            }
            using (var process = Process.Start(start))
            {
                process.StandardInput.Write(string.Join("\n", touches) + "\n");
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                    Assert.True(false, "the app did not close");
                }
                return output.Result;
            }
        }

        /// <summary>
        /// What the app printed after each touch, the start first.
        /// </summary>
        public static string[] Pages(string output)
        {
            return output.Split(new[] { "\n> " }, StringSplitOptions.None);
        }

        /// <summary>
        /// The last page printed.
        /// </summary>
        public static string LastPage(string output)
        {
            return output.Substring(output.LastIndexOf("--- ", StringComparison.Ordinal));
        }
    }
}
