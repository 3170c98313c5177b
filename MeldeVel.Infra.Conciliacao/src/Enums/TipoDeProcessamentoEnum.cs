/*
 * Lists the processing kinds as explicit numbers from 0 to 26, with Nenhum = 0 as the default
 * value. Members that differ only in case, such as NORMAL and Normal (10 and 11), are separate
 * values, so only an exact-case name match picks the intended one.
 */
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
        Diario = 7,
        Financeira = 8,
        Manual = 9,
        NORMAL = 10,
        Normal = 11,
        OnLine = 12,
        Online = 13,
        OnlineConciliacaoBackOffice = 14,
        ORIGINAL = 15,
        Processado = 16,
        ProcessamentoIndividual = 17,
        Producao = 18,
        REPROCESSAMENTO = 19,
        Reprocessamento = 20,
        Retorno = 21,
        Situacao = 22,
        Sucesso = 23,
        Vencimento = 24,
        Vendas = 25,
        WebServices = 26
    }
}
