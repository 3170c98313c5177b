/*
 * Up checks for the table and returns before creating it when it is already present. Down removes
 * the table only when it is found. Both use the name computed once in the field.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the cheque-custody occurrence table on a fresh database, with the columns of its entity
/// (no migration creates it).
/// </summary>
[Migration(20260115160030, "Criação da tabela IV_IB_CustodiaDeChequeOcorrencia")]
public class _20260115160030_Criacao_da_Tabela_CustodiaDeChequeOcorrencia : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CustodiaDeChequeOcorrencia");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Codigo is an identity key that the database assigns. The constraint is named PK_ plus
        // the table name plus _Codigo. Ocorrencia and UsuarioProcesso hold up to 254 characters.
        // NumeroCheque, StatusId, CustodiaDeChequeId and RemessaId are nullable integers with no
        // foreign key declared, so a row may point to ids that do not exist.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("Ocorrencia").AsString(254).Nullable()
            .WithColumn("UsuarioProcesso").AsString(254).Nullable()
            .WithColumn("DataProcesso").AsDateTime().Nullable()
            .WithColumn("NumeroCheque").AsInt32().Nullable()
            .WithColumn("StatusId").AsInt32().Nullable()
            .WithColumn("CustodiaDeChequeId").AsInt32().Nullable()
            .WithColumn("RemessaId").AsInt32().Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
