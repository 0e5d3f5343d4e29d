/*
 * Records a capture request in the database for each FBX file by calling a stored procedure with
 * the file's name, depot path, revision and the current time.
 */
using System;
using System.Collections.Generic;

using System.Data.SqlClient;
using System.Data;

using System.IO;

namespace AutomationRenderConsole
{
    class DBConnection
    {
        /// <summary>
        /// When the environment variable is set, it takes the place of the built-in connection
        /// string.
        /// </summary>
        static string connectionString = Environment.GetEnvironmentVariable("CAPTURE_RENDERS_DB") ?? "Data Source=sql-server.example;Initial Catalog=CaptureRenders;Integrated Security=True";
        static string procedureName = "SetCaptureRequest";

        public static void UpdateCutscene(List<p4file> fbxFiles)
        {
            using (SqlConnection connect = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = procedureName;
                command.Connection = connect;

                foreach (p4file fbx in fbxFiles)
                {
                    // The connection is opened and closed around each call, so one command object
                    // serves the whole list.
                    command.Connection.Open();

                    // The request name is the file name without its extension, so a path ending in
                    // AGT_CIA1.fbx gives AGT_CIA1.
                    string name = Path.GetFileNameWithoutExtension(fbx.m_Fullpath);

                    // Parameters from the previous file are cleared so each call carries only the
                    // current file's values.
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@ProjectID", "1");
                    command.Parameters.AddWithValue("@Name", name);
                    command.Parameters.AddWithValue("@CaptureRequested", DateTime.Now);
                    command.Parameters.AddWithValue("@FBXFile", fbx.m_Fullpath);
                    command.Parameters.AddWithValue("@FBXRev", fbx.m_Revision);                    
                    
                    command.ExecuteReader();
                    command.Connection.Close();
                }
            }
        }

        public static void ValidateCutscene(List<p4file> fbxFiles)
        {
                
        }
    }
}
