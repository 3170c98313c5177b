/*
 * Defines a FluentMigrator migration for the ParameterObjectCode table using the same
 * check-then-alter-or-create pattern. Up reads the schema to choose between adding columns one at
 * a time to an existing table and creating the whole table at once. Down drops the table only when
 * it exists, so rolling back when the table is already gone issues no delete.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144407, "Criação da tabela IV_IB_ParameterObjectCode")]
public class _20260115144407_Criacao_da_Tabela_ParameterObjectCode : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ParameterObjectCode");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            #region -> Hora de alterar a tabela
            #region -> ID
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable();
            #endregion

            #region -> ParameterID
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ParameterID")?.AsInt32().Nullable();
            #endregion

            #region -> ObjectCode
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ObjectCode")?.AsInt32().Nullable();
            #endregion

            #region -> ObjectName
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ObjectName")?.AsString(100).Nullable();
            #endregion

            #endregion
        }
        else
        {
            // These column definitions must match the existing-table branch above, or a database
            // that went through that branch ends up shaped differently from a freshly created one.
            Create.Table(_nomeDaTabela)
             #region -> Campos
             .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
             .WithColumn("ParameterID").AsInt32().Nullable()
             .WithColumn("ObjectCode").AsInt32().Nullable()
             .WithColumn("ObjectName").AsString(100).Nullable()
             #endregion
             ;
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
