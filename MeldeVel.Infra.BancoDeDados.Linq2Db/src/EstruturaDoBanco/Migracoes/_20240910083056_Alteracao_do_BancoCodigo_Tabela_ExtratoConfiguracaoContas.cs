/*
 * Changes BancoCodigo in the table PrefixoDeTabela builds from ExtratoConfiguracaoContas to a
 * nullable string of length 5.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes

{
    [Migration(20240910083056, "Alteração do campo BancoCodigo na Tabela ExtratoConfiguracaoContas")]
    public class _20240910083056_Alteracao_do_BancoCodigo_Tabela_ExtratoConfiguracaoContas : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoContas");
        public override void Up()
        {
            // AlterColumn restates the whole column definition, so type, length and nullability
            // are all given together here.
            Alter.Table(_nomeDaTabela).AlterColumn("BancoCodigo").AsString(5).Nullable();
        }

        public override void Down()
        {
            
        }
    }
}
