/*
 * Adds two numeric user fields, SegmentoDoBoleto and FormaPagtoBanco, to the SAP bill table OBOE
 * through UserFieldRepository. On SQL Server only, it then fills these and two other user fields
 * for bills in status 'G'. Up must create the fields before AtualizarBoletosExistentes runs,
 * because its updates write those columns. Down removes the two fields but does not restore the
 * values written to the other columns.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using SBO;

    using FluentMigrator;

    using SAPbobsCOM;

    using BancoDeDados;

    [Migration(20160823172030, "Sbo -> Criação do Campos[SegmentoDoBoleto,FormaPagtoBanco] na tabela de Boleto ")]
    public class _20160823172030_Sbo_Criacao_Campo_Usuario_Tabela_Boleto : MigrationSbo
    {

        #region Overrides of Migration

        public override void Up()
        {
            UserFieldRepository.Add(ObterCampoFormaPagamentoBanco());

            UserFieldRepository.Add(ObterCampoSegmentoBoleto());

            AtualizarBoletosExistentes();
        }

        /// <summary>
        /// Builds the definitions again with the same Obter methods, so the delete targets the same
        /// table and field names that Up created.
        /// </summary>
        public override void Down()
        {
            UserFieldRepository.Delete(ObterCampoFormaPagamentoBanco());

            UserFieldRepository.Delete(ObterCampoSegmentoBoleto());
        }

        /// <summary>
        /// Classifies bills in two passes, one for bills with a barcode and one for bills without.
        /// Both passes join the payment contract on U_CodigoDoContrato, so a bill with no matching
        /// contract is left unchanged. The updates also write U_TipoMeioPagamento and U_TipoBoleto,
        /// which this migration does not create, so those fields must already exist on OBOE.
        /// </summary>
        private void AtualizarBoletosExistentes()

        {
            // If the barcode starts with 8, the segment is its second character and the codes are
            // 99, 3 and 2. Otherwise the first three characters are compared with the contract's
            // bank code. For example, barcode 83... gives segment 3 and FormaPagtoBanco 99, while
            // barcode 341... under bank code 341 gives 30, and any other code gives 31.
            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql(@"UPDATE 
                                                    PAG 
                                                SET
                                                    PAG.""U_SegmentoDoBoleto""  = case Substring(PAG.""U_CodigoBarras"", 1,1) when 8 then Substring(PAG.""U_CodigoBarras"", 2,1) else 0 end ,
                                                    PAG.""U_FormaPagtoBanco"" = case Substring(PAG.""U_CodigoBarras"", 1, 1) when 8 then 99 else  case Substring(PAG.""U_CodigoBarras"", 1, 3) when CTR.""CodigoDoBanco"" then 30 else 31 end end,
                                                    PAG.""U_TipoMeioPagamento"" = case Substring(PAG.""U_CodigoBarras"", 1, 1) when 8 then 3 else 1 end,
                                                    PAG.""U_TipoBoleto"" = case Substring(PAG.""U_CodigoBarras"", 1, 1) when 8 then 2 else 1 end
                                                FROM
                                                    OBOE AS PAG
                                                INNER JOIN ""IV_IB_ContratoDePagamento"" AS CTR ON CTR.""Codigo"" = PAG.""U_CodigoDoContrato""
                                                WHERE LTRIM(PAG.""U_CodigoBarras"") IS NOT NULL
                                                AND   PAG.""BoeStatus"" = 'G'");

                // Bills without a barcode get segment 0, TipoBoleto 0 and TipoMeioPagamento 2.
                // FormaPagtoBanco comes from U_TipoTransf: 4 gives 1, 3 gives 3, and any other
                // value, NULL included, gives 41.
                IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Execute.Sql(@"UPDATE 
                                                    PAG
                                                SET
                                                    PAG.""U_SegmentoDoBoleto"" = 0,
                                                    PAG.""U_FormaPagtoBanco"" = case PAG.""U_TipoTransf"" WHEN 4 THEN 1 WHEN 3 THEN 3 ELSE 41 END,
                                                    PAG.""U_TipoBoleto"" = 0,
                                                    PAG.""U_TipoMeioPagamento"" = 2
                                                FROM
                                                    OBOE AS PAG
                                                INNER JOIN ""IV_IB_ContratoDePagamento"" AS CTR ON CTR.""Codigo"" = PAG.""U_CodigoDoContrato""
                                                WHERE LTRIM(PAG.""U_CodigoBarras"") IS NULL
                                                AND   PAG.""BoeStatus"" = 'G' ");
        }

        private static UserField ObterCampoSegmentoBoleto()
        {
            return new UserField
                   {
                       FieldName = "SegmentoDoBoleto",
                       SboTableName = "OBOE",
                       Type = BoFieldTypes.db_Numeric,
                       EditSize = 11,
                       FieldDescription = "Segmento do Boleto"
                   };
        }

        private static UserField ObterCampoFormaPagamentoBanco()
        {
            return new UserField
            {
                FieldName = "FormaPagtoBanco",
                SboTableName = "OBOE",
                Type = BoFieldTypes.db_Numeric,
                EditSize = 11,
                FieldDescription = "Forma de Pagamento No Banco"
            };
        }

        #endregion
    }
}
