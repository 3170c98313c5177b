/*
 * Test company built from cloud and database flags. IsSqlServer is set only in the constructor, as
 * the opposite of isHana, so it does not follow later changes to IsHana.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class EmpresaDoSapConectadaParaTeste : EmpresaLogadaParaTeste, IEmpresaDoSapConectada
{
    public EmpresaDoSapConectadaParaTeste(bool ambienteCloud, bool isHana)
    {
        AmbienteCloud = ambienteCloud;
        IsHana = isHana;
        IsSqlServer = !isHana;
    }

    public bool IsHana { get; set; }
    public bool IsSqlServer { get; private set; }
    public bool AmbienteCloud { get; set; }
}
