/*
 * Wrapper class for StatusBoletoImportacaoEnum; its explicit parameterless constructor has an
 * empty body.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos
{
    public class StatusBoletoImportacao : BaseParaEnumerador<StatusBoletoImportacaoEnum>
    {
        public StatusBoletoImportacao()
        {
        }
    }
}
