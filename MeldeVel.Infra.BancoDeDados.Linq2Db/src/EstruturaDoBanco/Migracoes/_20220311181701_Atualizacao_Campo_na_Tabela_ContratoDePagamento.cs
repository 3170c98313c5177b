/*
 * Carries the old ValidarInscricaoTitularNoBanco flag into TipoValidacaoInscricaoTitularNoBanco on
 * ContratoDePagamento, setting the new column to '1' wherever the old one is '1'.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220311181701, "Atualização do Campo [TipoValidacaoInscricaoTitularNoBanco] na tabela ContratoDePagamento")]
    public class _20220311181701_Atualizacao_Campo_na_Tabela_ContratoDePagamento : Migration
    {
        /// <summary>
        /// This field is static because the initializer of the instance field _sqlUpdate reads it,
        /// and C# field initializers may reference only static members.
        /// </summary>
        private static readonly string NomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");
        private readonly string _sqlUpdate = $"UPDATE \"{NomeDaTabela}\" SET \"TipoValidacaoInscricaoTitularNoBanco\" = '1' WHERE \"ValidarInscricaoTitularNoBanco\"  = '1'";

        public override void Up()
        {
            // A fresh database never had ValidarInscricaoTitularNoBanco (no mapping reads it):
            // nothing to carry over.
            if (!Schema.Table(NomeDaTabela).Column("ValidarInscricaoTitularNoBanco").Exists())
                return;

            // The same statement is registered under both the SQL Server guard and the HANA guard,
            // so a provider matching neither runs nothing.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql(_sqlUpdate);
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Execute.Sql(_sqlUpdate);
        }

        /// <summary>
        /// Rollback leaves the copied values in place.
        /// </summary>
        public override void Down() { }
    }
}
