/*
 * Copies five boleto classification fields from the SAP bill table OBOE onto the payment rows of
 * open payment orders. Each payment is matched to its bill by ChaveBoleto and BoeKey. Down is
 * empty, so a rollback leaves the copied values in place.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using BancoDeDados;

    using FluentMigrator;

    [Migration(20160825091630, "Atualização dos Campos[SegmentoDoBoleto, FormaDePagamentoBanco] na Tabela IV_IB_PagamentosDaOrdemDePagamento")]
    public class _20160825091630_Atualizacao_Campos_Tabela_PagamentosDaOrdemDePagamento : Migration
    {       
        #region Constantes
        /// <summary>
        /// Compared with OrdemDePagamento.Status; only payments of orders with this status are
        /// updated.
        /// </summary>
        private const int _STATUS_DA_ORDEM_DEPAGAMENTO_ABERTA = 1;
        #endregion
        #region Overrides of Migration

        public override void Up()
        {   
            // A NULL bill field is written as 0, so these columns never receive NULL from this
            // copy. Closed orders keep their values. A fresh database gets the columns later, with
            // no rows to copy.
            if (!Schema.Table("IV_IB_PagamentosDaOrdemDePagamento").Column("TipoDeBoleto").Exists())
                return;

            // The inner joins leave out payments with no matching bill and payments whose order is
            // not open. Only TipoDeBoleto is checked before this runs, so the other four target
            // columns must exist whenever it does.
            Execute.Sql(
                $@"Update Pag SET
                    PAG.""TipoDeBoleto"" = case  when BOL.""U_TipoBoleto"" is null then 0 else BOL.""U_TipoBoleto"" end,
                    PAG.""TipoMeioPagamento"" = case  when BOL.""U_TipoMeioPagamento"" is null then 0 else BOL.""U_TipoMeioPagamento"" end,
                    PAG.""TipoTransf"" = case  when BOL.""U_TipoTransf"" is null then 0 else BOL.""U_TipoTransf"" end,
                    PAG.""SegmentoDoBoleto"" = case  when BOL.""U_SegmentoDoBoleto"" is null then 0 else BOL.""U_SegmentoDoBoleto"" end,
                    PAG.""FormaDePagamentoBanco"" = case  when BOL.""U_FormaPagtoBanco"" is null then 0 else BOL.""U_FormaPagtoBanco"" end
                FROM OBOE BOL
                INNER JOIN ""IV_IB_PagamentosDaOrdemDePagamento""  PAG ON PAG.""ChaveBoleto"" = BOL.""BoeKey""
                INNER JOIN ""IV_IB_OrdemDePagamento"" OP ON  OP.""Codigo"" = PAG.""CodigoDaOrdemDePagamento"" AND OP.""Status"" ={_STATUS_DA_ORDEM_DEPAGAMENTO_ABERTA}");             
        }

        public override void Down()
        {
            
        }

        #endregion
    }
}
