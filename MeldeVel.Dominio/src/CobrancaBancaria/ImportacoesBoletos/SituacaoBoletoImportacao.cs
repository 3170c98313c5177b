/*
 * Wrapper class for SituacaoBoletoImportacaoEnum; all its behavior comes from BaseParaEnumerador.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos
{
    public class SituacaoBoletoImportacao : BaseParaEnumerador<SituacaoBoletoImportacaoEnum>
    {
    }
}
