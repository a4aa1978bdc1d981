using System;

namespace TracIntegration.Core
{
    /// <summary>
    /// The settings kept in tracconfig.xml. Project is the component of new tickets; Version,
    /// Milestone, Type, Priority and Severity are their other defaults.
    /// </summary>
    [Serializable]
    public class TracUser
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public string EndPoint { get; set; }
        public string Project { get; set; }
        public string Version { get; set; }
        public string Milestone { get; set; }
        public string Type { get; set; }
        public string Priority { get; set; }
        public string Severity { get; set; }
    }
}
