/*
 * Adds the Vinculado OP situation, code 7, to the boleto situation lookup table. On SQL Server
 * only, it then marks generated bills tied to an open payment order with that code. Up inserts the
 * lookup row before running the update. Down deletes the row again but leaves the situation values
 * written to OBOE unchanged.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using BancoDeDados;

    using System.Collections.Generic;

    using FluentMigrator;

    [Migration(20160914171130, "Criação da Nova Situação [Vinculado] de Boleto de Pagamento")]
    public class _20160914171130_Criacao_Nova_Situacao_Boleto_Pagamento : Migration
    {
        /// <summary>
        /// Matches OrdemDePagamento.Status for an open order and fills placeholder {0} of the
        /// update.
        /// </summary>
        private const int StatusOrdemPagamentoAberto = 1;
        /// <summary>
        /// Used both as the lookup row's key and as the value written to U_SituacaoDoBoleto, which
        /// keeps the two in step. It matches code "7" in the valid values set by 20160914171030.
        /// </summary>
        private const int SituacaoBoletoVinculadoOp = 7;

        internal readonly static string TabelaDeBoletoSituacao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BoletoSituacao");
        internal readonly static string TabelaDeOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OrdemDePagamento");
        internal readonly static string TabelaPagamentoDaOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");

        /// <summary>
        /// Both Up and Down read this dictionary, so any entry added here is inserted by Up and
        /// removed by Down.
        /// </summary>
        private readonly Dictionary<int, string> _situacoes = new Dictionary<int, string>
                                                              {
                                                                  {
                                                                      SituacaoBoletoVinculadoOp, "Vinculado OP"
                                                                  }
                                                              };

        #region Overrides of Migration

        public override void Up()
        {
            foreach (var situacao in _situacoes)
            {
                Insert.IntoTable(TabelaDeBoletoSituacao).Row(new {Codigo = situacao.Key, Descricao = situacao.Value});
            }

            // Sets code 7 on every OBOE row in status 'G' that has at least one payment row with
            // ChaveBoleto equal to its BoeKey under an order with Status 1. Bills linked only to
            // orders in other statuses keep their situation. Identifiers are unquoted and
            // qualified with the dbo schema, and the call is limited to SQL Server.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql(string.Format(@"UPDATE 
                                                                                      dbo.OBOE
                                                                                    SET
                                                                                      U_SituacaoDoBoleto = {1}
                                                                                    WHERE EXISTS(SELECT
                                                                                                   1
                                                                                                 FROM
                                                                                                   dbo.{2} PAG,
                                                                                                   dbo.{3} OP
                                                                                                 WHERE PAG.ChaveBoleto = BoeKey
                                                                                    AND OP.Codigo = PAG.CodigoDaOrdemDePagamento
                                                                                    AND OP.Status ={0})
                                                                                    AND BoeStatus ='G'
                                                                                 ", StatusOrdemPagamentoAberto,
                                                                                 SituacaoBoletoVinculadoOp,
                                                                                 TabelaPagamentoDaOrdemDePagamento,
                                                                                 TabelaDeOrdemDePagamento
                            ));
        }

        public override void Down()
        {
            foreach (var situacao in _situacoes)
            {
                // Deletes by matching both Codigo and Descricao, so the row is removed only while
                // its description is still Vinculado OP.
                Delete.FromTable(TabelaDeBoletoSituacao).Row(new { Codigo = situacao.Key, Descricao = situacao.Value });
            }
        }

        #endregion
    }
}
