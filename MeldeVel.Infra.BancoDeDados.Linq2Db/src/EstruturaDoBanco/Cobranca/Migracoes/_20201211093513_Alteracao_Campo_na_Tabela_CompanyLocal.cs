/*
 * Widens MessageCustom to 3500 and SubjectCustom to 500 characters on the cobrança CompanyLocal
 * table, keeping both nullable.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20201211093513, "Alteração do Tamanho dos campos [MessageCustom, SubjectCustom] na tabela CompanyLocal")]
    public class _20201211093513_Alteracao_Campo_na_Tabela_CompanyLocal : Migration
    {
        public readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CompanyLocal");

        public override void Up()
        {
            Alter.Column("MessageCustom").OnTable(_nomeDaTabela).AsString(3500).Nullable();
            Alter.Column("SubjectCustom").OnTable(_nomeDaTabela).AsString(500).Nullable();
        }

        /// <summary>
        /// Rollback makes no schema change, so the columns keep their new sizes.
        /// </summary>
        public override void Down()
        {
        }
    }
}
