// Stand-in for Google.Apis.Gmail.v1 (the Gmail API client, not served here): the Gmail service
// on the served Google.Apis client library; its requests go to the Gmail REST API.
using System.Collections.Generic;
using Google.Apis.Services;

namespace Google.Apis.Gmail.v1
{
    public class GmailService : BaseClientService
    {
        public GmailService(Initializer initializer) : base(initializer)
        {
            Users = new UsersResource(this);
        }

        public override string Name => "gmail";

        public override string BaseUri => "https://gmail.googleapis.com/";

        public override string BasePath => "";

        public override IList<string> Features => new string[0];

        public virtual UsersResource Users { get; }

        public class Scope
        {
            public static string GmailSend = "https://www.googleapis.com/auth/gmail.send";
        }
    }
}
