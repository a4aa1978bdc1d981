/*
 * Turns an object into an XML string with an XmlSerializer built for the type argument T. Any
 * exception yields an empty string.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace VelriTor
{
    public static class XmlSerilizer
    {
        public static string GetXML<T>(T obj)
        {
            try
            {
                XmlSerializer x = new XmlSerializer(typeof (T));
                TextWriter stringWriter = new StringWriter();
                x.Serialize(stringWriter, obj);
                stringWriter.Close();
                // Reading the text after Close still works, because StringWriter keeps its
                // buffered text once closed.
                return stringWriter.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }

        }
    }
}
