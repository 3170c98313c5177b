/*
 * Widens UserName and PayMethodCod on the prefixed ParameterBillOfExchange table to nullable
 * strings of 100 characters, and Down leaves them as they are.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    using BancoDeDados;
    using FluentMigrator;

    [Migration(20200122120501, "Alteração do Tamanho do campo na tabela ParameterBillOfExchange")]
    public class _20200122120501_Alteracao_Campo_na_Tabela_ParameterBillOfExchange : Migration
    {
        readonly string _nomeDaTabela = "ParameterBillOfExchange".PrefixoDaCobranca();

        public override void Up()
        {
            // Alter.Column restates the whole column definition, so its type, length and
            // nullability all appear here.
            Alter.Column("UserName").OnTable(_nomeDaTabela).AsString(100).Nullable();
            Alter.Column("PayMethodCod").OnTable(_nomeDaTabela).AsString(100).Nullable();

        }

        public override void Down()
        {
        }
    }
}
