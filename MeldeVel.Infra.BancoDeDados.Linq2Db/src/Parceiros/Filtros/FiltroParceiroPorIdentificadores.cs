/*
 * Selects partners whose IdentifiacdorExtrato is one of the strings in Identificadores, so an
 * empty list matches no partner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroPorIdentificadores: IFiltroParceiroPorIdentificadores
{
    public List<string> Identificadores { get; set; }
    
    public Expression<Func<Parceiro, bool>> ObterExpressaoLambdaParaFiltro()
    {
        return s => Identificadores.Contains(s.IdentifiacdorExtrato);
    }
}
