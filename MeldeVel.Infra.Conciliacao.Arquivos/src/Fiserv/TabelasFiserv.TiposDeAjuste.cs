/*
 * Supplies the Fiserv card-adjustment type table by overriding the base operator-table method,
 * returning two adjustment codes, credit and debit, each tagged with operator code "026".
 */
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using System.Collections.Generic;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv
{
    public partial class TabelasFiserv : TabelasOperadoraCartao
    {
        public override List<TipoAjusteCartao> ObterTipoDeAjuste()
        {
            // A new list is built on every call, so a caller that edits the result does not change
            // what later calls return.
            return new List<TipoAjusteCartao>
            {
                new TipoAjusteCartao
                {
                    Codigo = "1",
                    Operadora = "026",
                    Descricao = "Crédito"
                },
                new TipoAjusteCartao
                {
                    Codigo = "2",
                    Operadora = "026",
                    Descricao = "Débito"
                },
            };
        }
    }
}
