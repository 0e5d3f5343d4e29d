/*
 * Looks up each cutscene name from the command line as an FBX file under the cutscene folder of
 * the main project and each DLC project. It then ensures a local file exists for every match,
 * sends the matches to capture and records the requests in the database. Config.init and
 * p4Utils.init run first, because the search needs the configured project root and the shared
 * Perforce connection. Names are compared case-insensitively without their extension, and the
 * first project that matches a name wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.IO;

namespace AutomationRenderConsole
{
    class Program
    {
        private const string CMD_HELP = "help";
        private const string CMD_FRAME_CAPTURE = "frame_capture";
        private const string P4_CUTSCENEPATH = "/animation/cutscene/!!scenes";

        static int Main(string[] args)
        {
            // Any argument starts the search, and with no arguments usage text is printed; Main
            // returns 0 in both cases.
            if (args.Length > 0)
            {
                findCutscene(args);
            }
            else
            {
                Console.WriteLine( "\n\tUsage: AutomationRenderConsole.exe [CutsceneName] [CutscneName] ... \ti.e: AutomationRenderConsole.exe AGT_CIA1_EXT_P1_T03 AGT_CIA2_INT_P5_T04.fbx");
                Console.WriteLine("\n\tPurpose: Will search for the cutscene names in the perforce project depot\n\t\t and send the corrosponding fbx file to the capture system if found");
            }
            return 0;
        }  

        static void findCutscene( string[] filenames )
        {
            Config.init();
            p4Utils.init( Config.mConfig.Project.Root );

            var projects = Config.mConfig.DLCProjects;
            // The main project is added to the DLC project collection so that one loop scans all
            // of them.
            projects.Add( Config.mConfig.Project.Name, Config.mConfig.Project);

            List<p4file> fbxFiles = new List<p4file>();
            foreach( var project in projects )
            {
               Console.WriteLine("Scanning Depot: {0}", project.Value.DefaultBranch.Art );
               foreach( string filename in filenames )
               {
                   // Stripping the extension lets both AGT_CIA1 and AGT_CIA1.fbx match the same
                   // depot file.
                   string sFilename = Path.GetFileNameWithoutExtension(filename);
                   string sBaseDir = project.Value.DefaultBranch.Art;
                   // A name already found in an earlier project is not searched again.
                   if (fbxFiles.Any(f => Path.GetFileNameWithoutExtension(f.m_File).ToLower() == sFilename.ToLower()))
                       continue;

                   p4file fbx = SearchDepot(sFilename, sBaseDir );
                   if (fbx != null)
                   {
                       fbxFiles.Add(fbx);
                       Console.WriteLine( "Sending to Capture: {0}",fbx.m_Fullpath);
                       // This break leaves the inner loop; the check below leaves the outer one,
                       // so no later project is scanned once every name is found.
                       if (fbxFiles.Count == filenames.Length)
                           break;
                   }
               }
               if (fbxFiles.Count == filenames.Length)
                   break;
            }

            if (fbxFiles.Count > 0)
            {
                foreach (p4file file in fbxFiles)
	            {
                    // //depot/a.fbx becomes x:/depot/a.fbx, and //dlc/a.fbx becomes x:/dlc/a.fbx.
                    string localPath = file.m_Fullpath.Replace("//depot", "x:/depot");
                    localPath = localPath.Replace("//", "x:/");
                    // When no file exists at the local path, an empty one is created, along with
                    // any missing folders, so every local path exists before capture is requested.
                    if( !File.Exists(localPath) )
                    {
                        DirectoryInfo di = new DirectoryInfo( Path.GetDirectoryName(localPath) );
                        if( !di.Exists )
                        {
                            di.Create();
                        }
                        File.Create(localPath).Close();
                    }
                }

                // Capture runs before the database update, so the update happens only after the
                // script finishes or the ten-second wait ends.
                CaptureAutomation.send(fbxFiles);

                // Update Database
                DBConnection.UpdateCutscene(fbxFiles);
            }
            else
            {
                Console.WriteLine("Error: No FBX file found in depot for {0}", string.Join(" ", filenames) );
            }
        }

        /// <summary>
        /// Lists every FBX file under the project's cutscene folder and returns the first whose
        /// name without extension matches case-insensitively, or null when none matches.
        /// </summary>
        static p4file SearchDepot(string filename, string baseDir)
        {
            p4file file = null;

            List<p4file> fileList = p4Utils.getDepotFiles(baseDir + P4_CUTSCENEPATH, "fbx");
            foreach (p4file fileData in fileList)
            {
                if (Path.GetFileNameWithoutExtension(fileData.m_File.ToLower()) == filename.ToLower())
                {
                    file = fileData;
                    break;
                }
            }
            return file;
        }
    }
}
