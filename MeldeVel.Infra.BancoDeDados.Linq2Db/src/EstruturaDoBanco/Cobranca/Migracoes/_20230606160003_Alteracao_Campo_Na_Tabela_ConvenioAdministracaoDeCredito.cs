/*
 * Changes DataInativacao in ConvenioAdministracaoDeCredito from the DateTime type it was created
 * with to a nullable string of up to 30 characters. Down is empty, so rollback keeps the string
 * type.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230606160003, TransactionBehavior.Default, "Alteração da Tabela ConvenioAdministracaoDeCredito")]
    public class _20230606160003_Alteracao_Campo_Na_Tabela_ConvenioAdministracaoDeCredito : Migration
    {
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConvenioAdministracaoDeCredito");

        public override void Up()
        {
            Alter.Table(_nomeDaTabela)
                .AlterColumn("DataInativacao").AsString(30).Nullable();
        }

        public override void Down() { }
    }
}
