/*
 * Widens two columns of the prefixed MovimentosDeCartao table to nullable strings of up to 100
 * characters when FluentMigrator applies version 20211210075501.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20211210075501, "Alteração dos campos [NumeroDoPvFilial, NumeroDoPvAjustado] na Tabela [MovimentosDeCartao")]
public class _20211210075501_Alteracao_De_Campos_Na_Tabela_MovimentosDeCartao : Migration
{
    private readonly string _nomeDaTabelaImportacaoDeMovimentoDeCartaoLinha = "MovimentosDeCartao".PrefixoDeTabela();

    public override void Up()
    {
        // Alter.Column restates the whole column definition, so leaving out Nullable() here would
        // make the column NOT NULL.
        Alter.Column("NumeroDoPvFilial").OnTable(_nomeDaTabelaImportacaoDeMovimentoDeCartaoLinha).AsString(100).Nullable();
        Alter.Column("NumeroDoPvAjustado").OnTable(_nomeDaTabelaImportacaoDeMovimentoDeCartaoLinha).AsString(100).Nullable();
    }

    public override void Down()
    {
    }
}
