/*
 * Replaces the EmailAuth2Json column of the Parametro table with a large binary column, using a
 * per-provider type. On SQL Server the new column is AsBinary(int.MaxValue), and on HANA it is a
 * custom BLOB. The column is dropped and then recreated rather than altered, so any values it held
 * before this migration are discarded.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(version: 20241231115701, TransactionBehavior.Default, description: "Alteração do tipo do campo [EmailAuth2Json] na Tabela [Parametro] Modulo De Pagamentos")]
    public class _20241231115701_Alteracao_do_tipo_do_Campo_EmailAuth2Json_na_Tabela_Parametros : Migration
    {
        public override void Up()
        {
            // Each IfDatabase call runs only on the matching provider. The drop has to come before
            // the create because the new column reuses the same name.
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Delete.Column("EmailAuth2Json").FromTable(_nomeDaTabela);
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Delete.Column("EmailAuth2Json").FromTable(_nomeDaTabela);

            // Nullable lets existing rows take the new column without a value.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Create.Column("EmailAuth2Json").OnTable(_nomeDaTabela).AsBinary(int.MaxValue).Nullable();
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Create.Column("EmailAuth2Json").OnTable(_nomeDaTabela).AsCustom("BLOB").Nullable();
        }

        public override void Down()
        {

        }

        private readonly string _nomeDaTabela = "Parametro".PrefixoDeTabela();
    }
}
