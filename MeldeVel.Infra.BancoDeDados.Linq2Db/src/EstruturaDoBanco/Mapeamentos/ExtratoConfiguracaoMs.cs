namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

/// <summary>
/// Name of the table ExtratoConfiguracao, before the table prefix.
/// </summary>
public static class ExtratoConfiguracaoMs
{
    public const string NomeDaTabela = "ExtratoConfiguracao";
}
