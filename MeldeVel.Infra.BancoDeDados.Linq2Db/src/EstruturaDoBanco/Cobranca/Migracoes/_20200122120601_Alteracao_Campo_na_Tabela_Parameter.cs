/*
 * Widens UserName on the prefixed Parameter table to a nullable string of 100 characters, matching
 * the ParameterBillOfExchange change, and Down leaves it unchanged.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    using BancoDeDados;
    using FluentMigrator;

    [Migration(20200122120601, "Alteração do Tamanho do campo na tabela Parameter")]
    public class _20200122120601_Alteracao_Campo_na_Tabela_Parameter : Migration
    {
        readonly string _nomeDaTabela = "Parameter".PrefixoDaCobranca();

        public override void Up()
        {
            Alter.Column("UserName").OnTable(_nomeDaTabela).AsString(100).Nullable();
        }

        public override void Down()
        {
        }
    }
}
