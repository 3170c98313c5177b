/*
 * Adds TaxaMoedaCorrente and Moeda, both nullable, to the prefixed PagamentoParcela table, and
 * Down drops both.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20230331153250, "Criação de Campos [TaxaMoedaCorrente, Moeda] na Tabela PagamentoParcela")]
public class _20230331153250_Criacao_Campos_Na_Tabela_PagamentoParcela : Migration
{
    private readonly string _nomeDaTabela = PrefixoDeTabela("PagamentoParcela");

    public override void Up()
    {
        // Neither this decimal nor the string below sets a precision or length, so both take the
        // default sizes of FluentMigrator's generator for the active database.
        Alter.Table(_nomeDaTabela).AddColumn("TaxaMoedaCorrente").AsDecimal().Nullable();
        Alter.Table(_nomeDaTabela).AddColumn("Moeda").AsString().Nullable();
    }
    public override void Down()
    {
        Delete.Column("TaxaMoedaCorrente").FromTable(_nomeDaTabela);
        Delete.Column("Moeda").FromTable(_nomeDaTabela);
    }
}
