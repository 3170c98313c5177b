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
        ArquivoJson = 3,
        Arquivo = 4,
        arquivo = 5,
        ArquivoCSVViewController = 6,
        ArquivoLeituraEnvio = 7,
        ArquivoParaConsultar = 8,
        LeituraEGravacao = 9,
        Manual = 10,
        SITE = 11,
        SOAP = 12,
        ViaWebServicePorHttp = 13,
        WebService = 14
    }
}
