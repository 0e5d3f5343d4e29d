/*
 * Wraps one record from a Perforce files query, keeping the depot path, the file name taken from
 * it, the revision and the change time.
 */
using System;

using P4API;
using System.IO;

namespace AutomationRenderConsole
{
    public class p4file
    {
        private string _file;
        private string _fullpath;
        private string _revision;
        private DateTime _time;

        public string m_File { get { return _file; } set { _file = value; } }
        public string m_Fullpath { get { return _fullpath; } set { _fullpath = value; } }
        public string m_Revision { get { return _revision; } set { _revision = value; } }
        public DateTime m_Time { get { return _time; } set { _time = value; } }

        public p4file( P4Record record )
	        {
		        m_Fullpath = record["depotFile"];
		        m_File = Path.GetFileName(m_Fullpath);
		        m_Revision = record["rev"];

		        // The time field counts seconds from the Unix epoch, so a value of 60 gives one
		        // minute past it; UInt32.Parse throws if the field is not a number.
		        m_Time = new DateTime(1970,1,1).AddSeconds(UInt32.Parse(record["time"]));
	        }
    }
}
