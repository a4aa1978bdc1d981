/*
 * Plain data classes shaped for XmlSerializer: RemoteTickets wraps an array of RemoteTicket, and
 * RemoteResult carries a number, a key and an error text.
 */
using System;
using System.Xml.Serialization;

namespace VelriTor
{
    [Serializable]
    public class RemoteTickets
    {
        /// <summary>
        /// XmlSerializer writes this public field as an element named items, with one child element
        /// per entry.
        /// </summary>
        public RemoteTicket[] items;
    }

    [Serializable]
    public class RemoteResult
    {
        private int value;
        private string resultKey;
        private string error;


        /// <summary>
        /// XmlAttribute makes each of these three properties an attribute of the RemoteResult
        /// element rather than a child element.
        /// </summary>
        [XmlAttribute]
        public int Value
        {
            get { return value; }
            set { this.value = value; }
        }

        [XmlAttribute]
        public string ResultKey
        {
            get { return resultKey; }
            set { resultKey = value; }
        }

        [XmlAttribute]
        public string Error
        {
            get { return error; }
            set { error = value; }
        }
    }
}
