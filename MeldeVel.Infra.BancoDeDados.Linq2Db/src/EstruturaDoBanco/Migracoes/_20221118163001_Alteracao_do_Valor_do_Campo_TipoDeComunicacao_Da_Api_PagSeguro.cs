/*
 * Sets TipoDeComunicacao to '2' on the prefixed ConsolidadorDeCartao row whose Codigo is '022'.
 * The same UPDATE runs on SQL Server and HANA, and Down changes nothing.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
[Migration(20221118163001, "ajuste no valor do campo de tipo de comunicação de web service SOAP para web service REST")]
public class _20221118163001_Alteracao_do_Valor_do_Campo_TipoDeComunicacao_Da_Api_PagSeguro : Migration
{
    private readonly string _nomeDaTabela = "ConsolidadorDeCartao".PrefixoDeTabela();

    public override void Up()
    {
        // Identifiers are double-quoted and both values are string literals. Rows with any other
        // Codigo are untouched, and if no row matches, nothing changes.
        var UpdateSql = $"UPDATE \"{_nomeDaTabela}\" SET \"TipoDeComunicacao\" = '2' WHERE \"Codigo\" = '022'";

        IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql(UpdateSql);
        IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql(UpdateSql);
    }

    public override void Down()
    {

    }
}
