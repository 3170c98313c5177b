/*
 * Adds a nullable CnpjContribuinte string column of up to 20 characters to
 * PagamentosDaOrdemDePagamento; Down drops it.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20191002155001, "Criação do Campo [CnpjContribuinte] na Tabela PagamentosDaOrdemDePagamento")]
    public class _20191002155001_Criacao_Campo_Tabela_PagamentosDaOrdemDePagamento : Migration
    {
        public override void Up()
        {
            // The size 20 matches the EditSize of the CnpjContribuinte user field added to OBOE in
            // the previous migration.
            Create.Column("CnpjContribuinte")
                .OnTable(_nomeDaTabela)
                .AsString(20)
                .Nullable();
        }
        public override void Down()
        {
            Delete.Column("CnpjContribuinte").FromTable(_nomeDaTabela);
        }
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");
    }
}
