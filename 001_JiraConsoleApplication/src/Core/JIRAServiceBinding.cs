#region Namespace.

using System.ServiceModel;
using JiraConsoleApplication.JIRAServiceReference;

#endregion

namespace JiraConsoleApplication.Core
  {
  internal static class JIRAServiceBinding
    {
    /// <summary>
    /// A plain SOAP 1.1 client for the user's endpoint. The receive limits are raised so that a
    /// search answer of 100 issues fits.
    /// </summary>
    public static JiraSoapServiceClient CreateClient( JiraUser ju )
      {
      BasicHttpBinding binding = new BasicHttpBinding();
      binding.MaxReceivedMessageSize = int.MaxValue;
      binding.MaxBufferSize = int.MaxValue;
      binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
      binding.ReaderQuotas.MaxArrayLength = int.MaxValue;

      return new JiraSoapServiceClient( binding, new EndpointAddress( ju.EndPoint ) );
      }
    } // CLASS
  } // NS
