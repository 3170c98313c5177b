/*
 * Loads print documents for the open LCM query from the company's own database, combining every
 * filter into one query expression and optionally capping the number of rows returned.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao;

public partial class TodosOsDocumentoImpressao : Repositorio<Dominio.CobrancaBancaria.DocumentosImpressao.DocumentoImpressao>,ITodosOsDocumentoImpressao
{
    public List<Dominio.CobrancaBancaria.DocumentosImpressao.DocumentoImpressao> ObterPorLcmEmAberto(IEmpresaLocal empresaLocal, params IFiltraDocumentoImpressao[] filtros)
    {
        return Executar(empresaLocal.BancoDeDados, db =>
            {
                var fluentMappingBuilder = new FluentMappingBuilder(db.MappingSchema);
                DefinirExtrutura(fluentMappingBuilder);

                // Matches only the exact concrete limit-filter type, not subclasses; when none is
                // passed the result is null.
                var filtroDeLimitarLinha = (IFiltraDocumentoImpressaoPorLimitarLinha)filtros.FirstOrDefault(x => x.GetType() == typeof(FiltraDocumentoImpressaoPorLimitarLinha));
                // A missing filter gives 0, meaning no row limit.
                var qtdLinha = filtroDeLimitarLinha?.NumeroDeLinha ?? 0;
                // The full filter array, limit filter included, goes into the combined expression.
                var filtroParaQuery = MontaExpressaoDeFiltro(filtros);

                var queryContas = ObterQueryDocumentosPorLcmEmAberto(empresaLocal, db, filtroParaQuery);

                // Only a positive count limits rows: NumeroDeLinha 50 gives Take(50), while 0 or a
                // negative count returns every matching row.
                return qtdLinha > 0 ? queryContas.Take(qtdLinha).ToList() : queryContas.ToList();
            }
        );
    }
}
