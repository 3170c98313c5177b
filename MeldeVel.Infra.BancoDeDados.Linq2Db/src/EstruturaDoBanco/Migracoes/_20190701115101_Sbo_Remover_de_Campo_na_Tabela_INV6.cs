/*
 * Removes the SAP Business One user-defined field IB_Contrato from table INV6 by passing a full
 * field descriptor to UserFieldRepository.Delete.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190701115101, "Remover o Campo [U_IB_Contrato] na Tabela INV6")]
    public class _20190701115101_Sbo_Remover_de_Campo_na_Tabela_INV6 : MigrationSbo
    {
        public override void Up()
        {
            UserFieldRepository.Delete(GetUserFieldContrato());
        }

        private UserField GetUserFieldContrato()
        {
            // The descriptor repeats the field's definition (numeric, size 11, default "0");
            // FieldName carries no U_ prefix, unlike the name in the migration description.
            var userField = new UserField
            {
                SboTableName = "INV6",
                FieldName = "IB_Contrato",
                FieldDescription = "Nº do Contrato",
                EditSize = 11,
                Type = BoFieldTypes.db_Numeric,
                SubType = BoFldSubTypes.st_None,
                Mandatory = BoYesNoEnum.tNO,
                DefaultValue = "0"
            };

            return userField;
        }

        public override void Down() { }
    }
}
