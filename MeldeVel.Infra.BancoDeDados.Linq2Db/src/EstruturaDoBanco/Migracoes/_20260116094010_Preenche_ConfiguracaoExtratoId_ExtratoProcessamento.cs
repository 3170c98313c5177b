/*
 * Backfills ExtratoProcessamento.ConfiguracaoExtratoId from ExtratoConfiguracao by matching
 * BancoCodigo, with one SQL text per database engine, and clears the column again on Down.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260116094010, "Preenche o campo [ConfiguracaoExtratoId] na tabela [ExtratoProcessamento] com base no BancoCodigo")]
public class _20260116094010_Preenche_ConfiguracaoExtratoId_ExtratoProcessamento : Migration
{
    private readonly string _tabelaExtratoProcessamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamento");
    private readonly string _tabelaExtratoConfiguracao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracao");

    public override void Up()
    {
        // IfDatabase runs each statement only on its own engine, because the two dialects differ
        // in identifier quoting and in UPDATE...FROM syntax.
        IfDatabase(ConstantesDoBancoDados.HanaForMigration)
            .Execute.Sql(ObterQueryHana());

        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
            .Execute.Sql(ObterQuerySqlServer());
    }

    private string ObterQueryHana()
    {
        // Only rows that are still null get a value, and the inner join leaves rows with no
        // matching BancoCodigo null. For example, a row with BancoCodigo 1 takes the Id of the
        // configuration whose BancoCodigo is 1.
        return $"\r\n            UPDATE \"{_tabelaExtratoProcessamento}\" EP\r\n            SET \"ConfiguracaoExtratoId\" = EC.\"Id\"\r\n            FROM \"{_tabelaExtratoProcessamento}\" EP\r\n            INNER JOIN \"{_tabelaExtratoConfiguracao}\" EC\r\n                ON EC.\"BancoCodigo\" = EP.\"BancoCodigo\"\r\n            WHERE EP.\"ConfiguracaoExtratoId\" IS NULL";
    }

    private string ObterQuerySqlServer()
    {
        return $"\r\n                UPDATE EP\r\n                SET EP.ConfiguracaoExtratoId = EC.Id\r\n                FROM [{_tabelaExtratoProcessamento}] EP\r\n                INNER JOIN [{_tabelaExtratoConfiguracao}] EC\r\n                    ON EC.BancoCodigo = EP.BancoCodigo\r\n                WHERE EP.ConfiguracaoExtratoId IS NULL";
    }

    public override void Down()
    {
        // Sets ConfiguracaoExtratoId to null on every row of the table.
        Execute.Sql($"\r\n            UPDATE \"{_tabelaExtratoProcessamento}\"\r\n            SET \"ConfiguracaoExtratoId\" = NULL");
    }
}
