/*
 * Runs the built executables under mono with redirected standard input and output, feeding NC file
 * paths through stdin as Main reads them. One test goes through the BRAMETIABootstrap launcher; it
 * checks that the .gcode path is echoed and that the launcher keeps running. The other runs
 * BRAMETIA.exe directly and checks the written .gcode produced with the default configuration.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace BRAMETIA.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Five levels up from the test binaries' directory is where the built executables are
        /// expected.
        /// </summary>
        static readonly string Out = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../out"));

        static Process Start(string exe)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", $"\"{exe}\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            return Process.Start(info);
        }

        static string WriteSample()
        {
            // A unique name with an uppercase .NC extension, which Main's extension lookup must
            // match ignoring case.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".NC");
            File.WriteAllText(path, NCPathImportTests.Sample);
            return path;
        }

        [Fact]
        public void Launcher_StartsBrametiaFromItsBinFolder_AndWaitsForIt()
        {
            string nc = WriteSample();
            using (Process launcher = Start(Path.Combine(Out, "BRAMETIABootstrap.exe")))
            {
                launcher.StandardInput.WriteLine(nc);
                launcher.StandardInput.Flush();
                Assert.Equal(Path.ChangeExtension(nc, ".gcode"), launcher.StandardOutput.ReadLine());
                // Still running while BRAMETIA.exe waits for the next path.
                Assert.False(launcher.HasExited);
                // Closing stdin ends the input the program reads, so the launcher can finish, and
                // WaitForExit blocks until it does.
                launcher.StandardInput.Close();
                launcher.WaitForExit();
            }
        }

        [Fact]
        public void Main_WritesGCodeBesideTheNCFile_AndRejectsAnUnknownExtension()
        {
            string nc = WriteSample();
            string output;
            using (Process process = Start(Path.Combine(Out, "bin", "BRAMETIA.exe")))
            {
                // The trailing empty line ends Main's loop, so ReadToEnd returns once both paths
                // have been handled. The unknown extension only prints a message.
                process.StandardInput.Write(nc + "\nmodel.dxf\n\n");
                output = process.StandardOutput.ReadToEnd();
            }

            string gcodePath = Path.ChangeExtension(nc, ".gcode");
            Assert.Equal(new[] { gcodePath, "File type not supported: model.dxf" }, output.Trim().Split('\n'));
            string gcode = File.ReadAllText(gcodePath).Replace("\r", "");
            // The change start block, with the temperature filled in.
            Assert.StartsWith("\nM109 S210\nG21\nG90\nM82\nM107\nG28 X0 Y0\nG28 Z0\nG92 A0\nG92 B0\nG0 F4800 Z0.4\n", gcode);
            // Layer 1 at the offset coordinates and first-layer speed, with rising A values.
            Assert.Contains("\nG1 F1800 X-100 Y-150 A0\nG1 F1800 X-90 Y-150 A0.94041\nG1 F1800 X-90 Y-140 A1.88082\n", gcode);
            // At FilamentChange1 the change retract of A, then the switch to B; back to A at FilamentChange2.
            Assert.Matches(@"\nG0 F4800 Z10\n;New Group\nG1 F3300 A[\d.]+\nG0 F4800 Z10\n;New Group\nG0 F4800 Z10\nG92 A0\nG92 B0\nG0 F4800 X0 Y0\nG1 F1200 B130\nG0 F4800 X-100 Y-150\nG0 F4800 Z10\nG1 F1200 B130.2\n", gcode);
            Assert.Contains("\nG92 B0\nG0 F4800 X0 Y0\nG1 F1200 A130\n", gcode);
            Assert.Contains("\nG0 F4800 Z28\n", gcode);
            // The default end block switches to relative positioning, lifts Z by 10 and homes X
            // and Y.
            Assert.EndsWith("\nG91\nG0 Z+10\nG28 X0 Y0\n", gcode);
        }
    }
}
