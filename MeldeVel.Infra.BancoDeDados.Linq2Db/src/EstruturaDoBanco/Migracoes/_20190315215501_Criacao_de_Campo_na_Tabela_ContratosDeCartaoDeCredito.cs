/*
 * Adds the nullable column GerarLcmAgrupadoComprovanteCartao to the prefixed
 * ContratosDeCartaoDeCredito table, and Down drops it again.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190315215501, "Criação do Campo [GerarLcmAgrupadoComprovanteCartao] na Tabela ContratosDeCartaoDeCredito")]
    public class _20190315215501_Criacao_de_Campo_na_Tabela_ContratosDeCartaoDeCredito : Migration
    {
        private readonly string _nomeDaTabela = "ContratosDeCartaoDeCredito".PrefixoDeTabela();
                
        public override void Up()
        {
            // No default value is given, so rows that already exist hold null in the new column.
            Create.Column("GerarLcmAgrupadoComprovanteCartao").OnTable(_nomeDaTabela).AsBool(false).Nullable();
        }

        public override void Down()
        {
            Delete.Column("GerarLcmAgrupadoComprovanteCartao").FromTable(_nomeDaTabela);
        }
    }
}
