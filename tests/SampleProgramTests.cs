/*
 * Runs the built sample program under mono in the test's own output directory with its input
 * closed. It expects no console output and exit code 0. It then checks that exactly one bitmap
 * exists for each of the twenty numbered samples.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace BarcodeTests
{
    public class SampleProgramTests
    {
        [Fact]
        public void WritesTwentySamplesBesideItself()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Earlier outputs are removed so that Assert.Single counts only files from this run.
            foreach (string old in Directory.GetFiles(dir, "*-sample(*"))
            {
                File.Delete(old);
            }

            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "BarcodeCSharpSample.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process sample = Process.Start(start))
            {
                // Closing input at once means any read the sample makes ends immediately instead
                // of waiting.
                sample.StandardInput.Close();
                Assert.Equal(string.Empty, sample.StandardOutput.ReadToEnd());
                sample.WaitForExit();
                Assert.Equal(0, sample.ExitCode);
            }
            for (int i = 1; i <= 20; i++)
            {
                // Numbers are zero-padded to two digits, so sample 3 matches "03-sample(*).bmp".
                Assert.Single(Directory.GetFiles(dir, i.ToString("00") + "-sample(*).bmp"));
            }
        }
    }
}
