/*
 * Groups card movements for a sale-analysis report: a header of consolidator, operator, contract,
 * date, branch and product with gross, discount and net totals. Nothing here sums Movimentos, so
 * the totals are whatever the caller sets, and Movimentos starts null.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public class RelatorioAnaliseDeVenda
    {
        public int Status { get; set; }
        public string ConsolidadorCodigo { get; set; }
        public string Operadora { get; set; }
        public int ContratoCodigo { get; set; }
        public DateTime DataDaVenda { get; set; }
        public int FilialCodigo { get; set; }
        public string Produto { get; set; }
        public decimal ValorBruto { get; set; }
        public decimal Desconto { get; set; }
        public decimal ValorLiquido { get; set; }
        public List<MovimentoDeCartao> Movimentos { get; set; }
        public int LancamentoContabilDeTaxaId { get; set; }
    }
}
