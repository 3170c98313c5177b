/*
 * Creates the prefixed ExtratoConfiguracaoCategoria table, whose rows hold a category code and
 * description, integer settings, an accounting account with its description, a project and five
 * dimension codes. Down drops the table. The key is an integer identity, and every other column is
 * nullable.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20180209141142L, "Criação da Tabela Extrato Configuracao Categoria")]
    public class _20180209141142_Criacao_da_Tabela_ExtratoConfiguracaoCategoria : Migration
    {
        /// <summary>
        /// The prefix is applied once, so the table name and the primary key name built from it
        /// stay consistent.
        /// </summary>
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoCategoria");

        public override void Up()
        {
            // ConfiguracaoId is a plain nullable integer, and no foreign key is declared for it
            // here. The five dimension columns and Projeto share a length of 20, so longer values
            // are rejected or truncated by the database.
            Create.
                Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela).Identity()
                .WithColumn("ConfiguracaoId").AsInt32().Nullable()
                .WithColumn("CategoriaCodigo").AsString(10).Nullable()
                .WithColumn("CategoriaDescricao").AsString(100).Nullable()
                .WithColumn("TipoOperacao").AsInt32().Nullable()
                .WithColumn("OrigemContaContabil").AsInt32().Nullable()
                .WithColumn("ContaContabil").AsString(50).Nullable()
                .WithColumn("ContaContabilDescricao").AsString(100).Nullable()
                .WithColumn("TipoLancamento").AsInt32().Nullable()
                .WithColumn("CriterioDeConcilicao").AsInt32().Nullable()
                .WithColumn("Projeto").AsString(20).Nullable()
                .WithColumn("Dimensao1").AsString(20).Nullable()
                .WithColumn("Dimensao2").AsString(20).Nullable()
                .WithColumn("Dimensao3").AsString(20).Nullable()
                .WithColumn("Dimensao4").AsString(20).Nullable()
                .WithColumn("Dimensao5").AsString(20).Nullable();
        }

        /// <summary>
        /// Drops the table along with all of its category rows.
        /// </summary>
        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
