/*
 * Builds a predicate that selects partners whose CodigoDoTipoDeParceiro is the code Parceiro
 * derives for Tipo.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroPorTipo:IFiltroParceiroPorTipo
{
    public Expression<Func<Parceiro, bool>> ObterExpressaoLambdaParaFiltro()
    {
     
        // The code is copied into a local once, so changing Tipo later has no effect on an
        // expression that is already built.
        var tipoParceiroCodigo = new Parceiro { TipoDeParceiro = Tipo }.CodigoDoTipoDeParceiro;

        return s => s.CodigoDoTipoDeParceiro == tipoParceiroCodigo;
    }

    public TipoDeParceiro Tipo { get; set; }

}
