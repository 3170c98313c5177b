/*
 * On HANA only, drops the Formato column of the prefixed ContratoBancarioLayoutBoleto table and
 * adds it back as a BLOB; on other databases Up changes nothing.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    using BancoDeDados;
    using FluentMigrator;

    [Migration(20200124135201, "Alteração do Tipo do campo [Formato] na Tabela ContratoBancarioLayoutBoleto")]
    public class _20200124135201_Alteracao_de_Campo_na_Tabela_ContratoBancarioLayoutBoleto: Migration
    {
        readonly string _nomeDaTabela = "ContratoBancarioLayoutBoleto".PrefixoDaCobranca();

        public override void Up()
        {
            // The column is dropped and re-added rather than altered in place, so any existing
            // Formato values are lost.
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Delete.Column("Formato").FromTable(_nomeDaTabela);

            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Alter.Table(_nomeDaTabela).AddColumn("Formato").AsCustom("BLOB");
        }

        public override void Down()
        {
        }
    }
}
