namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// How a card layout is read: a text file, a SOAP or REST web service, or a JSON file.
    /// ArquivoTexto is 0, the value the consolidator records keep for text files.
    /// </summary>
    public enum TipoDeComunicacaoGenerico
    {
        ArquivoTexto = 0,
        WebServiceSoap = 1,
        WebServiceRest = 2,
        ArquivoJson = 3
    }
}
