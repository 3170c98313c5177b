using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;

namespace MeldeVel.Service.Configuration;

/// <summary>
/// Base names of the add-on's SAP user tables and fields, the same prefix as the add-on's screens
/// use, so that the service's migrations name what the add-on created.
/// </summary>
public class DefaultNamespace : IDefaultNamespace
{
    public string TableNameBase => "IV_IB_{0}";
    public string FieldName => "IV_IB_{0}";
}
