/*
 * Adds the renegotiation header table when absent and drops it on rollback when present. Each row
 * is keyed by a generated Codigo and holds totals and percentages. References such as DocumentoId,
 * StatusId and ReconciliacaoId are plain integer columns with no declared foreign keys, so the
 * database itself does not check that they exist.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the renegotiation table on a fresh database, with the columns of its entity but AplicarDiaFixo, which a later migration adds.
/// </summary>
[Migration(20260115160003, "Criação da tabela IV_IB_Renegociacao")]
public class _20260115160003_Criacao_da_Tabela_Renegociacao : Migration
{
    /// <summary>
    /// Evaluated per instance with the charging prefix helper. Up, Down and the primary key name
    /// (PK_, the name, _Codigo) all read it.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("Renegociacao");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("FilialId").AsInt32().Nullable()
            .WithColumn("EmpresaId").AsInt32().Nullable()
            .WithColumn("CodigoParceiro").AsString(15).Nullable()
            .WithColumn("NomeParceiro").AsString(100).Nullable()
            .WithColumn("Data").AsDateTime().Nullable()
            .WithColumn("DataVencimentoProposta").AsDateTime().Nullable()
            .WithColumn("FormaDePagamento").AsString(25).Nullable()
            .WithColumn("DocumentoId").AsInt32().Nullable()
            .WithColumn("ValorTotalParcelas").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorTotalRenegociado").AsDecimal(19, 6).Nullable()
            .WithColumn("QuantidadeParcela").AsInt32().Nullable()
            .WithColumn("PercentualTaxa").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualMulta").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualJuros").AsDecimal(19, 6).Nullable()
            .WithColumn("PercentualDesconto").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorTotalTaxa").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorTotalMulta").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorTotalJuros").AsDecimal(19, 6).Nullable()
            .WithColumn("ValorTotalDesconto").AsDecimal(19, 6).Nullable()
            .WithColumn("Observacao").AsString(254).Nullable()
            .WithColumn("StatusId").AsInt32().Nullable()
            .WithColumn("QuantidadeAssinaturas").AsInt32().Nullable()
            .WithColumn("CodigoContaAReceber").AsInt32().Nullable()
            .WithColumn("ReconciliacaoId").AsInt32().Nullable()
            .WithColumn("DiasIntervaloParcela").AsInt32().Nullable()
            .WithColumn("FormaDePagamentoProposta").AsString(25).Nullable()
            .WithColumn("Comentario").AsString(254).Nullable()
            .WithColumn("CodigoVendedor").AsInt32().Nullable()
            .WithColumn("ContaControle").AsString(15).Nullable()
            .WithColumn("ContaControleNome").AsString(100).Nullable();
    }

    public override void Down()
    {
        // Dropping the table removes every renegotiation row with it. The existence check keeps a
        // second rollback from failing.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
