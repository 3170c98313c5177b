namespace MeldeVel.Infra.Arquivos.WebHook
{
    /// <summary>
    /// Error answer of a webhook API; the readers write the HTTP status into it.
    /// </summary>
    public class RetornoErroWebHook
    {
        public string status { get; set; }
    }
}
