namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

/// <summary>
/// Name of the table Pagamento, before the table prefix.
/// </summary>
public static class PagamentoMs
{
    public const string NomeDaTabela = "Pagamento";
}
