/*
 * Brings the RemittanceBillOfExchange table to a fixed shape: an identity integer primary key ID
 * plus nullable integer, date-time, decimal and 100-character string columns. If the table is
 * missing, Up creates it in one statement. If it exists, Up sends each column through the same
 * helper guarded by ?., so any column the helper returns null for is left untouched. Down drops
 * the table only when it exists.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144410, "Criação da tabela IV_IB_RemittanceBillOfExchange")]
public class _20260115144410_Criacao_da_Tabela_RemittanceBillOfExchange : Migration
{
    /// <summary>
    /// The name is computed once per instance from PrefixoDeTabela and shared by Up and Down, so
    /// both address the same table; the primary key constraint name is built from it as "PK_" +
    /// table name + "_ID".
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("RemittanceBillOfExchange");

    public override void Up()
    {
        var tabelaExiste = Schema.Table(_nomeDaTabela).Exists();

        if (tabelaExiste)
        {
            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")?
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .Identity()
                .NotNullable();

            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "RemittanceID")?
                .AsInt32()
                .Nullable();

            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "BillOfExchange")?
                .AsInt32()
                .Nullable();

            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "CancelBoeStatus")?
                .AsInt32()
                .Nullable();

            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "BoeDueDate")?
                .AsDateTime()
                .Nullable();

            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "BoeInstallmentValue")?
                .AsDecimal()
                .Nullable();

            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "DescontoComissionadoValor")?
                .AsDecimal()
                .Nullable();

            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "DescontoComissionadoPercentual")?
                .AsDecimal()
                .Nullable();

            // Only the string column has an explicit length, 100, which must stay equal to the one
            // in Create.Table below so both branches yield the same schema.
            ExtencoesParaMigration
                .CriarCampoSeNaoExiste(this, _nomeDaTabela, "NumeroNfse")?
                .AsString(100)
                .Nullable();
        }
        else
        {
            // Runs only when the table is absent, so every column is created together with the
            // table; keep this list in step with the per-column calls above.
            Create.Table(_nomeDaTabela)
                .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
                .WithColumn("RemittanceID").AsInt32().Nullable()
                .WithColumn("BillOfExchange").AsInt32().Nullable()
                .WithColumn("CancelBoeStatus").AsInt32().Nullable()
                .WithColumn("BoeDueDate").AsDateTime().Nullable()
                .WithColumn("BoeInstallmentValue").AsDecimal().Nullable()
                .WithColumn("DescontoComissionadoValor").AsDecimal().Nullable()
                .WithColumn("DescontoComissionadoPercentual").AsDecimal().Nullable()
                .WithColumn("NumeroNfse").AsString(100).Nullable();
        }
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
