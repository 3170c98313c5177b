/*
 * Rebuilds the payment-entry table by renaming the current table to a copy, adding
 * CodigoContasPagar to that copy, creating a new table with an identity key under the old name and
 * inserting every row of the copy into it. Up checks the schema first, so a database that already
 * holds the copy is not renamed a second time. The insert lists every column except Codigo. The
 * copied rows therefore get new Codigo values from the identity. The copy is left in place for
 * 20231204134259 to drop.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20231204130730, "Recriação da Tabela [LancamentoPagamento]")]
public class _20231204130730_Recriacao_da_tabela_de_Lancamento_Pagamento : Migration
{
    /// <summary>
    /// Prefixed name shared by the rename, the create and both existence checks.
    /// </summary>
    private static readonly string LancamentoPagamento =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("LancamentoPagamento");

    public override void Up()
    {
        // The copy is the table of 20230316150258 moved aside with CodigoContasPagar added; where no
        // earlier step has made it (a fresh database), it is made here first.
        var copia = $"Temple_{LancamentoPagamento}";
        // Exists queries the database while Up runs, but Rename, Alter and Create are only queued
        // and are applied after Up returns.
        var semCopia = !Schema.Table(copia).Exists();
        if (semCopia)
        {
            Rename.Table(LancamentoPagamento).To(copia);
            Alter.Table(copia).AddColumn("CodigoContasPagar").AsInt32().Nullable();
        }

        // When the rename was just queued, the existence check would still find the old table, so
        // semCopia forces the create; otherwise the table is created only if it is missing.
        if (semCopia || !Schema.Table(LancamentoPagamento).Exists())
        {
            Create.Table(LancamentoPagamento)
                .WithColumn("Codigo").AsInt32().PrimaryKey($"PK_{LancamentoPagamento}_Codigo").Identity()
                .WithColumn("CodigoRetorno").AsInt32().Nullable()
                .WithColumn("CodigoParcela").AsInt32().Nullable()
                .WithColumn("IdLancamentoContabil").AsInt32().Nullable()
                .WithColumn("TipoLancamento").AsString(20).Nullable()
                .WithColumn("NumeroDocumento").AsInt32().Nullable()
                .WithColumn("NumeroPagamento").AsInt32().Nullable()
                .WithColumn("NumeroParceiro").AsString(200).Nullable()
                .WithColumn("NomeParceiro").AsString(500).Nullable()
                .WithColumn("CodigoDaFilial").AsInt32().Nullable()
                .WithColumn("Observacao").AsString(4000).Nullable()
                .WithColumn("CodigoContasPagar").AsInt32().Nullable();
        }

        // Queued after the create, so the target table exists by the time the rows are copied.
        Execute.Sql(QueryMigracaoDados);
    }

    private string QueryMigracaoDados
    {
        get
        {
            // Table names are written out in full here rather than built from LancamentoPagamento.
            // Codigo is not in either list, so three copied rows into a fresh table get identity
            // values 1, 2 and 3, whatever codes they had before.
            return @"INSERT INTO ""IV_IB_LancamentoPagamento""
                                                (""CodigoRetorno"",
                                                ""CodigoParcela"",
                                                ""IdLancamentoContabil"",
                                                ""TipoLancamento"",
                                                ""NumeroDocumento"",
                                                ""NumeroPagamento"",
                                                ""NumeroParceiro"",
                                                ""NomeParceiro"",
                                                ""CodigoDaFilial"",
                                                ""Observacao"",
                                                ""CodigoContasPagar"")
                                                SELECT ""CodigoRetorno"",
                                                ""CodigoParcela"",
                                                ""IdLancamentoContabil"",
                                                ""TipoLancamento"",
                                                ""NumeroDocumento"",
                                                ""NumeroPagamento"",
                                                ""NumeroParceiro"",
                                                ""NomeParceiro"",
                                                ""CodigoDaFilial"",
                                                ""Observacao"",
                                                ""CodigoContasPagar""
                                                FROM ""Temple_IV_IB_LancamentoPagamento""";
        }
    }

    /// <summary>
    /// Empty, so rolling back changes nothing in the database.
    /// </summary>
    public override void Down()
    {
    }
}
