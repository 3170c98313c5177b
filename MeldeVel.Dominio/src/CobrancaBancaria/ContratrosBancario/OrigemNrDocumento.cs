/*
 * Enumerator wrapper over OrigemNrDocumentoEnum; its body is empty, so all behavior comes from
 * BaseParaEnumerador.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class OrigemNrDocumento : BaseParaEnumerador<OrigemNrDocumentoEnum>
    {
    }
}
