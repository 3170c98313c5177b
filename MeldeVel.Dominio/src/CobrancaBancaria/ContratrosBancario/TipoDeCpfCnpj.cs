/*
 * Closes BaseParaEnumerador over TipoDeCpfCnpjEnum and inherits everything from it unchanged.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class TipoDeCpfCnpj : BaseParaEnumerador<TipoDeCpfCnpjEnum>
    {
    }
}
