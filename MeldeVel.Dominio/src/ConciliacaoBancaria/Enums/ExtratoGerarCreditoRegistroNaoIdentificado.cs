/*
 * Wraps ExtratoGerarCreditoRegistroNaoIdentificadoEnum in the shared BaseParaEnumerador base. Its
 * only member of its own is an empty parameterless constructor.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    public class ExtratoGerarCreditoRegistroNaoIdentificado : BaseParaEnumerador<ExtratoGerarCreditoRegistroNaoIdentificadoEnum>
    {


        public ExtratoGerarCreditoRegistroNaoIdentificado()
        {
            
        }
    }
}
