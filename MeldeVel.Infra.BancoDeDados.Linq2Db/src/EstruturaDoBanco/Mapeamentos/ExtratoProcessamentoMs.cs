namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

/// <summary>
/// Name of the table ExtratoProcessamento, before the table prefix.
/// </summary>
public static class ExtratoProcessamentoMs
{
    public const string NomeDaTabela = "ExtratoProcessamento";
}
