/*
 * Keeps one shared Perforce connection, with the working folder set by init, and uses it to list
 * depot files by extension or to sync files. init must run before getDepotFiles or syncFiles,
 * since both use the static p4.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RSG.SourceControl.Perforce;
using P4API;

namespace AutomationRenderConsole
{    
    class p4Utils
    {
        public static P4 p4;

        public static void init( string _cwd = "x:/" )
        {
            p4 = new RSG.SourceControl.Perforce.P4();
            p4.CWD = _cwd;
        }

        public static List<p4file> getDepotFiles(string nPath, string ext="fbx")
        {

            List<p4file> fileData = new List<p4file>();

            p4.Connect();

            String[] files = new String[2];
		    files[0] = "-e";
		    // For a folder //art/x and the extension fbx, this gives //art/x/...fbx, matching
		    // every file ending in fbx below that folder; -e leaves out files whose head revision
		    // is deleted.
		    files[1] = string.Format( "{0}/...{1}", nPath, ext );

		    P4Record[] recordSet = p4.Run("files", files).Records;

		    for (int i = 0; i < recordSet.Length; ++i) 
            {
			    P4Record record = recordSet[i];

			    string depotFile = record["depotFile"];

			    // Any depot path containing face, in any letter case, is skipped.
			    if (!depotFile.ToLower().Contains("face"))
			    {
                    p4file file = new p4file( record );
				    fileData.Add(file);
			    }
		    }
            return fileData;
        }

        public static void syncFiles( List<String> fileList )
        {
            p4.Run("sync", fileList.ToArray());
        }
    }
}
