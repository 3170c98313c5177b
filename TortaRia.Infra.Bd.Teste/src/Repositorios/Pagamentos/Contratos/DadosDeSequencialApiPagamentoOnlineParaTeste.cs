/*
 * Gives an online payment API sequence two ways, as the domain object and as a name-to-value
 * dictionary. Both default to key "CHAVE-001", bank "001" and sequence 1, so equal arguments
 * describe the same record.
 */
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos;

public static class DadosDeSequencialApiPagamentoOnlineParaTeste
{
    public static SequencialApiPagamentoOnline ObterSequencialApiPagamentoOnline(
        string chaveApi = "CHAVE-001",
        string banco = "001",
        int sequencial = 1)
    {
        return new SequencialApiPagamentoOnline
        {
            ChaveApi = chaveApi,
            Banco = banco,
            Sequencial = sequencial
        };
    }
    
    public static Dictionary<string, object?> ObterSequencialApiPagamentoOnlineParaTeste(
        string chaveApi = "CHAVE-001",
        string banco = "001",
        int sequencial = 1)
    {
        // Keys repeat the object's property names. Keep the two in step when either changes, or
        // tests comparing them diverge.
        return new()
        {
            ["ChaveApi"] = chaveApi,
            ["Banco"] = banco,
            ["Sequencial"] = sequencial
        };
    }
}
