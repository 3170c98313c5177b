/*
 * Schema-change helpers for FluentMigrator migrations. The first pair adds a column to a table
 * only when that column is not already present. The second set picks a boolean column type, using
 * TINYINT when the target is Hana and the standard boolean type otherwise.
 */
using FluentMigrator;
using FluentMigrator.Builders.Alter.Table;
using FluentMigrator.Builders.Create.Column;
using FluentMigrator.Builders.Create.Table;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco
{
    public static class ExtencoesParaMigration
    {
        /// <summary>
        /// Checks the live schema first and returns null when the column already exists. Callers
        /// must null-check (for example with ?.) before chaining a type such as AsBool; otherwise
        /// they get the usual AddColumn builder.
        /// </summary>
        public static IAlterTableColumnAsTypeSyntax? CriarCampoSeNaoExiste(this Migration migration, string nomeDaTabela, string campo)
        {
            if (migration.Schema.Table(nomeDaTabela).Column(campo).Exists()) return null;
            return migration.Alter.Table(nomeDaTabela).AddColumn(campo);
        }

        /// <summary>
        /// Same existence check, but the add is wrapped in IfDatabase(databaseType). The column is
        /// only created when the migration runs against that database type.
        /// </summary>
        public static IAlterTableColumnAsTypeSyntax? CriarCampoSeNaoExiste(this Migration migration, string nomeDaTabela, string campo, string databaseType)
        {
            if (migration.Schema.Table(nomeDaTabela).Column(campo).Exists()) return null;
            return migration.IfDatabase(databaseType).Alter.Table(nomeDaTabela).AddColumn(campo);
        }
    }


    public static class FluentMigratorExtensions
    {
        /// <summary>
        /// With ehHana true the column becomes TINYINT; false (the default) keeps AsBoolean. The
        /// three overloads apply the same rule to the create-column, create-table and alter-table
        /// builders.
        /// </summary>
        public static ICreateColumnOptionSyntax AsBool(this ICreateColumnAsTypeOrInSchemaSyntax column, bool ehHana = false)
        {
            return ehHana ? column.AsCustom("TINYINT") : column.AsBoolean();
        }

        public static ICreateTableColumnOptionOrWithColumnSyntax AsBool(this ICreateTableColumnAsTypeSyntax column, bool ehHana = false)
        {
            return ehHana ? column.AsCustom("TINYINT") : column.AsBoolean();
        }

        public static IAlterTableColumnOptionOrAddColumnOrAlterColumnSyntax AsBool(this IAlterTableColumnAsTypeSyntax column, bool ehHana = false)
        {
            return ehHana ? column.AsCustom("TINYINT") : column.AsBoolean();
        }
    }
}
