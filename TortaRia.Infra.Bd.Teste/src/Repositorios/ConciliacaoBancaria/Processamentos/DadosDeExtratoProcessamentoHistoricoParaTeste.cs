/*
 * Supplies fixed processing-history records for bank statement reconciliation tests in two
 * parallel shapes: ExtratoProcessamentoHistorico entities and column-keyed dictionaries. Both
 * shapes are built from one set of constants and yield the same three records: a first run and a
 * later reprocessing for statement 423, and a single run for statement 424. Each shorthand method
 * overrides only the parameters that differ from the first run's defaults.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Processamentos;

public static class DadosDeExtratoProcessamentoHistoricoParaTeste
{
    public const int IdDoExtratoDoBeldeLor = 423;
    public const int IdDoExtratoDoItau = 424;
    /// <summary>
    /// None of the records built below carries this id, so a lookup by it has nothing to find.
    /// </summary>
    public const int IdDeExtratoSemProcessamento = 999;
    public const string UsuarioDoPrimeiroProcessamento = "manager";
    public const string UsuarioDoReprocessamento = "usuario.conciliacao";
    public const string UsuarioDoProcessamentoDoItau = "usuario.tesouraria";

    public const string RetornoDoPrimeiroProcessamento =
        "{\"saldoAnterior\":15230.75,\"lancamentos\":[{\"valor\":1200.50,\"tipo\":\"C\"}]}";

    /// <summary>
    /// Same opening balance as the first run, 15230.75, with the same 1200.50 credit plus a 350.00
    /// debit, so the two runs for statement 423 differ only in their lancamentos list.
    /// </summary>
    public const string RetornoDoReprocessamento =
        "{\"saldoAnterior\":15230.75,\"lancamentos\":[{\"valor\":1200.50,\"tipo\":\"C\"},{\"valor\":350.00,\"tipo\":\"D\"}]}";

    public const string RetornoDoProcessamentoDoItau =
        "{\"saldoAnterior\":8900.40,\"lancamentos\":[]}";

    public static readonly DateTime DataHoraDoPrimeiroProcessamento = new(2026, 9, 16, 10, 30, 0);
    /// <summary>
    /// Same day as the first run and 4h15m later, so ordering by DataHora puts the reprocessing
    /// after the first run.
    /// </summary>
    public static readonly DateTime DataHoraDoReprocessamento = new(2026, 9, 16, 14, 45, 0);
    public static readonly DateTime DataHoraDoProcessamentoDoItau = new(2026, 9, 17, 9, 15, 0);

    /// <summary>
    /// dataHora is nullable with a null default because a DateTime cannot be a compile-time
    /// constant default value; null falls back to DataHoraDoPrimeiroProcessamento.
    /// </summary>
    public static ExtratoProcessamentoHistorico ObterExtratoProcessamentoHistorico(
        int extratoId = IdDoExtratoDoBeldeLor,
        string jsonRetorno = RetornoDoPrimeiroProcessamento,
        string usuarioProcesso = UsuarioDoPrimeiroProcessamento,
        DateTime? dataHora = null)
    {
        return new ExtratoProcessamentoHistorico
        {
            ExtratoId = extratoId,
            JsonRetorno = jsonRetorno,
            UsuarioProcesso = usuarioProcesso,
            DataHora = dataHora ?? DataHoraDoPrimeiroProcessamento
        };
    }

    public static ExtratoProcessamentoHistorico ObterPrimeiroProcessamentoDoBeldeLor() => ObterExtratoProcessamentoHistorico();

    public static ExtratoProcessamentoHistorico ObterReprocessamentoDoBeldeLor() =>
        ObterExtratoProcessamentoHistorico(
            jsonRetorno: RetornoDoReprocessamento,
            usuarioProcesso: UsuarioDoReprocessamento,
            dataHora: DataHoraDoReprocessamento
        );

    public static ExtratoProcessamentoHistorico ObterProcessamentoDoItau() =>
        ObterExtratoProcessamentoHistorico(
            extratoId: IdDoExtratoDoItau,
            jsonRetorno: RetornoDoProcessamentoDoItau,
            usuarioProcesso: UsuarioDoProcessamentoDoItau,
            dataHora: DataHoraDoProcessamentoDoItau
        );

    /// <summary>
    /// Dictionary twin of ObterExtratoProcessamentoHistorico with the same defaults and fallback.
    /// Keys repeat the entity's property names, and values are boxed, so readers must unbox to
    /// exactly int, string and DateTime.
    /// </summary>
    public static Dictionary<string, object> ObterExtratoProcessamentoHistoricoParaTeste(
        int extratoId = IdDoExtratoDoBeldeLor,
        string jsonRetorno = RetornoDoPrimeiroProcessamento,
        string usuarioProcesso = UsuarioDoPrimeiroProcessamento,
        DateTime? dataHora = null
    )
    {
        return new Dictionary<string, object>
        {
            ["ExtratoId"] = extratoId,
            ["JsonRetorno"] = jsonRetorno,
            ["UsuarioProcesso"] = usuarioProcesso,
            ["DataHora"] = dataHora ?? DataHoraDoPrimeiroProcessamento
        };
    }

    /// <summary>
    /// Holds the same three records as the three entity shorthands, in the same order: two for
    /// extrato 423, then one for 424.
    /// </summary>
    public static List<Dictionary<string, object>> ObterHistoricosDosExtratosParaTeste()
    {
        return new List<Dictionary<string, object>>
        {
            ObterExtratoProcessamentoHistoricoParaTeste(),
            ObterExtratoProcessamentoHistoricoParaTeste(
                jsonRetorno: RetornoDoReprocessamento,
                usuarioProcesso: UsuarioDoReprocessamento,
                dataHora: DataHoraDoReprocessamento
            ),
            ObterExtratoProcessamentoHistoricoParaTeste(
                extratoId: IdDoExtratoDoItau,
                jsonRetorno: RetornoDoProcessamentoDoItau,
                usuarioProcesso: UsuarioDoProcessamentoDoItau,
                dataHora: DataHoraDoProcessamentoDoItau
            )
        };
    }
}
