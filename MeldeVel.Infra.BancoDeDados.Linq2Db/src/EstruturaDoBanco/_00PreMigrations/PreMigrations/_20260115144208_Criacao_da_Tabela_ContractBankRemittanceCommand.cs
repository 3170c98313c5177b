/*
 * Brings the remittance-command table of a contract bank to its expected layout, whatever state
 * the database is in. Up first checks whether the table exists. If it does, Up goes column by
 * column through CriarCampoSeNaoExiste; if not, Up builds the table in one Create.Table chain.
 * Both branches list the same nine columns with the same types and nullability, so either path
 * ends with the same layout. Down drops the table when it is present.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144208, "Criação da tabela IV_IB_ContractBankRemittanceCommand")]
public class _20260115144208_Criacao_da_Tabela_ContractBankRemittanceCommand : Migration
{
    /// <summary>
    /// Computed once per migration instance and shared by Up and Down, so both act on the same
    /// table name, and the primary key is named "PK_" followed by that name.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContractBankRemittanceCommand");
    
    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // Because of the null-conditional, when the helper returns null every setting on this
            // line is skipped: type, primary key, identity and nullability.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_"+_nomeDaTabela+"_ID").Identity().NotNullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContractBankID")?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Code")?.AsString(3).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Description")?.AsString(100).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChangeFieldCommand")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiscountComissionCommand")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "AbatementChange")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ProcessamentoAutomatico")?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "InclusaoDeProtestoNegativacao")?.AsBoolean().Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("ID").AsInt32().PrimaryKey("PK_"+_nomeDaTabela+"_ID").Identity().NotNullable()
                .WithColumn("ContractBankID").AsInt32().Nullable()
                .WithColumn("Code").AsString(3).Nullable()
                .WithColumn("Description").AsString(100).Nullable()
                .WithColumn("ChangeFieldCommand").AsBoolean().Nullable()
                .WithColumn("DiscountComissionCommand").AsBoolean().Nullable()
                .WithColumn("AbatementChange").AsBoolean().Nullable()
                .WithColumn("ProcessamentoAutomatico").AsBoolean().Nullable()
                .WithColumn("InclusaoDeProtestoNegativacao").AsBoolean().Nullable()
                ;
        }
        
    }
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // Drops the whole table, including columns and rows that existed before Up ran, since
            // Up may have found the table already in place.
            Delete.Table( _nomeDaTabela);
        }
    }
}
