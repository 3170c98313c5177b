namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

/// <summary>
/// Name of the table ExtratoProcessamentoLinha, before the table prefix.
/// </summary>
public static class ExtratoProcessamentoLinhaMs
{
    public const string NomeDaTabela = "ExtratoProcessamentoLinha";
}
