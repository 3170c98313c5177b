/*
 * Widens the NumeroDoComprovante and NumeroDaAutorizacao columns of the prefixed
 * ImportacaoDeMovimentoDeCartaoLinha table to nullable strings of length 100. Down makes no schema
 * change.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
[Migration(20221118190001, "Alteracao do tamanho do campo [NumeroDoComprovante e NumeroDaAutorizacao] da tabela IV_IB_ImportacaoDeMovimentoDeCartaoLinha de 20 para 100")]
public class _20221118190001_Alteracao_do_tamanho_do_campo_NumeroDoComprovante_NumeroDaAutorizacao_na_tabela_ImportacaoDeMovimentoDeCartaoLinha : Migration
{
    /// <summary>
    /// PrefixoDeTabela turns the bare name into the real table name, and both alterations use that
    /// result.
    /// </summary>
    private readonly string _nomeDaTabela = "ImportacaoDeMovimentoDeCartaoLinha".PrefixoDeTabela();

    public override void Up()
    {
        // AlterColumn restates the full definition, so the column stays nullable only because
        // Nullable() is repeated here.
        Alter.Table(_nomeDaTabela).AlterColumn("NumeroDoComprovante").AsString(100).Nullable();

        Alter.Table(_nomeDaTabela).AlterColumn("NumeroDaAutorizacao").AsString(100).Nullable();
    }

    public override void Down()
    {

    }
}
