/*
 * Registers an optional alphanumeric user field, CodigoDaReceita, with an edit size of 60, on the
 * SAP Business One table JDT1 through UserFieldRepository. Down deletes that same field.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;

using SAPbobsCOM;

[Migration(20221209162533, "Criaçao do Campo CodigoDaReceita na Tabela JDT1")]
public class _20221209162533_Sbo_Criacao_Campos_Usuario_CodigoDaReceita_Na_Tabela_JDT1 : MigrationSbo
{
    public override void Down()
    {
        UserFieldRepository.Delete(GetUserFieldCodigoDaReceitaToJDT1());
    }

    public override void Up()
    {
        UserFieldRepository.Add(GetUserFieldCodigoDaReceitaToJDT1());
    }

    /// <summary>
    /// Builds a new definition on each call, so Up and Down pass identical table, field and type
    /// settings.
    /// </summary>
    private UserField GetUserFieldCodigoDaReceitaToJDT1() => new() { SboTableName = "JDT1", FieldName = "CodigoDaReceita", FieldDescription = "Código da Receita", Type = BoFieldTypes.db_Alpha, SubType = BoFldSubTypes.st_None, Mandatory = BoYesNoEnum.tNO, EditSize = 60 };
}
