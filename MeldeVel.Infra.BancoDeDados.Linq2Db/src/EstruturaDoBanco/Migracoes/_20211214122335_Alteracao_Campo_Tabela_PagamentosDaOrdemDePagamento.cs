using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Changing the version number would make FluentMigrator treat this as a new, unapplied migration.
/// </summary>
[Migration(20211214122335, "Alteração do Tamanho do Campo Observacoes de 254 para 500 na Tabela PagamentosDaOrdemDePagamento")]
public class _20211214122335_Alteracao_Campo_Tabela_PagamentosDaOrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = "PagamentosDaOrdemDePagamento".PrefixoDeTabela();

    public override void Up()
    {
        // The column keeps allowing nulls while its length is raised to 500. A fresh database
        // creates it later, already at 500 (_20261213180001).
        if (Schema.Table(_nomeDaTabela).Column("Observacoes").Exists())
            Alter.Column("Observacoes").OnTable(_nomeDaTabela).AsString(500).Nullable();
    }

    public override void Down()
    {
    }
}
