namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

/// <summary>
/// Name of the table TransferenciaParaClienteParcela, before the table prefix.
/// </summary>
public static class TransferenciaParaClienteParcelaMs
{
    public const string NomeDaTabela = "TransferenciaParaClienteParcela";
}
