/*
 * Adds a nullable string column NomeDoTerceiro of up to 100 characters to
 * PagamentosDaOrdemDePagamento; Down drops it.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190902092001, "Criação do Campo [NomeDoTerceiro] na Tabela PagamentosDaOrdemDePagamento")]
    public class _20190902092001_Criacao_Campo_Tabela_PagamentosDaOrdemDePagamento : Migration
    {
        public override void Up()
        {
            // Create.Column has no existence check, so Up fails if the column is already there;
            // AsString asks for a Unicode type, NVARCHAR(100) on SQL Server.
            Create.Column("NomeDoTerceiro")
               .OnTable(_nomeDaTabela)
               .AsString(100)
               .Nullable();
        }
        public override void Down()
        {
            Delete.Column("NomeDoTerceiro").FromTable(_nomeDaTabela);
        }
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");
    }
}
