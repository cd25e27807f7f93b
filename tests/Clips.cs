using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalnoNor.N3DSCameraToolbox.Tests
{
    /// <summary>
    /// Makes test clips with ffmpeg and points the program at the ffmpeg link that the build
    /// put beside it.
    /// </summary>
    static class Clips
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "ToN3DS.Tests." + Process.GetCurrentProcess().Id);

        static Clips()
        {
            Directory.CreateDirectory(Folder);
            FFMpeg.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FFMpeg.Executable);
            // The display is opened here, as the program opens it at its start: opened first by a
            // conversion thread's message box that Stop aborts, it would stay unusable.
            new System.Windows.Forms.Control().Dispose();
        }

        /// <summary>A testsrc clip with a sine tone, made once per name.</summary>
        public static string Make(string name, int width, int height, int seconds, int rate = 10)
        {
            string filename = Path.Combine(Folder, name);
            if (!File.Exists(filename))
                Run("ffmpeg", string.Format("-v error -f lavfi -i testsrc=size={0}x{1}:rate={2}:duration={3} -f lavfi -i sine=duration={3} -c:v mpeg4 -c:a mp2 -shortest \"{4}\"", width, height, rate, seconds, filename));
            return filename;
        }

        public static string Run(string program, string arguments)
        {
            var info = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }
    }
}
