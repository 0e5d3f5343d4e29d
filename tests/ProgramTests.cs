using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace AutomationRenderConsole.Tests
{
    public class ProgramTests : IDisposable
    {
        readonly string scratch = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public void Dispose()
        {
            Directory.Delete(scratch, true);
        }

        /// <summary>
        /// Runs stubs/run as a user would, in a scratch folder that is also the temp folder.
        /// </summary>
        string Run(params string[] names)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "run")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            Directory.CreateDirectory(scratch);
            var info = new ProcessStartInfo("bash", String.Format("\"{0}/stubs/run\" {1}", root, String.Join(" ", names)))
            {
                WorkingDirectory = scratch,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["TMPDIR"] = scratch;
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        [Fact]
        public void NoNamesPrintsUsage()
        {
            Assert.Contains("Usage: AutomationRenderConsole.exe [CutsceneName]", Run());
        }

        [Fact]
        public void MissingFaceAndDeletedNamesAreNotSent()
        {
            string output = Run("NOPE", "AGT_CIA2_INT_P5_T04", "AGT_OLD_P1_T01");
            Assert.Contains("Scanning Depot: //dlc/heist/art\nScanning Depot: //depot/main/art\n", output);
            Assert.Contains("Error: No FBX file found in depot for NOPE AGT_CIA2_INT_P5_T04 AGT_OLD_P1_T01", output);
            Assert.DoesNotContain("Sending to Capture", output);
            Assert.False(File.Exists(Path.Combine(scratch, "captureTemp.txt")));
        }

        [Fact]
        public void NameInTwoProjectsIsSentOnce()
        {
            Assert.DoesNotContain("Scanning Depot: //depot/main/art", Run("HST_INT_P2_T01"));
            Assert.DoesNotContain("Sending to Capture: //depot/main/art", Run("HST_INT_P2_T01", "NOPE"));
        }

        [Fact]
        public void FoundNamesAreCapturedAndRequested()
        {
            string output = Run("AGT_CIA1_EXT_P1_T03", "hst_int_p2_t01.fbx");
            string main = "//depot/main/art/animation/cutscene/!!scenes/AGT/AGT_CIA1_EXT_P1_T03.fbx";
            string dlc = "//dlc/heist/art/animation/cutscene/!!scenes/HST/HST_INT_P2_T01.fbx";
            Assert.Contains("Sending to Capture: " + main, output);
            Assert.Contains("Sending to Capture: " + dlc, output);
            Assert.Equal(new[] {
                @"frame_capture x:\dlc\heist\art\animation\cutscene\!!scenes\HST\HST_INT_P2_T01.fbx #RESOLUTION=1024x576",
                @"frame_capture x:\depot\main\art\animation\cutscene\!!scenes\AGT\AGT_CIA1_EXT_P1_T03.fbx #RESOLUTION=1024x576",
                "exit" }, File.ReadAllLines(Path.Combine(scratch, "captureTemp.txt")));
            Assert.True(File.Exists(Path.Combine(scratch, "x:/depot/main/art/animation/cutscene/!!scenes/AGT/AGT_CIA1_EXT_P1_T03.fbx")));
            Assert.True(File.Exists(Path.Combine(scratch, "x:/dlc/heist/art/animation/cutscene/!!scenes/HST/HST_INT_P2_T01.fbx")));
            Assert.Contains(@"Capture: x:\depot\main\art\animation\cutscene\!!scenes\AGT\AGT_CIA1_EXT_P1_T03.fbx at 1024x576", output);
            Assert.Contains(@"Capture: x:\dlc\heist\art\animation\cutscene\!!scenes\HST\HST_INT_P2_T01.fbx at 1024x576", output);
            Assert.Matches(@"SetCaptureRequest @ProjectID=1 @Name=AGT_CIA1_EXT_P1_T03 @CaptureRequested=\S+ @FBXFile=" + main + " @FBXRev=4", output);
            Assert.Matches(@"SetCaptureRequest @ProjectID=1 @Name=HST_INT_P2_T01 @CaptureRequested=\S+ @FBXFile=" + dlc + " @FBXRev=7", output);
        }
    }
}
