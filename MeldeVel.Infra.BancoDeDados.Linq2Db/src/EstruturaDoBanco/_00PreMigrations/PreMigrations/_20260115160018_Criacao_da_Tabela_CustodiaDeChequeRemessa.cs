/*
 * Up and Down both act on the table name held in the field, which is computed once per instance,
 * so both always reach the same table. Up returns before creating anything when the table already
 * exists, so running it again changes nothing. Down drops the table only when it is present, so it
 * does not fail when the table is missing.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Creates the cheque-custody remittance table on a fresh database, with the columns of its entity
/// (no migration creates it).
/// </summary>
[Migration(20260115160018, "Criação da tabela IV_IB_CustodiaDeChequeRemessa")]
public class _20260115160018_Criacao_da_Tabela_CustodiaDeChequeRemessa : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CustodiaDeChequeRemessa");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            return;

        // Codigo is an identity key that the database fills on insert, and its constraint is named
        // PK_ plus the table name plus _Codigo. Every other column accepts null, and text values
        // must fit in 254 characters.
        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Codigo").Identity().NotNullable()
            .WithColumn("Descricao").AsString(254).Nullable()
            .WithColumn("Data").AsDateTime().Nullable()
            .WithColumn("ContratoId").AsInt32().Nullable()
            .WithColumn("Status").AsInt32().Nullable()
            .WithColumn("Usuario").AsString(254).Nullable()
            .WithColumn("SequenciaRemessa").AsInt32().Nullable()
            .WithColumn("AgenciaEntrega").AsString(254).Nullable();
    }

    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
