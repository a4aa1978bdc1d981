/*
 * Loads and saves the user configuration as XML, resolving each file name against the directory
 * held in Program._strConfigPath, so that field must be set before either method is called. Both
 * methods share one serializer built for JiraUser.
 */
#region Namespace.

using System;
using System.IO;
using System.Xml.Serialization;

#endregion

namespace JiraConsoleApplication.Core
  {
  internal static class ConfigService
    {
    
    #region static part.
    private static XmlSerializer xmlser = new XmlSerializer( typeof( JiraUser ) );
    #endregion

    #region Public

    /// <summary>
    /// A missing file yields a new default JiraUser, while any read or parse failure yields null,
    /// which Main reports as a configuration that wasn't loaded.
    /// </summary>
    public static JiraUser Load( string strPath )
      {
      try
        {
        if( File.Exists( MakeAbsolutePath( Program._strConfigPath, strPath ) ) )
          {
          using( StreamReader sr = new StreamReader( MakeAbsolutePath( Program._strConfigPath, strPath ) ) )
            {
            JiraUser cfg = (JiraUser)xmlser.Deserialize( sr );
            sr.Close();

            return cfg;
            }
          }
        else
          return new JiraUser(); 
        }
      catch
        {
        return null;
        }
      }

    /// <summary>
    /// Returns false instead of throwing when the file cannot be written; the serializer writes the
    /// whole JiraUser, replacing any earlier file content.
    /// </summary>
    public static bool Save( string strPath, JiraUser ju )
      {
      try
        {
        using( StreamWriter sw = new StreamWriter( MakeAbsolutePath( Program._strConfigPath, strPath ) ) )
          {
          xmlser.Serialize( sw, ju );
          sw.Close();
          }

        return true;
        }
      catch( Exception )
        {
        return false;
        }
      }


    #endregion

    #region private.
    private static string MakeAbsolutePath( string directory, string path )
      {
      return Path.Combine( directory, path );
      }

    #endregion // private.
    } // CLASS
  } // NS
