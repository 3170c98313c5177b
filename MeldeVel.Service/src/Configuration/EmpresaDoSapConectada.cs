/*
 * Carries the logged-in company data plus the cloud and HANA flags given at construction, and
 * derives IsSqlServer from the HANA flag.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Service.Configuration;

public class EmpresaDoSapConectada : EmpresaLogada, IEmpresaDoSapConectada
{
    public EmpresaDoSapConectada(bool ambienteCloud, bool isHana)
    {
        AmbienteCloud = ambienteCloud;
        IsHana = isHana;
        IsSqlServer = !isHana;
    }

    public bool IsHana { get; set; }
    /// <summary>
    /// Set only in the constructor, so assigning IsHana later does not update it.
    /// </summary>
    public bool IsSqlServer { get; private set; }
    public bool AmbienteCloud { get; set; }
}
