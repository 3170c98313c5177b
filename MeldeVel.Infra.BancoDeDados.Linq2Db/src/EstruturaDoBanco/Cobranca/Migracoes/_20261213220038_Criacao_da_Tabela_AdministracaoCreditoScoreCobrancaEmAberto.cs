/*
 * Builds the AdministracaoCreditoScoreCobrancaEmAberto table under the billing prefix and drops it
 * on rollback, checking for the table in both directions. Each row carries document, installment,
 * partner and payment references plus dates and a balance. All columns except the identity Codigo
 * accept null.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Creates the credit-score open receivables table on a fresh database, with the columns of its entity (no migration
/// creates it).
/// </summary>
[Migration(20261213220038, "Criação da tabela IV_IB_AdministracaoCreditoScoreCobrancaEmAberto")]
public class _20261213220038_Criacao_da_Tabela_AdministracaoCreditoScoreCobrancaEmAberto : Migration
{
    /// <summary>
    /// The prefixed name is computed once per instance, so Up and Down agree on the target table.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScoreCobrancaEmAberto");

    public override void Up()
    {
        // If the table already exists, Up leaves it as it is, including any difference in its
        // columns.
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("ScoreCodigo").AsInt32().Nullable()
            .WithColumn("FilialId").AsInt32().Nullable()
            .WithColumn("DocumentoId").AsInt32().Nullable()
            .WithColumn("TipoDocumento").AsInt32().Nullable()
            .WithColumn("SerieDoDocumento").AsInt32().Nullable()
            .WithColumn("ParceiroCodigo").AsString(254).Nullable()
            .WithColumn("ParceiroNome").AsString(254).Nullable()
            .WithColumn("ParcelaId").AsInt32().Nullable()
            .WithColumn("DataDocumento").AsDateTime().Nullable()
            .WithColumn("DataVencimento").AsDateTime().Nullable()
            .WithColumn("DataDaBaixa").AsDateTime().Nullable()
            .WithColumn("FormaDePagamento").AsString(254).Nullable()
            .WithColumn("ContratoId").AsInt32().Nullable()
            .WithColumn("NossoNumero").AsString(254).Nullable()
            .WithColumn("SaldoParcela").AsDecimal(19, 6).Nullable();
    }

    public override void Down()
    {
        // The existence check lets Down run on a database that lacks the table.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
