/*
 * Adds a nullable string column ContaOperacao to the ContratoDePagamento table; Down drops it.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190919151601, "Criação do Campo [OperacaoConta] na Tabela ContratoDePagamento")]
    public class _20190919151601_Criacao_de_Campo_na_Tabela_ContratoDePagamento : Migration
    {
        public override void Up()
        {
            // AsString is called without a size, so the length comes from FluentMigrator's default
            // for the target database rather than from this code.
            Create.Column("ContaOperacao")
                  .OnTable(_nomeDaTabela)
                    .AsString()
                    .Nullable();
        }

        public override void Down()
        {
            Delete.Column("ContaOperacao").FromTable(_nomeDaTabela);
        }

        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");
    }
}
