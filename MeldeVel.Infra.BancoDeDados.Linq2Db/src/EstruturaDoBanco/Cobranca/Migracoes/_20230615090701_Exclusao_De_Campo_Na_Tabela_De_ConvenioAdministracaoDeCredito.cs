/*
 * Deletes the SequenciaRemessa, NomeDoArquivoDeRemessa and DiretorioParaRemessa columns, together
 * with their data, from the ConvenioAdministracaoDeCredito table, whose name is built by
 * PrefixoDaCobranca.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230615090701, "Exclusao dos Campos [SequenciaRemessa], [NomeDoArquivoDeRemessa] e [DiretorioParaRemessa] na Tabela ConvenioAdministracaoDeCredito")]
    public class _20230615090701_Exclusao_De_Campo_Na_Tabela_De_ConvenioAdministracaoDeCredito : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ConvenioAdministracaoDeCredito");

        public override void Up()
        {
            // Version 20230615091001 adds columns with these three names to
            // ConvenioAdministracaoDeCreditoLayout and runs after this one. Neither migration
            // moves the values, so the new columns start empty.
            Delete
                .Column("SequenciaRemessa")
                .FromTable(_nomeDaTabela);

            Delete
                .Column("NomeDoArquivoDeRemessa")
                .FromTable(_nomeDaTabela);

            Delete
                .Column("DiretorioParaRemessa")
                .FromTable(_nomeDaTabela);
        }

        public override void Down()
        {
            /// Não implementado. Migration "somente para frente"
        }
    }
}
