/*
 * Fills NumeroBoleto in the prefixed DDA table from OVPM with one UPDATE text. That text runs as
 * is on SQL Server, or with its identifier quoting swapped on HANA.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ConstantesDoBancoDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20230313142159, "Preencher Campo [NumeroBoleto] na Tabela de DDA")]
public class _20230313142159_Atualizacao_Campo_NumeroBoleto_Tabela_DDA : Migration
{
    private readonly string _nomeDaTabelaDeDda = PrefixoDeTabela("DDA");

    public override void Up()
    {
        var query = ObterQuery();
        // Every [ and ] becomes a double quote, so [NumeroBoleto] turns into "NumeroBoleto", which
        // is how HANA quotes identifiers.
        var queryHana = query.Replace("[", "\"").Replace("]", "\"");

        // Only the branch that matches the current database executes, so each engine receives
        // exactly one query text.
        IfDatabase(HanaForMigration).Execute.Sql(queryHana);
        IfDatabase(SqlServerForMigration).Execute.Sql(query);
    }

    /// <summary>
    /// Joins DDA rows to OVPM rows where CodigoDoContasAPagar equals DocNum and copies DocEntry
    /// into NumeroBoleto. DDA rows with no match keep their current value.
    /// </summary>
    private string ObterQuery()
        => $"UPDATE dda SET dda.[NumeroBoleto] = CP.[DocEntry] \r\nFROM [OVPM] CP \r\nINNER JOIN [{_nomeDaTabelaDeDda}] dda ON dda.[CodigoDoContasAPagar] = CP.[DocNum]";

    public override void Down()
    {
    }
}
