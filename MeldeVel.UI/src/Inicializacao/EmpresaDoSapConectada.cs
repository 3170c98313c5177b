using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.UI.Inicializacao;

/// <summary>
/// The SAP company of the session with its database kind and environment; IsSqlServer is set only
/// in the constructor.
/// </summary>
public class EmpresaDoSapConectada : EmpresaLogada, IEmpresaDoSapConectada
{
    public EmpresaDoSapConectada(bool ambienteCloud, bool isHana)
    {
        AmbienteCloud = ambienteCloud;
        IsHana = isHana;
        IsSqlServer = !isHana;
    }

    public bool IsHana { get; set; }
    public bool IsSqlServer { get; private set; }
    public bool AmbienteCloud { get; set; }
}
