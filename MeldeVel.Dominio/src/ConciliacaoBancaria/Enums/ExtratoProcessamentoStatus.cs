/*
 * Wraps ExtratoProcessamentoStatusEnum in the shared BaseParaEnumerador base and adds only an
 * empty parameterless constructor.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    public class ExtratoProcessamentoStatus : BaseParaEnumerador<ExtratoProcessamentoStatusEnum>
    {
        public ExtratoProcessamentoStatus()
        {
            
        }
    }
}
