/*
 * Registers an SAP Business One user field, BoeStatus, on table OINV through UserFieldRepository,
 * and Down deletes that same field. Both directions build the field from one shared factory
 * method.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241121095010, "Criação do campo [U_BoeStatus] para controle do documento impresso na tabela de Nota Fiscal de Saída")]
public class _20241121095010_Criacao_Campo_StatusBoe_Para_Controle_Do_Documento_Impressao : MigrationSbo
{
    public override void Up()
    {
        UserFieldRepository.Add(GetUserFieldBoeServiceStatusToOINV());
    }

    /// <summary>
    /// Builds a fresh UserField on each call, so Up and Down describe identical settings: an
    /// alphanumeric field 20 characters wide, not mandatory, with no subtype.
    /// </summary>
    UserField GetUserFieldBoeServiceStatusToOINV()
    {
        var userField = new UserField()
        {
            SboTableName = "OINV",
            FieldName = "BoeStatus",
            FieldDescription = "Situação do Boe",
            EditSize = 20,
            Mandatory = SAPbobsCOM.BoYesNoEnum.tNO,
            SubType = SAPbobsCOM.BoFldSubTypes.st_None,
            Type = SAPbobsCOM.BoFieldTypes.db_Alpha
        };

        return userField;
    }


    public override void Down()
    {
        UserFieldRepository.Delete(GetUserFieldBoeServiceStatusToOINV());
    }
}
