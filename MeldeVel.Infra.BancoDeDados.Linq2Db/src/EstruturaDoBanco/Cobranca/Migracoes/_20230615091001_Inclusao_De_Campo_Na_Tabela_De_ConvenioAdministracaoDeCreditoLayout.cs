/*
 * Adds three nullable columns to ConvenioAdministracaoDeCreditoLayout: SequenciaRemessa as a
 * 32-bit integer, NomeDoArquivoDeRemessa as a string of up to 100 characters, and
 * DiretorioParaRemessa as a string of up to 300.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230615091001, "Inclusão dos Campos [SequenciaRemessa], [NomeDoArquivoDeRemessa] e [DiretorioParaRemessa] na Tabela ConvenioAdministracaoDeCreditoLayout")]
    public class _20230615091001_Inclusao_De_Campo_Na_Tabela_De_ConvenioAdministracaoDeCreditoLayout : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ConvenioAdministracaoDeCreditoLayout");

        public override void Up()
        {
            // Each column gets its own Alter expression. Because they are nullable, rows already
            // in the table need no value.
            Alter.Table(_nomeDaTabela).
                AddColumn("SequenciaRemessa").
                AsInt32().
                Nullable()
                ;

            Alter.Table(_nomeDaTabela).
                AddColumn("NomeDoArquivoDeRemessa").
                AsString(100).
                Nullable()
                ;

            Alter.Table(_nomeDaTabela).
                AddColumn("DiretorioParaRemessa").
                AsString(300).
                Nullable()
                ;
        }

        /// <summary>
        /// A rollback past this version leaves all three columns in the table.
        /// </summary>
        public override void Down()
        {
            /// Não implementado. Migration "somente para frente"
        }
    }
}
