namespace MeldeVel.Infra.Arquivos.WebHook
{
    /// <summary>
    /// One message of the webhook relay: its id ("prefix/messageId") and the bank's notice as a
    /// JSON text, which each reader parses with its own model.
    /// </summary>
    public class RetornoWebHook
    {
        public string id { get; set; }
        public string body { get; set; }
    }
}
