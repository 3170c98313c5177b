/*
 * Builds one predicate for card receipts from several optional lists. Each non-empty list adds a
 * membership condition, and all of them are joined with AND. With every list empty or null the
 * result is null, meaning no filter. The local Combinar keeps the running expression, starting it
 * with the first condition and then ANDing the rest.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao.Filtros;

public class FiltroComprovanteDeCartaoPorColecao : IFiltroComprovanteDeCartaoPorColecao
{
    public List<string> Comprovantes { get; set; } = [];
    public List<string> DocumentosNsu { get; set; } = [];
    public List<string> Parcelas { get; set; } = [];
    public List<DateTime> DatasDeDocumento { get; set; } = [];
    public List<int> Filiais { get; set; } = [];
    public bool UsarDataDaTransacao { get; set; }
    public OrigemNumeroDoComprovanteEnum OrigemNumeroDoComprovante { get; set; }

    public Expression<Func<ComprovanteDeCartaoSap, Boolean>> ObterExpressaoLambdaParaFiltro()
    {
        Expression<Func<ComprovanteDeCartaoSap, bool>> expressao = null;

        void Combinar(Expression<Func<ComprovanteDeCartaoSap, bool>> condicao) =>
            expressao = expressao == null ? condicao : expressao.CombinarComAClausulaAnd(condicao);

        // When OrigemNumeroDoComprovante is CampoDeUsuarioDoCr and DocumentosNsu is also filled,
        // both lists test NumeroDoDocNsu, so a receipt passes only if its value is in both lists.
        if (Comprovantes != null && Comprovantes.Any())
        {
            // The receipt number is the document's own, or the one kept in the receipt's user field.
            if (OrigemNumeroDoComprovante == OrigemNumeroDoComprovanteEnum.CampoDeUsuarioDoCr)
                Combinar(e => Comprovantes.Contains(e.NumeroDoDocNsu));
            else
                Combinar(e => Comprovantes.Contains(e.Comprovante));
        }

        if (DocumentosNsu != null && DocumentosNsu.Any())
            Combinar(e => DocumentosNsu.Contains(e.NumeroDoDocNsu));

        if (Parcelas != null && Parcelas.Any())
            Combinar(e => Parcelas.Contains(e.Parcela));

        if (DatasDeDocumento != null && DatasDeDocumento.Any())
        {
            // UsarDataDaTransacao chooses DataTransacaoCartao instead of DataDoDocumento. Dates
            // match by exact DateTime equality, so their time parts must agree.
            if (UsarDataDaTransacao)
                Combinar(e => DatasDeDocumento.Contains(e.DataTransacaoCartao));
            else
                Combinar(e => DatasDeDocumento.Contains(e.DataDoDocumento));
        }

        if (Filiais != null && Filiais.Any())
            Combinar(e => Filiais.Contains(e.FilialId));

        return expressao;
    }
}
