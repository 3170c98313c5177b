/*
 * Defines a FluentMigrator migration that brings the ParameterBillOfExchange table to one set of
 * columns, whether or not the table already exists. Up checks the schema first. An existing table
 * gets each column added through CriarCampoSeNaoExiste, and a missing one is built in a single
 * Create.Table chain with the same definitions, so both branches must be kept in step. Down drops
 * the table only when it is present.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// FluentMigrator applies Up in ascending version order, so this runs just before the
/// ParameterObjectCode migration, which is numbered one higher.
/// </summary>
[Migration(20260115144406, "Criação da tabela IV_IB_ParameterBillOfExchange")]
public class _20260115144406_Criacao_da_Tabela_ParameterBillOfExchange : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ParameterBillOfExchange");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            #region -> Hora de alterar a tabela
            #region -> ID
            // The ?. chain configures the column only when CriarCampoSeNaoExiste returns a
            // builder; on a null return, the type, key and identity calls are all skipped.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable();
            #endregion

            #region -> Computer
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Computer")?.AsString(100).Nullable();
            #endregion

            #region -> CompanyID
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "CompanyID")?.AsInt32().Nullable();
            #endregion

            #region -> PayMethodCod
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "PayMethodCod")?.AsString(100).Nullable();
            #endregion

            #region -> Date
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Date")?.AsDateTime().Nullable();
            #endregion

            #region -> UserName
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "UserName")?.AsString(100).Nullable();
            #endregion

            #endregion
        }
        else
        {
            Create.Table(_nomeDaTabela)
             #region -> Campos
             .WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
             .WithColumn("Computer").AsString(100).Nullable()
             .WithColumn("CompanyID").AsInt32().Nullable()
             .WithColumn("PayMethodCod").AsString(100).Nullable()
             .WithColumn("Date").AsDateTime().Nullable()
             .WithColumn("UserName").AsString(100).Nullable()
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
