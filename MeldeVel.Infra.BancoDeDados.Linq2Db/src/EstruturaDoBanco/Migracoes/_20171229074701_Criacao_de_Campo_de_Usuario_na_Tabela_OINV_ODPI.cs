/*
 * Adds a numeric user field NrImpressaoNfe to the OINV and ODPI tables through
 * UserFieldRepository, and removes it from both on rollback. The two builder methods return
 * definitions that differ only in SboTableName. Up adds the OINV field before the ODPI one, and
 * Down deletes them in the same order. Down builds fresh definitions from the same methods, so the
 * table and field names it deletes match what Up added.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    /// <summary>
    /// FluentMigrator orders migrations by this version number and records each one it has applied.
    /// </summary>
    [Migration(20171229074701L, "Criação do Campo de usuário([U_NrImpressaoNfe]) na tabela de Nota Fiscal de Saída")]
    public class _20171229074701_Criacao_de_Campo_de_Usuario_na_Tabela_OINV_ODPI : MigrationSbo
    {
        public override void Up()
        {

            UserFieldRepository.Add(GetUserFieldBoeServiceStatusToOINV());
            UserFieldRepository.Add(GetUserFieldBoeServiceStatusToODPI());
        }

        /// <summary>
        /// Builds a new definition on each call: a numeric field with edit size 11 that is not
        /// mandatory, with its default given as the string "0".
        /// </summary>
        private UserField GetUserFieldBoeServiceStatusToOINV()
        {
            return new UserField
            {
                SboTableName = "OINV",
                FieldName = "NrImpressaoNfe",
                FieldDescription = "Nº Impressão NFE/NFSe",
                EditSize = 11,
                Type = BoFieldTypes.db_Numeric,
                SubType = BoFldSubTypes.st_None,
                Mandatory = BoYesNoEnum.tNO,
                DefaultValue = "0"
            };
        }

        /// <summary>
        /// Same definition as the OINV builder; only SboTableName differs.
        /// </summary>
        private UserField GetUserFieldBoeServiceStatusToODPI()
        {
            return new UserField
            {
                SboTableName = "ODPI",
                FieldName = "NrImpressaoNfe",
                FieldDescription = "Nº Impressão NFE/NFSe",
                EditSize = 11,
                Type = BoFieldTypes.db_Numeric,
                SubType = BoFldSubTypes.st_None,
                Mandatory = BoYesNoEnum.tNO,
                DefaultValue = "0"
            };
        }

        /// <summary>
        /// Deletion is driven by the same definitions Up used, so any change to a builder changes
        /// what both Up and Down touch.
        /// </summary>
        public override void Down()
        {
            UserFieldRepository.Delete(GetUserFieldBoeServiceStatusToOINV());
            UserFieldRepository.Delete(GetUserFieldBoeServiceStatusToODPI());
        }
    }
}
