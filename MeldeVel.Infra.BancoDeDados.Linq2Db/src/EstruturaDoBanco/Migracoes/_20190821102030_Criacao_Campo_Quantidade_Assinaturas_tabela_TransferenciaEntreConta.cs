/*
 * Adds a nullable integer column QuantidadeAssinaturas to TransferenciaEntreConta, checking the
 * live schema first in both directions.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190821102030, "Criacao campo [QuantidadeAssinaturas] Tabela TransferenciaEntreConta")]
    public class _20190821102030_Criacao_Campo_Quantidade_Assinaturas_tabela_TransferenciaEntreConta : Migration
    {
        public override void Up()
        {
            // The check queries the live schema when Up runs, so a column already present is left
            // alone and the migration still succeeds.
            if (!Schema.Table(_nomeDaTabela).Column("QuantidadeAssinaturas").Exists())
                Alter.Table(_nomeDaTabela).AddColumn("QuantidadeAssinaturas").AsInt32().Nullable();
        }

        public override void Down()
        {
            // Down likewise skips the delete when the column is absent.
            if (Schema.Table(_nomeDaTabela).Column("QuantidadeAssinaturas").Exists())
            {
                Delete.Column("QuantidadeAssinaturas").FromTable(_nomeDaTabela);
            }
        }

        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("TransferenciaEntreConta");
    }
}
