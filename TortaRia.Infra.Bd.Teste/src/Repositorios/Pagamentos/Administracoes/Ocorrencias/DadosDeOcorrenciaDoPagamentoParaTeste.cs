/*
 * Builds one sample payment-occurrence record in two shapes: an OcorrenciasDoPagamento object for
 * repository calls such as Incluir, and a column-name-to-value dictionary for direct table
 * inserts. Both set the same fixed values, so a row seeded from either shape compares equal field
 * by field, apart from the keys the caller passes in.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.Ocorrencias;

public static class DadosDeOcorrenciaDoPagamentoParaTeste
{
    public const string OrigemComboGeracaoPagamento = "Geração de Pagamento";

    /// <summary>
    /// Each key defaults to 0, so a test sets only the key it will query by, for example
    /// chaveBoleto: 1 leaves both transfer keys at 0.
    /// </summary>
    public static OcorrenciasDoPagamento ObterOcorrenciaDoPagamento(
        int chaveBoleto = 0,
        int chaveTransferencia = 0,
        int chaveTransferenciaCliente = 0,
        string origemCombo = OrigemComboGeracaoPagamento)
    {
        return new OcorrenciasDoPagamento()
        {
            ChaveBoleto = chaveBoleto,
            ChaveTransferencia = chaveTransferencia,
            ChaveTransferenciaCliente = chaveTransferenciaCliente,
            Origem = 1,
            OrigemCombo = origemCombo,
            Ocorrencia = "Pagamento gerado com sucesso",
            UsuarioProcesso = "usuario.teste",
            DataProcesso = DateTime.Today,
            JsonEnviadoNaApi = "",
            JsonRetornoApi = ""
        };
    }

    /// <summary>
    /// The keys are the column names handed to the test database's Inserir. There is no OrigemCombo
    /// entry, so a row seeded this way gets no value for it from here.
    /// </summary>
    public static Dictionary<string, object> ObterOcorrenciaDoPagamentoParaTeste(
        int chaveBoleto = 0,
        int chaveTransferencia = 0,
        int chaveTransferenciaCliente = 0)
    {
        return new Dictionary<string, object>
        {
            { "ChaveBoleto", chaveBoleto },
            { "ChaveTransferencia", chaveTransferencia },
            { "ChaveTransferenciaCliente", chaveTransferenciaCliente },
            { "Origem", 1 },
            { "Ocorrencia", "Pagamento gerado com sucesso" },
            { "UsuarioProcesso", "usuario.teste" },
            { "DataProcesso", DateTime.Today },
            { "JsonEnviadoNaApi", "" },
            { "JsonRetornoApi", "" }
        };
    }
}
