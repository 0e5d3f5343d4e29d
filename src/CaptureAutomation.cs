/*
 * Writes one capture command per FBX file into a script in the temp folder, ends the script with
 * an exit line, then starts the automation console on that script. The script is written and
 * closed in send before runProcess starts the console, which reads the same path.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;
using System.IO;

namespace AutomationRenderConsole
{
    class CaptureAutomation
    {
        static string EXE = "RSG.Pipeline.Automation.Console.exe";
        static string ARG = "--host capture-render.example --nopopups --script";
        static string DEFAULT_TEMP_FILE = String.Format("{0}captureTemp.txt", Path.GetTempPath() );
        static string DEFAULT_RESOLUTION = "#RESOLUTION=1024x576";

        public static void send( List<p4file> fbxFiles )
        {            
            // The false argument overwrites any script left by an earlier run instead of appending
            // to it.
            streamFile = new StreamWriter( DEFAULT_TEMP_FILE, false);                
            foreach( p4file fbx in fbxFiles )
            {
                // Combined with toLocalPath, the depot path //depot/a.fbx becomes x:\depot\a.fbx
                // in this line.
                streamFile.WriteLine( String.Format("frame_capture x:{0} {1}", FileUtils.toLocalPath( fbx.m_Fullpath ), DEFAULT_RESOLUTION ) );
            }
            streamFile.WriteLine("exit");
            streamFile.Close();
            runProcess();
        }

        private static void runProcess()
        {
            // Starting Capture Automation Process
            Process p = new Process();
            string toolPath = String.Format("{0}\\ironlib\\lib\\{1}", Config.mConfig.ToolsRoot, EXE);
            p.StartInfo.FileName = toolPath;
            p.StartInfo.Arguments = String.Format("{0} {1}", ARG, DEFAULT_TEMP_FILE );
            p.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
            p.StartInfo.UseShellExecute = false;
            p.Start();
            // Waits at most ten seconds, then returns whether or not the process has exited.
            p.WaitForExit(10000);
        }

        public static StreamWriter streamFile;
    }
}
