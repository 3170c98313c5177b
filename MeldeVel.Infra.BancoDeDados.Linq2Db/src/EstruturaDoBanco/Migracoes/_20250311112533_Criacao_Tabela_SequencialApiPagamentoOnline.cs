/*
 * Creates the SequencialApiPagamentoOnline table, which stores one sequence number for each API
 * key and bank. Down drops the table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(version: 20250311112533, TransactionBehavior.Default, description: "Criacação da Tabela [SequencialApiPagamentoOnline]")]
    public class _20250311112533_Criacao_Tabela_SequencialApiPagamentoOnline : Migration
    {
        private static readonly string NomeDaTabela = "SequencialApiPagamentoOnline".PrefixoDeTabela();

        public override void Down()
        {
            // The existence check lets rollback succeed even when the table is already gone.
            if (Schema.Table(NomeDaTabela).Exists())
            {
                Delete.Table(NomeDaTabela);
            }
        }

        public override void Up()
        {
            // Codigo is an identity primary key with an explicit constraint name. ChaveApi is
            // Unicode text of up to 4000 characters, and Banco is ANSI text of up to 5 characters.
            Create.Table(NomeDaTabela)
                .WithColumn("Codigo").AsInt32().Identity().PrimaryKey("PK_" + NomeDaTabela + "_Codigo")
                .WithColumn("ChaveApi").AsString(4000)  
                .WithColumn("Banco").AsAnsiString(5)
                .WithColumn("Sequencial").AsInt32();
        }
    }
}
