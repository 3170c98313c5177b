/*
 * Adds database-type flags to EmpresaLogada. IsSqlServer is set only in the constructor, as the
 * opposite of isHana, so it is not recomputed when IsHana is set later.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace TortaRia.Web.API.Inicializacao
{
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
        public bool AmbienteCloud {get; set;}
    }
}
