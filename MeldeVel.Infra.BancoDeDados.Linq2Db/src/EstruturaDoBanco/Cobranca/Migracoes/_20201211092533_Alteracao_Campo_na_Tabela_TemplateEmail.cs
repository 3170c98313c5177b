/*
 * Widens the custom e-mail message and subject columns of the cobrança TemplateEmail table to 3500
 * and 500 characters, keeping both nullable.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20201211092533, "Alteração do Tamanho dos campos [EmailMensagemCustomizada, EmailAssuntoCustomizado] na tabela TemplateEmail")]
    public class _20201211092533_Alteracao_Campo_na_Tabela_TemplateEmail : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("TemplateEmail");

        public override void Up()
        {
            Alter.Column("EmailMensagemCustomizada").OnTable(_nomeDaTabela).AsString(3500).Nullable();
            Alter.Column("EmailAssuntoCustomizado").OnTable(_nomeDaTabela).AsString(500).Nullable();
        }

        /// <summary>
        /// Down is empty, so rolling back this version leaves the wider columns in place.
        /// </summary>
        public override void Down()
        {
        }
    }
}
