/*
 * Enlarges the SAP Business One user field ChaveAcesso on table VPM2 to 100 characters. It passes
 * a field definition to UpdateUserField, which comes from the base migration class.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260921081301, "Atualização tamanho do Campo [U_ChaveAcesso] de [44] para [100] na Tabela VPM2")]
public class _20260921081301_Sbo_Atualizacao_Campo_Usuario_Tabela_VPM2 : MigrationSbo
{
    /// <summary>
    /// Down is empty, so rolling back leaves the field at 100 characters.
    /// </summary>
    public override void Down() { }

    public override void Up()
    {
        UpdateUserField([ObterCampoUsuarioNumeroFaturaDdaOJDT()]);
    }

    private UserField ObterCampoUsuarioNumeroFaturaDdaOJDT()
    {
        // Builds an optional alphanumeric field with no subtype. EditSize 100 is the new length
        // applied by the update.
        var campoUsuario = new UserField
        {
            SboTableName = "VPM2",
            FieldName = "ChaveAcesso",
            FieldDescription = "Chave de Acesso",
            Mandatory = SAPbobsCOM.BoYesNoEnum.tNO,
            EditSize = 100,
            SubType = SAPbobsCOM.BoFldSubTypes.st_None,
            Type = SAPbobsCOM.BoFieldTypes.db_Alpha
        };

        return campoUsuario;
    }
}
