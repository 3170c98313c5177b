/*
 * Rewrites the Consolidador text in both the consolidator and card-operator tables for every row
 * whose ConsolidadorNumero matches a dictionary key. With its single entry, rows numbered "026"
 * get "Fiserv" in both tables.
 */
using System.Collections.Generic;
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240718120001, "Atualização do campo Sipag para [026] - Fiserv")]
public class _20240718120001_atualizacao_do_campo_Sipag_para_Fiserv : Migration
{
    private readonly string _nomeDaTabelaOperadoraDeCartao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OperadorasDeCartao");
    private readonly string _nomeDaTabelaConsolidadorDeCartao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConsolidadorDeCartao");
    /// <summary>
    /// Each key selects rows by ConsolidadorNumero and its value becomes their Consolidador, so
    /// adding an entry here extends both updates with no other change.
    /// </summary>
    private readonly Dictionary<string, string> _listaDeConsolidadores = new Dictionary<string, string>
    {
        ["026"] = "Fiserv"
    };

    public override void Up()
    {
        foreach (var par in _listaDeConsolidadores)
        {
            Update.Table(_nomeDaTabelaConsolidadorDeCartao)
                .Set(new { Consolidador = par.Value })
                .Where(new { ConsolidadorNumero = par.Key });
            Update.Table(_nomeDaTabelaOperadoraDeCartao)
                .Set(new { Consolidador = par.Value })
                .Where(new { ConsolidadorNumero = par.Key });
        }
    }

    /// <summary>
    /// Down writes nothing back, so a rollback keeps the names Up set.
    /// </summary>
    public override void Down() { }
}
