/*
 * Creates the ContractBankLicense table, or adds its missing columns. The table has an identity
 * key, nullable integer, text and boolean columns, and one binary column,
 * PropriedadeDaLicencaJson. Up takes the same two paths as the layout migration: on an existing
 * table each column goes through CriarCampoSeNaoExiste; otherwise a single Create chain builds the
 * table and IfDatabase blocks add the binary column. The binary column is BLOB for
 * HanaForMigration and varbinary(MAX) for SqlServerForMigration. Its version number is one higher
 * than the layout migration's, so FluentMigrator runs it right after that one. Down drops the
 * table when it exists.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144206, "Criação da tabela IV_IB_ContractBankLicense")]
public class _20260115144206_Criacao_da_Tabela_ContractBankLicense : Migration
{
    /// <summary>
    /// Up and Down use this computed name for every statement, and the key constraint name
    /// PK_&lt;name&gt;_ID is built from it.
    /// </summary>
    private readonly String _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContractBankLicense");
    public override void Up()
    {
        if (Schema.Table(this._nomeDaTabela).Exists())
        {
            // Identity makes the database generate ID values. Whenever CriarCampoSeNaoExiste
            // returns null, the null-conditional chain applies none of these calls, so an ID
            // column that was already there keeps its own settings.
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "ID")?
                .AsInt32()
                .PrimaryKey($"PK_{_nomeDaTabela}_ID")
                .Identity()
                .NotNullable();
   
            // ContractBankId, ArquiveId and ModeId are plain nullable integers; no foreign keys
            // are declared, so the database does not check these values against other tables.
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "ContractBankId")?
                .AsInt32()
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "ArquiveId")?
                .AsInt32()
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "ModeId")?
                .AsInt32()
                .Nullable();
   
            // The text lengths here (100, 50, 10, 10, 20, 200, 60, 50) must match the Create chain
            // below. If they don't, a table created fresh differs from one that was completed
            // column by column.
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "OtherInfo1")?
                .AsString(100)
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "Branch")?
                .AsString(50)
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "BankCode")?
                .AsString(10)
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "WalletCode")?
                .AsString(10)
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "SourceBank")?
                .AsBoolean()
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "LayoutRemessa")?
                .AsString(20)
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "CarteiraNome")?
                .AsString(200)
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "SacadorAvalista")?
                .AsString(60)
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "CnpjCpfSacador")?
                .AsString(50)
                .Nullable();
   
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "OrigemDaLicenca")?
                .AsInt32()
                .Nullable();

            // The binary JSON column is named once per engine target, and each target has its own
            // binary type.
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "PropriedadeDaLicencaJson", HanaForMigration)?
                .AsCustom("BLOB")
                .Nullable();
            
            this.CriarCampoSeNaoExiste(this._nomeDaTabela, "PropriedadeDaLicencaJson", SqlServerForMigration)?
                .AsCustom("varbinary(MAX)")
                .Nullable();
            
        }
        else
        {
            // The fresh-table path declares the same non-binary columns, with the same types and
            // sizes, as the existing-table branch. It leaves out the binary column because that
            // type depends on the engine.
            Create
                .Table(this._nomeDaTabela)
                .WithColumn("ID")
                .AsInt32()
                .PrimaryKey($"PK_{_nomeDaTabela}_ID")
                .Identity()
                .NotNullable()
                .WithColumn("ContractBankId")
                .AsInt32()
                .Nullable()
                .WithColumn("ArquiveId")
                .AsInt32()
                .Nullable()
                .WithColumn("ModeId")
                .AsInt32()
                .Nullable()
                .WithColumn("OtherInfo1")
                .AsString(100)
                .Nullable()
                .WithColumn("Branch")
                .AsString(50)
                .Nullable()
                .WithColumn("BankCode")
                .AsString(10)
                .Nullable()
                .WithColumn("WalletCode")
                .AsString(10)
                .Nullable()
                .WithColumn("SourceBank")
                .AsBoolean()
                .Nullable()
                .WithColumn("LayoutRemessa")
                .AsString(20)
                .Nullable()
                .WithColumn("CarteiraNome")
                .AsString(200)
                .Nullable()
                .WithColumn("SacadorAvalista")
                .AsString(60)
                .Nullable()
                .WithColumn("CnpjCpfSacador")
                .AsString(50)
                .Nullable()
                .WithColumn("OrigemDaLicenca")
                .AsInt32()
                .Nullable();

            // IfDatabase runs each Alter only for its own engine, so the binary column is added
            // after the table exists.
            this.IfDatabase(HanaForMigration)
                .Alter.Table(_nomeDaTabela)
                .AddColumn("PropriedadeDaLicencaJson")
                .AsCustom("BLOB")
                .Nullable();
            
            this.IfDatabase(SqlServerForMigration)
                .Alter.Table(_nomeDaTabela)
                .AddColumn("PropriedadeDaLicencaJson")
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
