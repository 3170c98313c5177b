/*
 * Adds the renegotiation-proposal table when absent and drops it on rollback when present. Each
 * row is keyed by a generated Codigo and is linked to its renegotiation only through the
 * RenegociacaoId integer column.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the renegotiation-proposal table on a fresh database, with the columns of its entity (CodigoFormaDePgto is widened later).
/// </summary>
[Migration(20260115160005, "Criação da tabela IV_IB_RenegociacaoProposta")]
public class _20260115160005_Criacao_da_Tabela_RenegociacaoProposta : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoProposta");

    public override void Up()
    {
        // The live check makes reruns harmless, because an existing table is left untouched.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ParcelaId").AsInt32().Nullable()
            .WithColumn("ParcelaDesc").AsString(100).Nullable()
            .WithColumn("ValorParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("DataVencimento").AsDateTime().Nullable()
            .WithColumn("CodigoFormaDePgto").AsString(15).Nullable()
            .WithColumn("GerarBoleto").AsInt32().Nullable()
            .WithColumn("RenegociacaoId").AsInt32().Nullable()
            .WithColumn("NossoNumero").AsString(50).Nullable()
            .WithColumn("NumeroDeControle").AsString(50).Nullable()
            .WithColumn("LancamentoEncargosId").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
