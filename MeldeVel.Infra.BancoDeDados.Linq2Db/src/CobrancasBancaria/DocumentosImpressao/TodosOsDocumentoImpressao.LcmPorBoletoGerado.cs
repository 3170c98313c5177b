/*
 * Queries print documents for a company location, taking a row limit and the boleto filter out of
 * the filter list for separate handling. All other filters are combined by MontaExpressaoDeFiltro
 * and applied through ObterQueryDocumentosPorLcm. The boleto condition is added afterwards, then
 * the optional row limit. All of this runs inside a read-only connection.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao
{
    public partial class TodosOsDocumentoImpressao :
        Repositorio<global::MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.DocumentoImpressao>, ITodosOsDocumentoImpressao
    {
        public List<DocumentoImpressao> ObterPorFiltro(IEmpresaLocal empresaLocal, params IFiltraDocumentoImpressao[] filtros)
        {
            return WithDataConnectionReadOnly(
                db =>
                {
                    // Filters are matched by exact runtime type, so a subclass would not be
                    // recognised. Without a limit filter the count is 0, which means no limit.
                    var numeroDeLinha = filtros.FirstOrDefault(x => x.GetType() == typeof(Filtros.FiltraDocumentoImpressaoPorLimitarLinha)) is IFiltraDocumentoImpressaoPorLimitarLinha linha ? linha.NumeroDeLinha : 0;
                    var porBoleto = filtros.FirstOrDefault(x => x.GetType() == typeof(Filtros.FiltraDocumentoImpressaoPorBoletoGerado)) is Filtros.FiltraDocumentoImpressaoPorBoletoGerado boleto ? boleto : null;
                    // Only the boleto filter is removed here. The limit filter stays in the array
                    // passed on.
                    var filtrosSemBoletoGerado = filtros.Where(x => x.GetType() != typeof(Filtros.FiltraDocumentoImpressaoPorBoletoGerado)).ToArray();
                    var expressao = MontaExpressaoDeFiltro(filtrosSemBoletoGerado);
                    var boletosGerados = porBoleto?.BoletosGerado ?? false;

                    var query = ObterQueryDocumentosPorLcm(empresaLocal, db, expressao);

                    Expression<Func<DocumentoImpressao, bool>>? expressaoDeBoleto = null;

                    if (porBoleto != null)
                    {
                        // Only BoletosGerado is used. True keeps QuantidadeDeBoleto above zero,
                        // and false keeps zero or less. EhLancamento and the filter's own
                        // expression are not consulted.
                        expressaoDeBoleto = boletosGerados ? x => x.QuantidadeDeBoleto > (decimal)0 : x => x.QuantidadeDeBoleto <= (decimal)0;
                    }

                    // Where runs before Take, so a limit of 10 returns up to ten rows that already
                    // meet the boleto condition.
                    return numeroDeLinha > 0
                        ? (expressaoDeBoleto != null ? query.Where(expressaoDeBoleto).Take(numeroDeLinha).ToList() : query.Take(numeroDeLinha).ToList())
                        : (expressaoDeBoleto != null ? query.Where(expressaoDeBoleto).ToList() : query.ToList());
                }
            );
        }
    }
}
