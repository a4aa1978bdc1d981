/*
 * Carries a name and key, both serialized as XML attributes, mirroring RemoteProject's shape.
 */
using System;
using System.Xml.Serialization;

namespace VelriTor
{
    [Serializable]
    public class RemoteTicket
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Key { get; set; }
    }
}
