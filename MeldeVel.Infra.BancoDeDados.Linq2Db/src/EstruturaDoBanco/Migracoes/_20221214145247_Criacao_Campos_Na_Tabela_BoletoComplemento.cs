/*
 * Adds nullable NumeroDaNota and SerieStr columns, each a 50-character string, to the prefixed
 * BoletoComplemento table. Down deletes both.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20221214145247, "Criação dos Campos [NumeroDaNota e SerieStr] na Tabela BoletoComplemento")]
public class _20221214145247_Criacao_Campos_Na_Tabela_BoletoComplemento : Migration
{
    private readonly string _nomeDaTabela = "BoletoComplemento".PrefixoDeTabela();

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
