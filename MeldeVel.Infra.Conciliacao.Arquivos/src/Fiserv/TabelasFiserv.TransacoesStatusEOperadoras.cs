/*
 * Supplies the Fiserv lookup tables that override TabelasOperadoraCartao: one catch-all
 * transaction type, four credit statuses and the operator map. Every entry is tied to operator
 * code 026.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv
{
    public partial class TabelasFiserv : TabelasOperadoraCartao
    {
        public override List<TipoTransacaoCartao> ObterTipoDeTransacao()
        {
            return new List<TipoTransacaoCartao>
            {
                new TipoTransacaoCartao { Codigo = "00", Operadora = "026", Descricao = "Todos" },
            };
        }

        public override List<StatusDoCreditoCartao> ObterStatusDoCredito()
        {
            // A new list is built on each call, so callers may change it freely. The descriptions
            // keep their trailing spaces, so trim before comparing text.
            return new List<StatusDoCreditoCartao>
            {
                new StatusDoCreditoCartao { Codigo = "01", Operadora = "026", Descricao = "Agendado                   " },
                new StatusDoCreditoCartao { Codigo = "02", Operadora = "026", Descricao = "Pago                       " },
                new StatusDoCreditoCartao { Codigo = "03", Operadora = "026", Descricao = "Disponível                 " },
                new StatusDoCreditoCartao { Codigo = "04", Operadora = "026", Descricao = "Disponível por Antecipação " },

            };
        }

        public override Dictionary<string, string> ObterOperadoras()
        {
            return new Dictionary<string, string>
            {
                { "026", "Fiserv" }
            };
        }
    }
}
