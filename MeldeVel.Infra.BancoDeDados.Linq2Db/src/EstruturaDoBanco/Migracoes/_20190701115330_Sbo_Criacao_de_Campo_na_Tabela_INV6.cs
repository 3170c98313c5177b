/*
 * Adds two SAP Business One user-defined fields to table INV6, an alphanumeric IB_FormaPgto of up
 * to 50 characters and an IB_GerarBoleto flag, each built as a descriptor by its own method and
 * passed to UserFieldRepository.Add in turn.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using SAPbobsCOM;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190701115330, "Criação dos Campos [U_IB_FormaPgto, U_IB_GerarBoleto] na Tabela INV6")]
    public class _20190701115330_Sbo_Criacao_de_Campo_na_Tabela_INV6 : MigrationSbo
    {
        public override void Up()
        {
            UserFieldRepository.Add(GetUserFieldFormaPgto());
            UserFieldRepository.Add(GetUserFieldGeraBoleto());
        }

        private UserField GetUserFieldFormaPgto()
        {
            var userField = new UserField
            {
                SboTableName = "INV6",
                FieldName = "IB_FormaPgto",
                FieldDescription = "Forma de Pagamento",
                EditSize = 50,
                Type = BoFieldTypes.db_Alpha,
                SubType = BoFldSubTypes.st_None,
                Mandatory = BoYesNoEnum.tNO,
            };

            return userField;
        }

        private UserField GetUserFieldGeraBoleto()
        {
            // EditSize 1 is exactly the length of the one-character keys "1" and "0" used in
            // ValidValues.
            var userField = new UserField
            {
                SboTableName = "INV6",
                FieldName = "IB_GerarBoleto",
                FieldDescription = "Gerar Boleto",
                EditSize = 1,
                SubType = BoFldSubTypes.st_None,
                Type = BoFieldTypes.db_Alpha,
                ValidValues = new Dictionary<string, string> { { "1", "Sim" }, { "0", "Não" } },
                DefaultValue = "1"
            };

            return userField;
        }
        public override void Down() { }
    }
}
