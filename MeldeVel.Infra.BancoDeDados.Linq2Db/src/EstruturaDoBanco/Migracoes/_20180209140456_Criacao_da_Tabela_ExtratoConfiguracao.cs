/*
 * Creates the prefixed ExtratoConfiguracao table, and drops it on rollback. The table has an
 * integer identity key, and every other column is nullable: text columns for the bank code, bank
 * name, layout, return directory and file filter, plus boolean flags for service processing,
 * automatic reconciliation, history concatenation and the default choice.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20180209140456L, "Criação da Tabela ExtratoConfiguracao")]
    public class _20180209140456_Criacao_da_Tabela_ExtratoConfiguracao : Migration
    {
        /// <summary>
        /// The prefixed name is also used to build the primary key constraint name, for example PK_
        /// followed by the prefixed table name.
        /// </summary>
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracao");

        public override void Up()
        {
            // Only Id is non-nullable, because it is the primary key and the database fills it.
            // Every other column accepts null, so readers must handle missing values.
            Create.
                Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela).Identity()
                .WithColumn("BancoCodigo").AsString(10).Nullable()
                .WithColumn("BancoNome").AsString(100).Nullable()
                .WithColumn("Layout").AsString(100).Nullable()
                .WithColumn("ProcessarPeloServico")
                    .AsBool(false).Nullable()
                .WithColumn("ConciliacaoAutomatica")
                    .AsBool(false).Nullable()
                .WithColumn("DiretorioRetorno").AsString(200).Nullable()
                .WithColumn("FiltroParaArquivo").AsString(100).Nullable()
                .WithColumn("ConcatenarHistoricoComNrDocumentoNoRetorno")
                    .AsBool(false).Nullable()
                .WithColumn("DefinirComoPadrao")
                    .AsBool(false).Nullable();
        }

        /// <summary>
        /// Dropping the table discards all of its rows.
        /// </summary>
        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
