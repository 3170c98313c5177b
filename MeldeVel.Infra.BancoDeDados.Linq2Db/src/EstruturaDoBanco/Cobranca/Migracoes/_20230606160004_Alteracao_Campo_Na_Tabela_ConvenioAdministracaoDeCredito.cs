/*
 * Changes Convenio in ConvenioAdministracaoDeCredito from its original integer type to a nullable
 * string of up to 20 characters. Down is empty, so rollback leaves the string type in place.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230606160004, TransactionBehavior.Default, "Alteração do campo Convenio de inteiro para string da Tabela ConvenioAdministracaoDeCredito")]
    public class _20230606160004_Alteracao_Campo_Na_Tabela_ConvenioAdministracaoDeCredito : Migration
    {
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConvenioAdministracaoDeCredito");

        public override void Up()
        {
            Alter.Table(_nomeDaTabela)
                .AlterColumn("Convenio").AsString(20).Nullable();
        }

        public override void Down() { }
    }
}
