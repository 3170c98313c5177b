/*
 * Matches partners whose CpfCnpj appears in CnpjsCpfsSemFormato after RemovaSimbolos. The CpfCnpj
 * is first stripped of dots, slashes and hyphens and fitted to 11 characters for PessoaFisica, or
 * 14 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroPorDadosFiscais: IFiltroParceiroPorDadosFiscais
{
    public List<string> CnpjsCpfsSemFormato { get; set; }

    public Expression<Func<Parceiro, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Select is deferred, so RemovaSimbolos runs each time this sequence is enumerated.
        var dadosFicaisSemMascara = CnpjsCpfsSemFormato.Select(c => c.RemovaSimbolos());
         
        // PadLeft followed by Substring fixes the width: 1234567890 becomes 01234567890, and a
        // longer value keeps only its first characters.
        return p => p.PessoaFisica ? dadosFicaisSemMascara.Contains(p.CpfCnpj.Replace(".","").Replace("/","").Replace("-","").PadLeft(11,'0').Substring(0,11)) : dadosFicaisSemMascara.Contains(p.CpfCnpj.Replace(".","").Replace("/","").Replace("-","").PadLeft(14,'0').Substring(0,14));
    }
}
