#region Namespace.

using System;

#endregion

namespace JiraConsoleApplication.Core
  {
  /// <summary>
  /// The settings kept in jiraconfig.xml. Project is the project key, ProjectName its display name.
  /// </summary>
  [Serializable]
  public class JiraUser
    {
    public string Name { get; set; }
    public string Password { get; set; }
    public string EndPoint { get; set; }
    public string Project { get; set; }
    public string ProjectName { get; set; }
    } // CLASS
  } // NS
