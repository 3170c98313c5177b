/*
 * Creates the SBO user field ChaveAcesso on table VPM2 as an optional alphanumeric of up to 44
 * characters. Down deletes it. Both directions build the field from the same factory method.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260908103000, "Criação do Campo [U_ChaveAcesso] na Tabela VPM2")]
public class _20260908103000_Sbo_Criacao_Campo_Usuario_ChaveAcesso_Tabela_VPM2 : MigrationSbo
{
    /// <summary>
    /// Deletes the field described by GetUserFieldChaveAcesso, so it matches what Up created.
    /// </summary>
    public override void Down()
    {
        UserFieldRepository.Delete(GetUserFieldChaveAcesso());
    }

    /// <summary>
    /// Add creates a new field rather than updating one, so it expects the field to be absent.
    /// </summary>
    public override void Up()
    {
        UserFieldRepository.Add(GetUserFieldChaveAcesso());
    }

    /// <summary>
    /// Builds a fresh definition on each call. The table name, field name and size must stay the
    /// same for Down to target the field that Up added.
    /// </summary>
    private UserField GetUserFieldChaveAcesso() =>
        new()
        {
            SboTableName = "VPM2",
            FieldName = "ChaveAcesso",
            FieldDescription = "Chave de Acesso",
            Mandatory = BoYesNoEnum.tNO,
            EditSize = 44,
            SubType = BoFldSubTypes.st_None,
            Type = BoFieldTypes.db_Alpha,
        };
}
