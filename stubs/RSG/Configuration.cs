// Stand-in for the maker's configuration library: reads the XML settings file named by RSG_CONFIG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace RSG.Base.Configuration
{
    public interface IConfig
    {
        string ToolsRoot { get; }
        Project Project { get; }
        IDictionary<string, Project> DLCProjects { get; }
    }

    public class Branch
    {
        public string Art { get; set; }
    }

    public class Project
    {
        public string Name { get; set; }
        public string Root { get; set; }
        public Branch DefaultBranch { get; set; }
    }

    public static class ConfigFactory
    {
        class XmlConfig : IConfig
        {
            public string ToolsRoot { get; set; }
            public Project Project { get; set; }
            public IDictionary<string, Project> DLCProjects { get; set; }
        }

        /// <summary>
        /// A relative toolsRoot is taken against the settings file's folder.
        /// </summary>
        public static IConfig CreateConfig()
        {
            string path = Path.GetFullPath(Environment.GetEnvironmentVariable("RSG_CONFIG"));
            XElement config = XDocument.Load(path).Root;
            return new XmlConfig
            {
                ToolsRoot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), (string)config.Attribute("toolsRoot"))),
                Project = ReadProject(config.Element("project")),
                DLCProjects = config.Elements("dlc").Select(ReadProject).ToDictionary(p => p.Name)
            };
        }

        static Project ReadProject(XElement e)
        {
            return new Project
            {
                Name = (string)e.Attribute("name"),
                Root = (string)e.Attribute("root"),
                DefaultBranch = new Branch { Art = (string)e.Attribute("art") }
            };
        }
    }
}
