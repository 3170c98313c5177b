/*
 * Reads per-date account balances from the logged company's database and narrows them with any
 * filters given. ObterPor first folds the filters into one expression, then joins
 * chart-of-accounts rows to journal entry lines. It groups them and sums debit minus credit, and
 * applies the combined filter to the grouped rows.
 */
using MeldeVel.Dominio;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.SaldosContaContabil;
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;
using LinqToDB.Mapping;
using System.Linq.Expressions;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Dominio.Sbo.LancamentosContabil;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SaldosContaContabil
{

    public class TodoOsSaldoContaContabil : BancoDeDados.Repositorio<SaldoContaContabil>,
        ITodoOsSaldoContaContabil
    {
        private readonly IEmpresaLogada _empresaLogada;

        public TodoOsSaldoContaContabil(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public List<SaldoContaContabil> ObterPor(params IFiltroSaldoContaContabil[] filtros)
        {
            // The filter is built before Executar runs. It is null when no filters are passed or
            // every filter returns null, and then all grouped rows come back.
            var filtroSaldoCaixa = MontaExpressaoDeFiltro(filtros);

            return Executar(_empresaLogada.CompanyDb!, db =>
            {
                // The group join, followed by a from over contaLinha with no DefaultIfEmpty, acts
                // as an inner join, so accounts with no entry lines yield no rows.
                var consulta = (from conta in ObterTabela<ContaContabilDoSap>(db)
                                join lanLinha in ObterTabela<LancamentoContabilLinha>(db) on conta.Codigo equals lanLinha.ContaContabil into contaLinha
                                from saldo in contaLinha
                                select new SaldoContaContabil
                                {
                                    Conta = conta.Codigo,
                                    ContaNome = conta.Nome,
                                    ContaCaixa = conta.RelevanteNoFluxoDeCaixa == "Y",
                                    Saldo = saldo.ValorDebito - saldo.ValorCredito,
                                    DataSaldo = saldo.DataLancamento,
                                    FilialId = saldo.FilialId
                                })
                 .GroupBy(docSaldo => new { docSaldo.Conta, docSaldo.ContaNome, docSaldo.ContaCaixa, docSaldo.DataSaldo, docSaldo.FilialId })
                           .Select(
                               doc =>
                                new SaldoContaContabil
                                {
                                    Conta = doc.Key.Conta,
                                    ContaNome = doc.Key.ContaNome,
                                    ContaCaixa = doc.Key.ContaCaixa,
                                    Saldo = doc.Sum(d => d.Saldo),
                                    DataSaldo = doc.Key.DataSaldo,
                                    FilialId = doc.Key.FilialId
                                });

                // The filter is added before ToList, so it is part of the query instead of being
                // applied to an already built list.
                return filtroSaldoCaixa != null
                            ? consulta.Where(filtroSaldoCaixa).ToList()
                            : consulta.ToList();
            });
        }

        private static Expression<Func<SaldoContaContabil, bool>>? MontaExpressaoDeFiltro(
            IEnumerable<IFiltroSaldoContaContabil> filtros)
        {
            Expression<Func<SaldoContaContabil, bool>>? filtroFinal = null;

            foreach (var filtro in filtros)
            {
                Expression<Func<SaldoContaContabil, bool>>? filtroPorTipo = filtro.ObterExpressaoParaFiltro();

                // Filters that return null are skipped. The first usable one starts the chain, and
                // each later one is joined to it through CombinarComAClausulaAnd, in array order.
                if (filtroPorTipo != null)
                    filtroFinal = filtroFinal != null ? filtroFinal.CombinarComAClausulaAnd(filtroPorTipo) : filtroPorTipo;
            }

            return filtroFinal;
        }
    }
}
