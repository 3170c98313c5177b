namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

/// <summary>
/// Name of the table ContratoDePagamento, before the table prefix.
/// </summary>
public static class ContratoDePagamentoMs
{
    public const string NomeDaTabela = "ContratoDePagamento";
}
