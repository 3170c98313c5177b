/*
 * Wraps ExtratoTipoLancamentoEnum in the shared BaseParaEnumerador base and adds only an empty
 * constructor.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    public class ExtratoTipoLancamento : BaseParaEnumerador<ExtratoTipoLancamentoEnum>
    {
        public ExtratoTipoLancamento()
        {
            
        }
    }
}
