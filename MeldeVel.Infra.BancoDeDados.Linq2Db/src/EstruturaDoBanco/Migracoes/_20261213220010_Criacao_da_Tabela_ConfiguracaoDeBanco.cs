/*
 * Creates, on a database that lacks it, a table keyed by the bank code. It has nullable limits for
 * TED and DOC amounts, the purpose text and an Int32 code for multiple occurrences. Up skips an
 * existing table, and Down drops the table only when it is present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Creates the payment bank settings table on a fresh company database, with the columns of its
/// entity (no migration creates it).
/// </summary>
[Migration(20261213220010, "Criação da tabela IV_IB_ConfiguracaoDeBanco")]
public class _20261213220010_Criacao_da_Tabela_ConfiguracaoDeBanco : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConfiguracaoDeBanco");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // The key is the bank code as text and is not generated, so each bank has at most one row
        // and the caller supplies the code.
        Create.Table(_nomeDaTabela)
            .WithColumn("CodigoDoBanco").AsString(254).PrimaryKey("PK_" + _nomeDaTabela + "_CodigoDoBanco").NotNullable()
            .WithColumn("ValorMinimoDoTed").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorMaximoDoDoc").AsDecimal(19, 6).Nullable()
            .WithColumn("FinalidadeDocOuTed").AsString(254).Nullable()
            .WithColumn("CodigoDeMultiplasOcorrencias").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
