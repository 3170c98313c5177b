using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca
{
    public partial class TodosOsBoletosDeCobranca
    {
        /// <summary>
        /// Every slip as stored, together with one row for each document the slip collects (its
        /// instalment rows): such a row is the slip with that instalment's document, document type
        /// and instalment, so that filters by document also find the slips that group several.
        /// Union drops repeated rows.
        /// </summary>
        private IQueryable<BoletoDeCobranca> ObterQueryBoletoComAgrupado(DataConnection db)
        {
            var agrupados = ObterTabela<BoletoDeCobranca>(db)
                .Join(ObterTabela<BoletoDeCobrancaParcela>(db), boe => boe.Codigo, parcela => parcela.BoletoId,
                    ObterProjecaoDoBoletoComODocumentoDaParcela(db));

            return ObterTabela<BoletoDeCobranca>(db).Union(agrupados);
        }

        /// <summary>
        /// (boe, parcela) => new BoletoDeCobranca { every mapped column of boe, with DocumentoId,
        /// TipoDeDocumento and ParcelaId taken from parcela }.
        /// </summary>
        private static Expression<Func<BoletoDeCobranca, BoletoDeCobrancaParcela, BoletoDeCobranca>> ObterProjecaoDoBoletoComODocumentoDaParcela(
            DataConnection db)
        {
            var boe = Expression.Parameter(typeof(BoletoDeCobranca), "boe");
            var parcela = Expression.Parameter(typeof(BoletoDeCobrancaParcela), "parcela");
            var daParcela = new Dictionary<string, Expression>
            {
                [nameof(BoletoDeCobranca.DocumentoId)] = Expression.Property(parcela, nameof(BoletoDeCobrancaParcela.DocumentoId)),
                [nameof(BoletoDeCobranca.TipoDeDocumento)] = Expression.Property(parcela, nameof(BoletoDeCobrancaParcela.TipoDocumento)),
                [nameof(BoletoDeCobranca.ParcelaId)] = Expression.Property(parcela, nameof(BoletoDeCobrancaParcela.Parcela)),
            };

            var atribuicoes = db.MappingSchema.GetEntityDescriptor(typeof(BoletoDeCobranca)).Columns
                .Select(c => c.MemberInfo)
                .OfType<PropertyInfo>()
                .Where(p => p.CanWrite)
                .Select(p => (MemberBinding)Expression.Bind(p,
                    daParcela.TryGetValue(p.Name, out var valor) ? valor : Expression.Property(boe, p)));

            return Expression.Lambda<Func<BoletoDeCobranca, BoletoDeCobrancaParcela, BoletoDeCobranca>>(
                Expression.MemberInit(Expression.New(typeof(BoletoDeCobranca)), atribuicoes), boe, parcela);
        }
    }
}
