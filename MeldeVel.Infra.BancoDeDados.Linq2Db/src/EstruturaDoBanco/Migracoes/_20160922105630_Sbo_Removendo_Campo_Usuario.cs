/*
 * Removes the DataDaTransf date user field from the SAP bill table OBOE; Down is empty, so the
 * field and its data are not recreated.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using SBO;

    using SAPbobsCOM;

    using FluentMigrator;

    [Migration(20160922105630, "Removendo Campo de Usuário na Tabela OBOE do SAP")]
    public class _20160922105630_Sbo_Removendo_Campo_Usuario : MigrationSbo
    {
        #region Overrides of Migration

        public override void Up()
        {
            RemoveUserField(ObterCampoDataTransf());
        }

        public override void Down()
        {
           
        }

        #endregion

        #region [Metodos privados]

        /// <summary>
        /// Builds the definition passed to RemoveUserField, naming the field and its table, OBOE.
        /// </summary>
        private UserField ObterCampoDataTransf()
        {
            return new UserField
            {
                FieldName = "DataDaTransf",
                SboTableName = "OBOE",
                Type = BoFieldTypes.db_Date,
                EditSize = 18,
                FieldDescription = "Data da transferência",
            };
        }
        #endregion
    }
}
