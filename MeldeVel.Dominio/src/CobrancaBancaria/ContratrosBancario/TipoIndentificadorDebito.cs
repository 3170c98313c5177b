/*
 * Closes BaseParaEnumerador over TipoIdentificadorDebitoEnum, and the class itself declares no
 * members.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class TipoIndentificadorDebito : BaseParaEnumerador<TipoIdentificadorDebitoEnum>
    {
    }
}
