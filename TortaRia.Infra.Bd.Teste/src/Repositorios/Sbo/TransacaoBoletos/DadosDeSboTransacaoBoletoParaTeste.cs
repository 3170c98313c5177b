/*
 * Seeds boleto transactions and rebuilds the expected domain object from a seeded row. Two fixed
 * transactions differ in id, journal id, dates and status. A third variant leaves both dates null,
 * so tests can check how the repository reads empty dates.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TransacaoBoletos;

public static class DadosDeSboTransacaoBoletoParaTeste
{
    public const int TransacaoIdPrincipal = 10;
    public const int TransacaoIdSecundaria = 20;
    public const int TransacaoIdInexistente = 99;

    public const int TransacaoLcmIdPrincipal = 1001;
    public const int TransacaoLcmIdSecundaria = 2002;

    public const string StatusPago = "P";
    public const string StatusGerado = "G";

    public static readonly DateTime DataLancamentoPrincipal = new(2026, 9, 10);
    public static readonly DateTime DataTransacaoPrincipal = new(2026, 9, 12);

    public static readonly DateTime DataLancamentoSecundaria = new(2026, 8, 5);
    public static readonly DateTime DataTransacaoSecundaria = new(2026, 8, 7);

    /// <summary>
    /// Order matters: the principal transaction is first, and tests use First() as its expected
    /// value.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterTransacoesParaTeste()
    {
        return [
            ObterTransacao(TransacaoIdPrincipal, TransacaoLcmIdPrincipal, DataLancamentoPrincipal, DataTransacaoPrincipal, StatusPago),
            ObterTransacao(TransacaoIdSecundaria, TransacaoLcmIdSecundaria, DataLancamentoSecundaria, DataTransacaoSecundaria, StatusGerado),
        ];
    }

    /// <summary>
    /// Uses the principal id and journal id; the test that uses it clears the table and seeds this
    /// row alone.
    /// </summary>
    public static Dictionary<string, object?> ObterTransacaoSemDatas()
    {
        return ObterTransacao(
            TransacaoIdPrincipal,
            TransacaoLcmIdPrincipal,
            dataLancamento: null,
            dataTransacao: null,
            StatusPago);
    }

    public static Dictionary<string, object?> ObterTransacao(
        int transacaoId,
        int transacaoLcmId,
        DateTime? dataLancamento,
        DateTime? dataTransacao,
        string status)
    {
        // Null dates go into the dictionary as plain null, not as DBNull.Value.
        return new Dictionary<string, object?>
        {
            ["AbsEntry"] = transacaoId,
            ["TransId"] = transacaoLcmId,
            ["PostDate"] = dataLancamento,
            ["TranDate"] = dataTransacao,
            ["StatusTo"] = status,
        };
    }

    /// <summary>
    /// The dates are cast to DateTime?, so a null value gives a null property; the id and status
    /// casts throw on null.
    /// </summary>
    public static MeldeVel.Dominio.Sbo.TransacaoBoletos.SboTransacaoBoleto ObterTransacaoEsperada(
        Dictionary<string, object?> transacaoParaTeste)
    {
        return new MeldeVel.Dominio.Sbo.TransacaoBoletos.SboTransacaoBoleto
        {
            TransacaoId = (int)transacaoParaTeste["AbsEntry"]!,
            TransacaoLcmId = (int)transacaoParaTeste["TransId"]!,
            DataLancamento = (DateTime?)transacaoParaTeste["PostDate"],
            DataTransacao = (DateTime?)transacaoParaTeste["TranDate"],
            Status = (string)transacaoParaTeste["StatusTo"]!,
        };
    }
}
