/*
 * Ties CategoriaDocumentoEnum to the shared BaseParaEnumerador behaviour without adding members.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.Sbo.Impostos
{
    public class CategoriaDocumento : BaseParaEnumerador<CategoriaDocumentoEnum>
    {
    }
}
