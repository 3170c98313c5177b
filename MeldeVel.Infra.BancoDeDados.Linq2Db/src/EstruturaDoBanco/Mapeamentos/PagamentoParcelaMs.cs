namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

/// <summary>
/// Name of the table PagamentoParcela, before the table prefix.
/// </summary>
public static class PagamentoParcelaMs
{
    public const string NomeDaTabela = "PagamentoParcela";
}
