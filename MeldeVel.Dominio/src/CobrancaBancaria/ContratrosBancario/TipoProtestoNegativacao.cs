/*
 * Closes BaseParaEnumerador over TipoDeProcessamentoEnum, which is taken from the card
 * conciliation enums namespace.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class TipoProtestoNegativacao : BaseParaEnumerador<TipoDeProcessamentoEnum>
    {
    }
}
