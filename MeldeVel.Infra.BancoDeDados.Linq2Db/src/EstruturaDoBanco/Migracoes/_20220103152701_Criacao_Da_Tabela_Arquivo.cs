/*
 * Creates a prefixed table of stored files with a name, a timestamp, a type and binary content,
 * and drops the table on rollback. The size of the binary column is chosen from the connected
 * database type before the table is built.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220103152701, "Criação da Tabela Arquivo")]
    public class _20220103152701_Criacao_Da_Tabela_Arquivo : Migration
    {
        private readonly string _nomeDaTabela = "Arquivo".PrefixoDeTabela();

        public override void Up()
        {
            var tiposDeConexao = this.ResolveParaDb<ITiposDeConexaoComBancoDeDados>();

            // On a Hana connection IsHana() is true, so Conteudo is created as binary of length
            // 5000. On any other connection the length passed is int.MaxValue (2147483647).
            int tamanhoMaximoBinario = tiposDeConexao.IsHana() ? 5000 : int.MaxValue;

            // Conteudo is nullable like the other non-key columns, so a row can record a file's
            // metadata without its bytes.
            Create.Table(_nomeDaTabela)
                .WithColumn("Id")
                .AsInt32()
                .PrimaryKey($"PK_{_nomeDaTabela}_Id")
                .Identity()
                .WithColumn("Nome")
                .AsString(300)
                .Nullable()
                .WithColumn("Data")
                .AsDateTime()
                .Nullable()
                .WithColumn("Tipo")
                .AsString(50)
                .Nullable()
                .WithColumn("Conteudo")
                .AsBinary(tamanhoMaximoBinario)
                .Nullable()
                ;
        }

        public override void Down()
        {
            // Dropping the table discards the content of every stored file.
            Delete.Table(_nomeDaTabela);
        }
    }
}
