/*
 * Reads and writes the TracUser settings as an XML file in Program._strConfigPath, with one
 * serializer shared by Load and Save; Save reports failure through its return value rather than
 * throwing.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace TracIntegration.Core
{
    internal static class ConfigService
    {
        private static readonly XmlSerializer xmlser = new XmlSerializer(typeof(TracUser));

        /// <summary>
        /// A missing file yields a new TracUser. Any read or parse failure yields null, which Main
        /// reports as a configuration error.
        /// </summary>
        public static TracUser Load(string strPath)
        {
            try
            {
                // A relative name such as tracconfig.xml is joined to the config folder; an
                // absolute strPath replaces that folder entirely.
                string strFile = Path.Combine(Program._strConfigPath, strPath);
                if (!File.Exists(strFile)) return new TracUser();
                using (StreamReader sr = new StreamReader(strFile))
                {
                    return (TracUser)xmlser.Deserialize(sr);
                }
            }
            catch
            {
                return null;
            }
        }

        public static bool Save(string strPath, TracUser user)
        {
            try
            {
                // The file is created or overwritten; a missing folder or a serialization error
                // lands in the catch and gives false.
                using (StreamWriter sw = new StreamWriter(Path.Combine(Program._strConfigPath, strPath)))
                {
                    xmlser.Serialize(sw, user);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
