/*
 * Up returns early when the table exists and otherwise creates the key and eleven nullable
 * columns. Down drops the table only when it is present. Both methods use the name computed once
 * in the field, so they always address the same table.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the renegotiation instalment apportionment table on a fresh database, with the columns
/// of its entity (no migration creates it).
/// </summary>
[Migration(20260115160024, "Criação da tabela IV_IB_RenegociacaoParcelaRateio")]
public class _20260115160024_Criacao_da_Tabela_RenegociacaoParcelaRateio : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoParcelaRateio");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Each of the six amount columns, from ValorParcela to ValorImpostoRetido, is decimal(19,
        // 6). That leaves 13 digits before the point and 6 after, so 1234.5 is stored as
        // 1234.500000. DocumentoId, TipoDocumento, ParcelaId and PropostaId are plain nullable
        // integers, and no foreign key is declared for them. Codigo is the identity key.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("DocumentoId").AsInt32().Nullable()
            .WithColumn("TipoDocumento").AsInt32().Nullable()
            .WithColumn("ParcelaId").AsInt32().Nullable()
            .WithColumn("ValorParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorTaxaParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorMultaParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorJurosParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorDescontoParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("PropostaId").AsInt32().Nullable()
            .WithColumn("DataDocumento").AsDateTime().Nullable()
            .WithColumn("ValorImpostoRetido").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
