namespace TracIntegration.Core
{
    /// <summary>
    /// The attributes struct of ticket.create. The public fields are sent as the struct's members.
    /// </summary>
    public class TicketAttributes
    {
        public string cc;
        public string comment;
        public string keywords;
        public string component;
        public string milestone;
        public string type;
        public string severity;
        public string version;
        public string priority;
    }
}
