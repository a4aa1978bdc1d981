/*
 * Declares the Trac XML-RPC calls as interface methods. Each attribute gives the remote method
 * name sent for the call, and IXmlRpcProxy adds the Url and Credentials a proxy needs before
 * calling.
 */
using CookComputing.XmlRpc;

namespace TracIntegration.Core
{
    /// <summary>
    /// The calls of Trac's XML-RPC interface that the program makes.
    /// </summary>
    public interface ITracXmlRpc : IXmlRpcProxy
    {
        [XmlRpcMethod("ticket.version.getAll")]
        string[] GetVersions();

        [XmlRpcMethod("ticket.create")]
        int TicketCreate(string summary, string description, TicketAttributes attributes);

        [XmlRpcMethod("ticket.putAttachment")]
        string PutAttachment(int ticket, string filename, string description, byte[] data, bool replace);

        [XmlRpcMethod("ticket.query")]
        int[] TicketQuery(string qstr);

        [XmlRpcMethod("system.multicall")]
        object[] SystemMultiCall(Signature[] signatures);
    }
}
