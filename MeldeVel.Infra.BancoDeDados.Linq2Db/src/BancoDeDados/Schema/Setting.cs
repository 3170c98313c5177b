namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.Schema;

/// <summary>
/// Columns of the billing table Setting (the general parameters) that the migrations name.
/// </summary>
public class Setting
{
    public bool HabilitaJurosGlobalNaRenegociacao { get; set; }
}
