/*
 * Seeds boleto transaction lines and rebuilds the expected domain line from a seeded row, so tests
 * compare repository output with exactly what was inserted.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TransacaoBoletos;

public static class DadosDeSboTransacaoBoletoLinhaParaTeste
{
    public const int NumeroBoletoPrincipal = 501;
    public const int NumeroBoletoSecundario = 502;
    public const int NumeroBoletoInexistente = 999;

    /// <summary>
    /// These equal the transaction ids in DadosDeSboTransacaoBoletoParaTeste, so the seeded lines
    /// share AbsEntry values with the seeded transactions.
    /// </summary>
    public const int TransacaoIdPrincipal = 10;
    public const int TransacaoIdSecundaria = 20;

    public const int BoletoIdPrincipal = 7001;
    public const int BoletoIdSecundario = 7002;

    /// <summary>
    /// The principal line comes first; tests take First() as the expected row for
    /// NumeroBoletoPrincipal.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterLinhasParaTeste()
    {
        return [
            ObterLinha(NumeroBoletoPrincipal, TransacaoIdPrincipal, BoletoIdPrincipal),
            ObterLinha(NumeroBoletoSecundario, TransacaoIdSecundaria, BoletoIdSecundario),
        ];
    }

    public static Dictionary<string, object?> ObterLinha(
        int numeroBoleto,
        int transacaoId,
        int boletoId)
    {
        return new Dictionary<string, object?>
        {
            ["BOENumber"] = numeroBoleto,
            ["AbsEntry"] = transacaoId,
            ["BOEAbs"] = boletoId,
        };
    }

    /// <summary>
    /// Each column is unboxed straight to int. A missing key throws KeyNotFoundException, and a
    /// null or non-int value throws on the cast.
    /// </summary>
    public static MeldeVel.Dominio.Sbo.TransacaoBoletos.SboTransacaoBoletoLinha ObterLinhaEsperada(
        Dictionary<string, object?> linhaParaTeste)
    {
        return new MeldeVel.Dominio.Sbo.TransacaoBoletos.SboTransacaoBoletoLinha
        {
            NumeroBoleto = (int)linhaParaTeste["BOENumber"]!,
            TransacaoId = (int)linhaParaTeste["AbsEntry"]!,
            BoletoId = (int)linhaParaTeste["BOEAbs"]!,
        };
    }
}
