// Stand-in for the XML-RPC.NET client library (namespace CookComputing.XmlRpc), whose package is not
// served here. Only what TracIntegration calls: a proxy made for an interface whose methods carry
// XmlRpcMethodAttribute, encoding each call as XML-RPC over HTTP with Basic authentication.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
    /// <summary>An XML-RPC struct: member names to values.</summary>
    public class XmlRpcStruct : Hashtable
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute(string method)
        {
            Method = method;
        }

        public string Method { get; private set; }
    }

    /// <summary>A fault answered by the server; Message is its fault string.</summary>
    [Serializable]
    public class XmlRpcFaultException : Exception
    {
        /// <summary>
        /// Only the fault string is kept here, whereas XML-RPC.NET's XmlRpcFaultException also
        /// carries the fault code; this stub never reads the code from the reply.
        /// </summary>
        public XmlRpcFaultException(string faultString) : base(faultString)
        {
        }
    }

    public interface IXmlRpcProxy
    {
        string Url { get; set; }
        ICredentials Credentials { get; set; }
    }

    public static class XmlRpcProxyGen
    {
        public static T Create<T>()
        {
            // Built here on a remoting RealProxy, while XML-RPC.NET emits a class deriving from
            // XmlRpcClientProtocol. So this proxy answers only Url and Credentials, not that
            // class's other settings such as Timeout.
            return (T)new XmlRpcRealProxy(typeof(T)).GetTransparentProxy();
        }
    }

    internal class XmlRpcRealProxy : RealProxy
    {
        private string _url;
        private ICredentials _credentials;

        public XmlRpcRealProxy(Type type) : base(type)
        {
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            try
            {
                return new ReturnMessage(Dispatch((MethodInfo)call.MethodBase, call.Args), null, 0, call.LogicalCallContext, call);
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, call);
            }
        }

        private object Dispatch(MethodInfo method, object[] args)
        {
            switch (method.Name)
            {
                case "get_Url": return _url;
                case "set_Url": _url = (string)args[0]; return null;
                case "get_Credentials": return _credentials;
                case "set_Credentials": _credentials = (ICredentials)args[0]; return null;
            }
            XmlRpcMethodAttribute attribute = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute));
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\"?><methodCall><methodName>");
            sb.Append(Escape(attribute != null ? attribute.Method : method.Name)).Append("</methodName><params>");
            foreach (object arg in args)
            {
                sb.Append("<param>");
                WriteValue(sb, arg);
                sb.Append("</param>");
            }
            sb.Append("</params></methodCall>");

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_url);
            request.Method = "POST";
            request.ContentType = "text/xml";
            NetworkCredential credential = _credentials == null ? null : _credentials.GetCredential(request.RequestUri, "Basic");
            if (credential != null)
                request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credential.UserName + ":" + credential.Password));
            byte[] body = Encoding.UTF8.GetBytes(sb.ToString());
            using (Stream stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);

            XmlDocument reply = new XmlDocument();
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
                reply.Load(stream);

            XmlElement fault = (XmlElement)reply.SelectSingleNode("/methodResponse/fault/value");
            if (fault != null)
            {
                throw new XmlRpcFaultException(Convert.ToString(((XmlRpcStruct)ReadValue(fault))["faultString"]));
            }
            XmlElement value = (XmlElement)reply.SelectSingleNode("/methodResponse/params/param/value");
            if (value == null)
                throw new XmlRpcFaultException("The response holds no value");
            return ToType(ReadValue(value), method.ReturnType);
        }

        private static string Escape(string text)
        {
            return System.Security.SecurityElement.Escape(text);
        }

        private static void WriteValue(StringBuilder sb, object value)
        {
            sb.Append("<value>");
            if (value == null || value is string)
                sb.Append("<string>").Append(Escape((string)value ?? "")).Append("</string>");
            else if (value is int)
                sb.Append("<i4>").Append((int)value).Append("</i4>");
            else if (value is bool)
                sb.Append("<boolean>").Append((bool)value ? "1" : "0").Append("</boolean>");
            else if (value is byte[])
                sb.Append("<base64>").Append(Convert.ToBase64String((byte[])value)).Append("</base64>");
            else if (value is IDictionary)
            {
                sb.Append("<struct>");
                foreach (DictionaryEntry entry in (IDictionary)value)
                    WriteMember(sb, Convert.ToString(entry.Key), entry.Value);
                sb.Append("</struct>");
            }
            else if (value is IEnumerable)
            {
                sb.Append("<array><data>");
                foreach (object item in (IEnumerable)value)
                    WriteValue(sb, item);
                sb.Append("</data></array>");
            }
            else
            {
                // Any other object is a struct of its public fields.
                sb.Append("<struct>");
                foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    WriteMember(sb, field.Name, field.GetValue(value));
                sb.Append("</struct>");
            }
            sb.Append("</value>");
        }

        private static void WriteMember(StringBuilder sb, string name, object value)
        {
            sb.Append("<member><name>").Append(Escape(name)).Append("</name>");
            WriteValue(sb, value);
            sb.Append("</member>");
        }

        private static object ReadValue(XmlElement value)
        {
            XmlElement typed = value.SelectSingleNode("*") as XmlElement;
            if (typed == null)
                return value.InnerText;
            string text = typed.InnerText;
            switch (typed.Name)
            {
                case "i4":
                case "int":
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case "boolean":
                    return text.Trim() == "1";
                case "dateTime.iso8601":
                    return DateTime.ParseExact(text.Trim(), "yyyyMMdd'T'HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None);
                case "base64":
                    return Convert.FromBase64String(text);
                case "array":
                    XmlNodeList items = typed.SelectNodes("data/value");
                    object[] array = new object[items.Count];
                    for (int i = 0; i < array.Length; i++)
                        array[i] = ReadValue((XmlElement)items[i]);
                    return array;
                case "struct":
                    XmlRpcStruct result = new XmlRpcStruct();
                    foreach (XmlElement member in typed.SelectNodes("member"))
                        result[member.SelectSingleNode("name").InnerText] = ReadValue((XmlElement)member.SelectSingleNode("value"));
                    return result;
                default:
                    // Any other type, such as double, comes back here as its text, whereas
                    // XML-RPC.NET parses a double into a number.
                    return text;
            }
        }

        /// <summary>
        /// An array answer becomes the declared array type (int[], string[]); other values are
        /// converted to the declared type where they are not of it already.
        /// </summary>
        private static object ToType(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (type.IsArray && value is object[])
            {
                object[] items = (object[])value;
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(ToType(items[i], type.GetElementType()), i);
                return array;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
