/*
 * Adds the SAP Business One user-defined field CnpjContribuinte, alphanumeric with a default of
 * "0", to table OBOE through UserFieldRepository.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20191002154601, "Criação do Campo [CnpjContribuinte] na Tabela OBOE")]
    public class _20191002154601_Sbo_Criacao_Campo_Tabela_OBOE : MigrationSbo
    {
        public override void Down() { }

        public override void Up()
        {
            UserFieldRepository.Add(GetUserFieldIdentificadorFgts(30));
        }

        private UserField GetUserFieldIdentificadorFgts(int tamanho)
        {
            // EditSize 20 matches the 20-character CnpjContribuinte column added to
            // PagamentosDaOrdemDePagamento in the next migration, and holds a CNPJ in its 14-digit
            // or 18-character punctuated form.
            var userField = new UserField
            {
                SboTableName = "OBOE",
                FieldName = "CnpjContribuinte",
                FieldDescription = "CNPJ do Contribuinte",
                EditSize = 20,
                Type = BoFieldTypes.db_Alpha,
                SubType = BoFldSubTypes.st_None,
                Mandatory = BoYesNoEnum.tNO,
                DefaultValue = "0"
            };

            return userField;
        }

    }
}
