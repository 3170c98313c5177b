/*
 * Applies the same pattern to DocumentLayoutParameter: Up either adds missing columns to an
 * existing table or creates it with the full column set, and Down drops it when present. The table
 * pairs three 100-character text columns with three nullable boolean IsSet columns. The two Up
 * branches declare them identically and must be edited together.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Criação da tabela IV_IB_DocumentLayoutParameter
/// </summary>
[Migration( 20260115144402, "Criação da tabela IV_IB_DocumentLayoutParameter" )]
public class _20260115144402_Criacao_da_Tabela_DocumentLayoutParameter : Migration
{
    readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela( "DocumentLayoutParameter" );

    public override void Up()
    {
        // Checking for the table first lets the migration run against a database where it already
        // exists, possibly with only some of these columns; the missing ones are then added one at
        // a time.
        if( Schema.Table( _nomeDaTabela ).Exists() )
        {
            this.CriarCampoSeNaoExiste( _nomeDaTabela, "ID" )?
                .AsInt32().PrimaryKey( $"PK_{_nomeDaTabela}_ID" ).Identity().NotNullable();

            this.CriarCampoSeNaoExiste( _nomeDaTabela, "CompanyDb" )?
                .AsString( 100 ).Nullable();

            this.CriarCampoSeNaoExiste( _nomeDaTabela, "DocEntry" )?
                .AsString( 100 ).Nullable();

            this.CriarCampoSeNaoExiste( _nomeDaTabela, "DocType" )?
                .AsString( 100 ).Nullable();

            this.CriarCampoSeNaoExiste( _nomeDaTabela, "IsSetCompanyDb" )?
                .AsBoolean().Nullable();

            this.CriarCampoSeNaoExiste( _nomeDaTabela, "IsSetDocEntry" )?
                .AsBoolean().Nullable();

            this.CriarCampoSeNaoExiste( _nomeDaTabela, "IsSetDocType" )?
                .AsBoolean().Nullable();
        }
        else
        {
            Create.Table( _nomeDaTabela )
                .WithColumn( "ID" ).AsInt32().PrimaryKey( $"PK_{_nomeDaTabela}_ID" ).Identity().NotNullable()
                .WithColumn( "CompanyDb" ).AsString( 100 ).Nullable()
                .WithColumn( "DocEntry" ).AsString( 100 ).Nullable()
                .WithColumn( "DocType" ).AsString( 100 ).Nullable()
                .WithColumn( "IsSetCompanyDb" ).AsBoolean().Nullable()
                .WithColumn( "IsSetDocEntry" ).AsBoolean().Nullable()
                .WithColumn( "IsSetDocType" ).AsBoolean().Nullable();
        }
    }

    public override void Down()
    {
        // Guarded so that rolling back when the table is absent does nothing instead of failing on
        // the drop.
        if( Schema.Table( _nomeDaTabela ).Exists() )
        {
            Delete.Table( _nomeDaTabela );
        }
    }
}
