/*
 * Up creates the table unless it already exists, and Down drops it only if it is found, so both
 * can be repeated without error. The key column is Id, not Codigo, so its constraint is named PK_
 * plus the table name plus _Id.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the billing-return occurrence credit apportionment table on a fresh database, with the
/// columns of its entity (no migration creates it).
/// </summary>
[Migration(20260115160023, "Criação da tabela IV_IB_RetornoCobrancaOcorrenciaRateioCredito")]
public class _20260115160023_Criacao_da_Tabela_RetornoCobrancaOcorrenciaRateioCredito : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RetornoCobrancaOcorrenciaRateioCredito");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // ValorCredito and ValorEncargo are decimal(19, 6): 19 digits in all, 6 of them after the
        // point, so the largest value is 9999999999999.999999. OcorrenciaCodigo is an integer
        // here. Text columns hold up to 254 characters, and every column except Id accepts null.
        Create.Table(_nomeDaTabela)
            .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
            .WithColumn("OcorrenciaCodigo").AsInt32().Nullable()
            .WithColumn("NumeroControle").AsString(254).Nullable()
            .WithColumn("NossoNumero").AsString(254).Nullable()
            .WithColumn("Banco").AsString(254).Nullable()
            .WithColumn("Agencia").AsString(254).Nullable()
            .WithColumn("Conta").AsString(254).Nullable()
            .WithColumn("ValorCredito").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorEncargo").AsDecimal(19, 6).Nullable()
            .WithColumn("FilialId").AsInt32().Nullable()
            .WithColumn("ContaContabil").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
