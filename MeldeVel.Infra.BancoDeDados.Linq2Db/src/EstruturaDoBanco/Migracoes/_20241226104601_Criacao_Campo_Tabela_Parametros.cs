/*
 * Adds e-mail settings columns to the prefixed Parametro table: an Int32 EmailTipoEnvio, three
 * 4000-character strings, and a binary EmailAuth2Json whose type is chosen per database. Down
 * drops all five columns.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241226104601, "Criação dos campos [EmailTipoEnvio,EmailAuth2Comunicacao1,EmailAuth2Comunicacao2,EmailAuth2Comunicacao3,EmailAuth2Json] na Tabela [Parametro] Modulo De Pagamentos")]
public class _20241226104601_Criacao_Campo_Tabela_Parametros : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Parametro");

    public override void Up()
    {
        Create.Column("EmailTipoEnvio").OnTable(_nomeDaTabela).AsInt32().Nullable();
        // Each communication column holds up to 4000 characters and is nullable, as is every
        // column in this migration.
        Create.Column("EmailAuth2Comunicacao1").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("EmailAuth2Comunicacao2").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        Create.Column("EmailAuth2Comunicacao3").OnTable(_nomeDaTabela).AsString(4000).Nullable();
        // Only one of these two lines runs for a given database: varbinary(MAX) on SQL Server or
        // BLOB on HANA. On any other database EmailAuth2Json is not created.
        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Create.Column("EmailAuth2Json").OnTable(_nomeDaTabela).AsCustom("varbinary(MAX)").Nullable();
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Create.Column("EmailAuth2Json").OnTable(_nomeDaTabela).AsCustom("BLOB").Nullable();
    }

    public override void Down()
    {
        Delete.Column("EmailTipoEnvio").FromTable(_nomeDaTabela);
        Delete.Column("EmailAuth2Comunicacao1").FromTable(_nomeDaTabela);
        Delete.Column("EmailAuth2Comunicacao2").FromTable(_nomeDaTabela);
        Delete.Column("EmailAuth2Comunicacao3").FromTable(_nomeDaTabela);
        // This drop has no database condition, unlike the create in Up.
        Delete.Column("EmailAuth2Json").FromTable(_nomeDaTabela);
    }
}
