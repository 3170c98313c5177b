/*
 * Gives a predicate that keeps the links whose payment means equals the chosen enum value.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;

public class FiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento : IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento
{
    public TiposDeMeioPagamento MeioDePagamento { get; set; }

    public Expression<Func<VinculoDeFormaDePagamentoBancoComMeioDePagamento, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Always returns an expression, so the repository always ANDs it in; a property that was
        // never set holds the enum's zero value.
        return e => e.MeioDePagamento == MeioDePagamento;
    }
}
