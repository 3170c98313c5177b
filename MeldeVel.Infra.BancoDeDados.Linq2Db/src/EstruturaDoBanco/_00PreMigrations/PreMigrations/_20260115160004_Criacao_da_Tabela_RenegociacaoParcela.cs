/*
 * Adds the renegotiated-installment table when absent and drops it on rollback when present. Each
 * row, keyed by a generated Codigo, stores one installment's dates, amounts and percentages. Its
 * integer references (RenegociacaoId, ContratoId, DocumentoId) carry no declared foreign keys. All
 * columns except the key are nullable, so a row can be inserted with any subset of them.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the renegotiated-installment table on a fresh database, with the columns of its entity but MoedaCodigo and NumeroDeControle, which later migrations add (FormaDePagamento is widened later).
/// </summary>
[Migration(20260115160004, "Criação da tabela IV_IB_RenegociacaoParcela")]
public class _20260115160004_Criacao_da_Tabela_RenegociacaoParcela : Migration
{
    /// <summary>
    /// This one value names the table, the key constraint (PK_, the name, _Codigo) and both
    /// existence checks.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("RenegociacaoParcela");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("FilialId").AsInt32().Nullable()
            .WithColumn("CodigoParceiro").AsString(15).Nullable()
            .WithColumn("NomeParceiro").AsString(100).Nullable()
            .WithColumn("TipoDocumento").AsInt32().Nullable()
            .WithColumn("DocumentoId").AsInt32().Nullable()
            .WithColumn("SerialDaNf").AsInt32().Nullable()
            .WithColumn("ValorParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("ParcelaId").AsInt32().Nullable()
            .WithColumn("DataDocumento").AsDateTime().Nullable()
            .WithColumn("DataVencimento").AsDateTime().Nullable()
            .WithColumn("QuantidadeDiasAtraso").AsInt32().Nullable()
            .WithColumn("ValorTaxa").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorMulta").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorJuros").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorTotal").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorTotalParcela").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorImpostoRetido").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorDesconto").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualTaxa").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualMulta").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualJuros").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualDesconto").AsDecimal(19, 6).Nullable()
            .WithColumn("LinhaDigitavel").AsString(60).Nullable()
            .WithColumn("FormaDePagamento").AsString(15).Nullable()
            .WithColumn("EmpresaId").AsInt32().Nullable()
            .WithColumn("ContratoId").AsInt32().Nullable()
            .WithColumn("NossoNumero").AsString(50).Nullable()
            .WithColumn("RenegociacaoId").AsInt32().Nullable()
            .WithColumn("CodigoVendedor").AsInt32().Nullable()
            .WithColumn("BeneficiarioFinalNome").AsString(100).Nullable();
    }

    public override void Down()
    {
        // Checking first makes the rollback a no-op on a database that never had the table.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
