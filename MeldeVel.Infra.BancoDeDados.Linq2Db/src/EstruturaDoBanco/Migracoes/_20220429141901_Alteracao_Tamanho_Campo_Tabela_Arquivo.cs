/*
 * On HANA only, replaces the Conteudo column of the Arquivo table, named through
 * PrefixoDaCobranca, with a BLOB column. Other databases are untouched, and rollback does nothing.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220429141901, "Alteração do Tipo do campo [Conteudo] na Tabela Arquivo")]
    public class _20220429141901_Alteracao_Tamanho_Campo_Tabela_Arquivo : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("Arquivo");

        public override void Up()
        {
            // The column is dropped before it is re-added under the same name, so any content
            // stored in it is lost.
            IfDatabase(ConstantesDoBancoDados.HanaForMigration).Delete.Column("Conteudo").FromTable(_nomeDaTabela);

            IfDatabase(ConstantesDoBancoDados.HanaForMigration)
                .Alter.Table(_nomeDaTabela)
                    .AddColumn("Conteudo").AsCustom("BLOB");
        }

        public override void Down() { }
    }
}
