/*
 * Creates, on a database that lacks it, a table of return occurrences per bank, with a
 * description, an Int16 status code, an Int32 slip situation and a layout name. Up skips an
 * existing table; Down drops the table only when it is present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the payment bank return occurrence table on a fresh company database, with the columns
/// of its entity (no migration creates it).
/// </summary>
[Migration(20261213220011, "Criação da tabela IV_IB_OcorrenciasDeRetorno")]
public class _20261213220011_Criacao_da_Tabela_OcorrenciasDeRetorno : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciasDeRetorno");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Both CodigoDoBanco and Codigo are marked as key columns, so a row is identified by the
        // pair and the same code may repeat under different banks.
        Create.Table(_nomeDaTabela)
            .WithColumn("CodigoDoBanco").AsString(254).PrimaryKey("PK_" + _nomeDaTabela + "_CodigoDoBanco").NotNullable()
            .WithColumn("Codigo").AsString(254).PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").NotNullable()
            .WithColumn("Descricao").AsString(254).Nullable()
            .WithColumn("CodigoDoStatus").AsInt16().Nullable()
            .WithColumn("SituacaoDoBoleto").AsInt32().Nullable()
            .WithColumn("Layout").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
