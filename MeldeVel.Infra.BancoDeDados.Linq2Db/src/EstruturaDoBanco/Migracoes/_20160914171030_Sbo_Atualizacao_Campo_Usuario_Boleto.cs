/*
 * Redefines the SAP user field SituacaoDoBoleto on OBOE as a mandatory alphanumeric field limited
 * to seven codes, with "1" as the default. Down is empty, so the previous definition is not
 * restored.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using SBO;

    using SAPbobsCOM;

    using System.Collections.Generic;

    using FluentMigrator;

    [Migration(20160914171030, "Atualização do Campo[SituacaoDoBoleto] da Tabela [OBOE] do SAP")]
    public class _20160914171030_Sbo_Atualizacao_Campo_Usuario_Boleto : MigrationSbo
    {
        #region Overrides of Migration

        public override void Up()
        {
            UpdateUserField(ObterCampoSituacaoDoBoleto());            
        }

        public override void Down()
        {
           
        }

        #endregion

        #region [Metodos privados]

        /// <summary>
        /// Codes are stored as the strings "1" to "7". Code 7 is the value that 20160914171130
        /// writes to U_SituacaoDoBoleto for bills linked to an open payment order. A new bill with
        /// no value given takes "1", labelled Gerado.
        /// </summary>
        private static UserField ObterCampoSituacaoDoBoleto()
        {
            return new UserField
            {
                FieldName = "SituacaoDoBoleto",
                SboTableName = "OBOE",
                Type = BoFieldTypes.db_Alpha,
                EditSize = 11,
                FieldDescription = "Situação boleto",
                ValidValues = new Dictionary<string, string>
                {
                    {"1", "Gerado"},
                    {"2", "Remessa"},
                    {"3", "Agendado"},
                    {"4", "Rejeitado"},
                    {"5", "Liquidado"},
                    {"6", "Cancelado"},
                    {"7", "Vinculado"}
                },
                Mandatory = BoYesNoEnum.tYES,
                DefaultValue = "1"
            };
        }

        #endregion
    }
}
