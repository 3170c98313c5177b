/*
 * Adds a nullable 100-character ANSI string column, HashArquivo, to the RetornoDeOrdemDePagamento
 * table and drops it on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220121122129L, "Criação do Campo [HashArquivo] na tabela RetornoDeOrdemDePagamento")]
    public class _20220121122129_Criacao_Campo_na_Tabela_RetornoDeOrdemDePagamento : Migration
    {
        private readonly string _nomeDaTabela =
            ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("RetornoDeOrdemDePagamento");

        public override void Up()
        {
            // The column is nullable, so existing rows receive no value when it is added.
            Create.Column("HashArquivo").OnTable(_nomeDaTabela).AsAnsiString(100)
                .Nullable();
        }

        public override void Down()
        {
            Delete.Column("HashArquivo").FromTable(_nomeDaTabela);
        }
    }
}
