namespace TracIntegration.Core
{
    /// <summary>
    /// One call inside system.multicall, sent as the struct {methodName, params}.
    /// </summary>
    public class Signature
    {
        public string methodName;
        public object[] @params;

        public Signature(string methodName, params object[] parameters)
        {
            this.methodName = methodName;
            this.@params = parameters;
        }
    }
}
