/*
 * Holds a name and key pair that XmlSerializer writes as XML attributes rather than child
 * elements.
 */
using System;
using System.Xml.Serialization;

namespace VelriTor
{
    [Serializable]
    public class RemoteProject
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Key { get; set; }
    }
}
