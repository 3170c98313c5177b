// Stand-in for Google.Apis.Gmail.v1 (the Gmail API client, not served here): the users.messages
// resource, with its send request (POST gmail/v1/users/{userId}/messages/send).
using Google.Apis.Discovery;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;

namespace Google.Apis.Gmail.v1
{
    /// <summary>
    /// Builds only the messages send request, with userId as a required path parameter. The real
    /// client also offers drafts, labels, threads and other message calls.
    /// </summary>
    public class UsersResource
    {
        public UsersResource(IClientService service)
        {
            Messages = new MessagesResource(service);
        }

        public virtual MessagesResource Messages { get; }

        public class MessagesResource
        {
            private readonly IClientService _service;

            public MessagesResource(IClientService service)
            {
                _service = service;
            }

            public virtual SendRequest Send(Message body, string userId) => new SendRequest(_service, body, userId);

            public class SendRequest : ClientServiceRequest<Message>
            {
                private readonly Message _body;

                public SendRequest(IClientService service, Message body, string userId) : base(service)
                {
                    _body = body;
                    UserId = userId;
                    InitParameters();
                }

                [RequestParameter("userId", RequestParameterType.Path)]
                public virtual string UserId { get; }

                public override string MethodName => "send";

                public override string HttpMethod => "POST";

                public override string RestPath => "gmail/v1/users/{userId}/messages/send";

                protected override object GetBody() => _body;

                protected override void InitParameters()
                {
                    base.InitParameters();
                    RequestParameters.Add("userId", new Parameter { Name = "userId", IsRequired = true, ParameterType = "path" });
                }
            }
        }
    }
}
