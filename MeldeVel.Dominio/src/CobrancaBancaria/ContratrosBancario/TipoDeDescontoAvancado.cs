/*
 * Closes BaseParaEnumerador over TipoDeDescontoAvancadoEnum, taken from the Infra bank collection
 * enums namespace.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class TipoDeDescontoAvancado : BaseParaEnumerador<TipoDeDescontoAvancadoEnum>
    {
    }
}
