/*
 * Applies the same drop and re-add of Formato on ContratoBancarioLayoutBoleto for SQL Server, as a
 * nullable nvarchar(max). FluentMigrator runs it after the HANA change because it orders
 * migrations by their attribute numbers.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    using BancoDeDados;
    using FluentMigrator;

    [Migration(20200306080901, "Alteração do Tipo do campo [Formato] na Tabela ContratoBancarioLayoutBoleto para SqlServer")]
    public class _20200306080901_Alteracao_de_Campo_na_Tabela_ContratoBancarioLayoutBoleto : Migration
    {
        readonly string _nomeDaTabela = "ContratoBancarioLayoutBoleto".PrefixoDaCobranca();

        public override void Up()
        {
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Delete.Column("Formato").FromTable(_nomeDaTabela);

            // Nullable lets the column be added to a table that already has rows, since no default
            // value is given.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Alter.Table(_nomeDaTabela).AddColumn("Formato").AsCustom("nvarchar(max)").Nullable();
        }

        public override void Down()
        {
        }
    }
}
