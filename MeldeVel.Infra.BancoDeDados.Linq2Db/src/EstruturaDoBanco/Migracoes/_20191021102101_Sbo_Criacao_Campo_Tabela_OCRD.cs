/*
 * Adds the SAP Business One user-defined field ImprimirBoleto to the business-partner table OCRD
 * as a numeric flag with allowed entries "1" and "0".
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using SAPbobsCOM;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20191021102101, "Criação do Campo [ImprimirBoleto] na Tabela OCRD")]
    public class _20191021102101_Sbo_Criacao_Campo_Tabela_OCRD : MigrationSbo
    {
        public override void Down() { }

        public override void Up()
        {
            UserFieldRepository.Add(GetUserFieldImprimirBoleto(30));
        }

        private UserField GetUserFieldImprimirBoleto(int tamanho)
        {
            var userField = new UserField
            {
                SboTableName = "OCRD",
                FieldName = "ImprimirBoleto",
                FieldDescription = "Imprimir Boleto",
                EditSize = 11,
                Type = BoFieldTypes.db_Numeric,
                SubType = BoFldSubTypes.st_None,
                Mandatory = BoYesNoEnum.tNO,
                ValidValues = new Dictionary<string, string> { { "1", "Sim" }, { "0", "Não" } },
                DefaultValue = "1"
            };

            return userField;
        }

    }
}
