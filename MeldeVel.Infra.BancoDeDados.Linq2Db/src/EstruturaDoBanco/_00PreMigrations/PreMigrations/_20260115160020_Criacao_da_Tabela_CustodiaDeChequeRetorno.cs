/*
 * Up creates the table only when it is absent and returns at once when it already exists. Down
 * drops the table only when it is found. Both methods use the same field-held name, so a run that
 * creates the table can later be rolled back from that same name.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the cheque-custody return table on a fresh database, with the columns of its entity (no
/// migration creates it).
/// </summary>
[Migration(20260115160020, "Criação da tabela IV_IB_CustodiaDeChequeRetorno")]
public class _20260115160020_Criacao_da_Tabela_CustodiaDeChequeRetorno : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CustodiaDeChequeRetorno");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // DataArquivo and DataArquivoRetorno are separate nullable timestamps. ErroProcessamento
        // is a nullable boolean, so a row can hold true, false or no value at all. Codigo is an
        // identity key whose constraint is named PK_ plus the table name plus _Codigo.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("Status").AsInt32().Nullable()
            .WithColumn("ContratoId").AsInt32().Nullable()
            .WithColumn("Descricao").AsString(254).Nullable()
            .WithColumn("DataArquivo").AsDateTime().Nullable()
            .WithColumn("DataArquivoRetorno").AsDateTime().Nullable()
            .WithColumn("ErroProcessamento").AsBoolean().Nullable()
            .WithColumn("UsuarioProcesso").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
