/*
 * Creates the ContractBankLayout table, or adds its missing columns. The table has an integer key,
 * a query flag, query text and two binary layout columns. Up takes one of two paths: if the table
 * exists, each column goes through CriarCampoSeNaoExiste; if not, one Create chain builds the
 * table and IfDatabase blocks add the binary columns. The binary columns are BLOB for
 * HanaForMigration and varbinary(MAX) for SqlServerForMigration. Down drops the table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144205, "Criação da tabela IV_IB_ContractBankLayout")]
public class _20260115144205_Criacao_da_Tabela_ContractBankLayout : Migration
{
    /// <summary>
    /// Up and Down use this one computed name for every statement, and the key constraint name
    /// PK_&lt;name&gt;_ID is built from it.
    /// </summary>
    private readonly String _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContractBankLayout");
    public override void Up()
    {
        if (Schema.Table(this._nomeDaTabela).Exists())
        {
            // The null-conditional chain skips the type and constraint calls whenever
            // CriarCampoSeNaoExiste returns null. This key has no Identity, so this migration sets
            // up no database-generated IDs.
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "ID")?
                .AsInt32()
                .PrimaryKey($"PK_{_nomeDaTabela}_ID")
                .NotNullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "UseQuery")?
                .AsBoolean()
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "Query")?
                .AsString(4000)
                .Nullable();
                     
            // Each binary column is named twice, once per engine target, and each target has its
            // own binary type.
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "Layout", HanaForMigration)?
                .AsCustom("BLOB")
                .Nullable();
            
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "Layout", SqlServerForMigration)?
                .AsCustom("varbinary(MAX)")
                .Nullable();
            
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "LayoutVerso", HanaForMigration)?
                .AsCustom("BLOB")
                .Nullable();
            
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "LayoutVerso", SqlServerForMigration)?
                .AsCustom("varbinary(MAX)")
                .Nullable();
        }
        else
        {
            Create
                .Table(this._nomeDaTabela)
                .WithColumn("ID")
                .AsInt32()
                .PrimaryKey($"PK_{_nomeDaTabela}_ID")
                .NotNullable()
                .WithColumn("UseQuery")
                .AsBoolean()
                .Nullable()
                .WithColumn("Query")
                .AsString(4000)
                .Nullable();

            // The binary types differ by engine, so these columns are added in separate Alter
            // statements after the table is created, and IfDatabase runs each one only for its
            // engine.
            this.IfDatabase(HanaForMigration)
                .Alter.Table(_nomeDaTabela)
                .AddColumn("Layout")
                .AsCustom("BLOB")
                .Nullable()
                .AddColumn("LayoutVerso")
                .AsCustom("BLOB")
                .Nullable();

            this.IfDatabase(SqlServerForMigration)
                .Alter.Table(_nomeDaTabela)
                .AddColumn("Layout")
                .AsCustom("varbinary(MAX)")
                .Nullable()
                .AddColumn("LayoutVerso")
                .AsCustom("varbinary(MAX)")
                .Nullable();
        }
    }

    public override void Down()
    {
        // The existence check lets a rollback finish when the table is already gone; when it
        // exists, the table and all its rows are dropped.
        if (Schema.Table(this._nomeDaTabela).Exists()) Delete.Table(this._nomeDaTabela);
    }
}
