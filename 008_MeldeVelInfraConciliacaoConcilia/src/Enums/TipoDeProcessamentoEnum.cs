namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// How a statement was processed by the acquirer or by the reader.
    /// </summary>
    public enum TipoDeProcessamentoEnum
    {
        Nenhum = 0,
        Api = 1,
        Arquivo = 2,
        Automatico = 3,
        BatchNecessarioAtualizarPedido = 4,
        BoletoPix = 5,
        CONSUMIDO_VIA_URA = 6,
        Manual = 7,
        NORMAL = 8,
        Normal = 9,
        OnLine = 10,
        Online = 11,
        OnlineConciliacaoBackOffice = 12,
        ORIGINAL = 13,
        Processado = 14,
        ProcessamentoIndividual = 15,
        Producao = 16,
        REPROCESSAMENTO = 17,
        Reprocessamento = 18,
        Situacao = 19,
        Sucesso = 20,
        Vencimento = 21,
        Vendas = 22,
        WebServices = 23
    }
}
