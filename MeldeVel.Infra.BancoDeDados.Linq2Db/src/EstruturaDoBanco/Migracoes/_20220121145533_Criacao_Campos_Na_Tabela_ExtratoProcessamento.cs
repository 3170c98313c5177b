/*
 * Adds HashArquivo, a nullable ANSI string of up to 100 characters, to the ExtratoProcessamento
 * table and removes it again on rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220121145533L, "Criação do Campo [HashArquivo] na tabela ExtratoProcessamento")]
    public class _20220121145533_Criacao_Campos_Na_Tabela_ExtratoProcessamento : Migration
    {
        private readonly string _nomeDaTabela =
            ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamento");

        public override void Up()
        {
            // This is the same column definition as HashArquivo in RetornoDeOrdemDePagamento, and
            // existing rows are left without a value.
            Create.Column("HashArquivo").OnTable(_nomeDaTabela).AsAnsiString(100)
                .Nullable();
        }

        public override void Down()
        {
            Delete.Column("HashArquivo").FromTable(_nomeDaTabela);
        }
    }
}
