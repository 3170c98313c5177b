/*
 * Closes BaseParaEnumerador over the generic TipoEmissaoDistribuicaoTituloGenericoEnum and adds no
 * members of its own.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class TipoEmissaoDistribuicaoTitulo : BaseParaEnumerador<TipoEmissaoDistribuicaoTituloGenericoEnum>
    {
    }
}
