/*
 * Adds nullable 50-character NumeroDaNota and SerieStr string columns to the prefixed
 * PagamentosDaOrdemDePagamento table. Down removes both columns in the same order.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20221214144850, "Criação dos Campos [NumeroDaNota e SerieStr] na tabela PagamentosDaOrdemDePagamento")]
public class _20221214144850_Criacao_Campos_Tabela_PagamentosDaOrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = "PagamentosDaOrdemDePagamento".PrefixoDeTabela();

    public override void Up()
    {
        Alter.Table(_nomeDaTabela).AddColumn("NumeroDaNota").AsString(50).Nullable();
        Alter.Table(_nomeDaTabela).AddColumn("SerieStr").AsString(50).Nullable();
    }

    public override void Down()
    {
        Delete.Column("NumeroDaNota").FromTable(_nomeDaTabela);
        Delete.Column("SerieStr").FromTable(_nomeDaTabela);
    }
}
