using System.Net;
using CookComputing.XmlRpc;

namespace TracIntegration.Core
{
    internal static class TracService
    {
        /// <summary>
        /// The XML-RPC proxy for the user's endpoint, sending the user's name and password.
        /// </summary>
        public static ITracXmlRpc CreateTracService(TracUser user)
        {
            ITracXmlRpc proxy = XmlRpcProxyGen.Create<ITracXmlRpc>();
            proxy.Url = user.EndPoint;
            proxy.Credentials = new NetworkCredential(user.Name, user.Password);
            return proxy;
        }
    }
}
