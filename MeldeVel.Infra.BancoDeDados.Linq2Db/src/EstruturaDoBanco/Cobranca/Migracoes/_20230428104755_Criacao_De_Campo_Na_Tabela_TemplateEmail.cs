/*
 * Adds an integer column TipoDeEnvio to the TemplateEmail table, whose name comes from
 * PrefixoDaCobranca, and removes the column again on rollback.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    /// <summary>
    /// FluentMigrator applies migrations in ascending order of this version number and records it
    /// once applied, so the number must stay unique.
    /// </summary>
    [Migration(20230428104755, TransactionBehavior.Default, "Criação de campo [TipoDeEnvio] na tabela [TemplateEmail]")]
    public class _20230428104755_Criacao_De_Campo_Na_Tabela_TemplateEmail : Migration
    {
        public readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("TemplateEmail");

        public override void Up()
        {
            Alter.Table(_nomeDaTabela)
                .AddColumn("TipoDeEnvio").AsInt32().WithDefaultValue(0);
        }

        public override void Down()
        {
            Delete.Column("TipoDeEnvio")
                .FromTable(_nomeDaTabela);
        }
    }
}
