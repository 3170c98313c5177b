/*
 * Registers the user field TX_NDfe on table OINV through the SAP Business One DI API when applied,
 * and removes it on rollback. Up and Down share one factory, so both act on the same definition.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20240904135701, "Criaçao do Campo [U_TX_NDfe] na Tabela OINV")]

    public class _20240904135701_SBO_Criacao_Campo_de_Usuario_na_Tabela_OINV : MigrationSbo
    {
        public override void Down()
        {
            UserFieldRepository.Delete(GetUserFieldTxndFe());
        }

        public override void Up()
        {
            UserFieldRepository.Add(GetUserFieldTxndFe());
        }

        /// <summary>
        /// Builds a new definition on each call: an optional alphanumeric field of up to 20
        /// characters, so existing records need no value for it.
        /// </summary>
        private static UserField GetUserFieldTxndFe()
        {
            return new UserField()
            {
                SboTableName = "OINV",
                FieldName = "TX_NDfe",
                FieldDescription = "Número Fiscal Eletrônico",
                Mandatory = SAPbobsCOM.BoYesNoEnum.tNO,
                EditSize = 20,
                SubType = SAPbobsCOM.BoFldSubTypes.st_None,
                Type = SAPbobsCOM.BoFieldTypes.db_Alpha
            };
        }
    }
}
