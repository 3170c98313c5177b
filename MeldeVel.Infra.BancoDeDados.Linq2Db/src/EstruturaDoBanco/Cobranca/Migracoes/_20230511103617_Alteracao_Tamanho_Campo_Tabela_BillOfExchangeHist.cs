/*
 * Widens the JsonEnviadoNaApi column of BillOfExchangeHist to a nullable string with no small
 * fixed length. Down is empty, so rolling back this version changes no schema.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230511103617, TransactionBehavior.Default, "Alteração do Tamanho do campo [JsonEnviadoNaApi] na tabela BillOfExchangeHist")]
    public class _20230511103617_Alteracao_Tamanho_Campo_Tabela_BillOfExchangeHist : Migration
    {
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BillOfExchangeHist");

        public override void Up()
        {
            Alter.Column("JsonEnviadoNaApi")
                .OnTable(_nomeDaTabela)
                .AsString(int.MaxValue)
                .Nullable();
        }

        public override void Down() { }
    }
}
