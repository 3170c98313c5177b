/*
 * Enumerator wrapper over StatusBoletoAvulsoEnum, built on BaseParaEnumerador with a parameterless
 * constructor.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos
{
    public class StatusBoletoAvulso : BaseParaEnumerador<StatusBoletoAvulsoEnum>
    {
        public StatusBoletoAvulso() : base() { }
    }
}
