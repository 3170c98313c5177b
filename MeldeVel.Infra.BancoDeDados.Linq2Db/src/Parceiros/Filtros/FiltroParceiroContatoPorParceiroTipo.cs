/*
 * Builds a predicate that selects partner contacts whose CodigoDoTipoDeParceiro is the code that
 * Parceiro derives for the chosen TipoDeParceiro.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroContatoPorParceiroTipo : IFiltroParceiroContatoPorParceiroTipo
{
    public TipoDeParceiro TipoDeParceiro { get; set; }

    public Expression<Func<ParceiroContato, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // The code is copied once into a local, so changing TipoDeParceiro later does not affect
        // an expression that is already built.
        var tipoParceiroCodigo = new Parceiro { TipoDeParceiro = TipoDeParceiro }.CodigoDoTipoDeParceiro;
        return c => c.CodigoDoTipoDeParceiro == tipoParceiroCodigo;
    }
}
