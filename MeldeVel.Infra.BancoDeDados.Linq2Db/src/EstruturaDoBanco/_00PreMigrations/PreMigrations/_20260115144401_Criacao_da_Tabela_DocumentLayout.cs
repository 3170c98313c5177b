/*
 * Makes sure the DocumentLayout table exists with six integer and string columns. Up adds only the
 * missing columns to a table that is already present, or creates the whole table otherwise, and
 * Down drops it if found. Both Up branches must stay in step, column for column.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Criação da tabela IV_IB_DocumentLayout
/// </summary>
[Migration( 20260115144401, "Criação da tabela IV_IB_DocumentLayout" )]
public class _20260115144401_Criacao_da_Tabela_DocumentLayout : Migration
{
    /// <summary>
    /// Computed once per migration instance and used by Up, Down and the primary key name, so all
    /// three refer to the same prefixed table name.
    /// </summary>
    readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela( "DocumentLayout" );

    public override void Up()
    {
        if( Schema.Table( _nomeDaTabela ).Exists() )
        {
            // Each column goes through CriarCampoSeNaoExiste; when it yields null, the
            // null-conditional chain is skipped, so columns already on the table keep their
            // current definition.
            this.CriarCampoSeNaoExiste( _nomeDaTabela, "ID" )?
                .AsInt32().PrimaryKey( $"PK_{_nomeDaTabela}_ID" ).Identity().NotNullable();

            this.CriarCampoSeNaoExiste( _nomeDaTabela, "CompanyID" )?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste( _nomeDaTabela, "ObjectType" )?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste( _nomeDaTabela, "ModelID" )?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste( _nomeDaTabela, "Description" )?
                .AsString( 100 ).Nullable();

            this.CriarCampoSeNaoExiste( _nomeDaTabela, "ReportLayout" )?
                .AsInt32().Nullable();
        }
        else
        {
            Create.Table( _nomeDaTabela )
                .WithColumn( "ID" ).AsInt32().PrimaryKey( $"PK_{_nomeDaTabela}_ID" ).Identity().NotNullable()
                .WithColumn( "CompanyID" ).AsInt32().Nullable()
                .WithColumn( "ObjectType" ).AsInt32().Nullable()
                .WithColumn( "ModelID" ).AsInt32().Nullable()
                .WithColumn( "Description" ).AsString( 100 ).Nullable()
                .WithColumn( "ReportLayout" ).AsInt32().Nullable();
        }
    }

    public override void Down()
    {
        if( Schema.Table( _nomeDaTabela ).Exists() )
        {
            Delete.Table( _nomeDaTabela );
        }
    }
}
