/*
 * Up creates the table only when it is absent, and Down drops it only when it exists, so both can
 * be rerun safely. The two methods share the field-held name.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the cheque-custody return entry table on a fresh database, with the columns of its
/// entity (no migration creates it).
/// </summary>
[Migration(20260115160028, "Criação da tabela IV_IB_CustodiaDeChequeRetornoLancamento")]
public class _20260115160028_Criacao_da_Tabela_CustodiaDeChequeRetornoLancamento : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CustodiaDeChequeRetornoLancamento");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // TotalDebito and TotalCredito are decimal(19, 6): a total of 1500.25 is kept as
        // 1500.250000, and the integer part can have at most 13 digits. RetornoId and
        // LancamentoContabilId are nullable integers with no foreign key declared. Codigo is an
        // identity key whose constraint is named PK_ plus the table name plus _Codigo.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("RetornoId").AsInt32().Nullable()
            .WithColumn("LancamentoContabilId").AsInt32().Nullable()
            .WithColumn("TotalDebito").AsDecimal(19, 6).Nullable()
            .WithColumn("TotalCredito").AsDecimal(19, 6).Nullable()
            .WithColumn("DataLancamento").AsDateTime().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
