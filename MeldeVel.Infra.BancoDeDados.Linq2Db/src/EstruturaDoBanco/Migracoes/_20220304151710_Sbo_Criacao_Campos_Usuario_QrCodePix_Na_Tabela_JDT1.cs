/*
 * Adds an optional memo user field QrCodePix to the JDT1 table through UserFieldRepository and
 * deletes it on rollback. The definition is built the same way for both.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using FluentMigrator;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220304151710, "Criaçao do Campo QrCodePix na Tabela JDT1")]
    public class _20220304151710_Sbo_Criacao_Campos_Usuario_QrCodePix_Na_Tabela_JDT1 : MigrationSbo
    {
        public override void Down() 
            => UserFieldRepository.Delete(GetUserFieldQrCodePixToJDT1());

        public override void Up()
            => UserFieldRepository.Add(GetUserFieldQrCodePixToJDT1());

        /// <summary>
        /// The field is db_Memo rather than db_Alpha, with an EditSize of 4000 instead of the
        /// 60-character widths of the JDT1 barcode fields.
        /// </summary>
        private UserField GetUserFieldQrCodePixToJDT1()
        {
            var userField = new UserField
            {
                SboTableName = "JDT1",
                FieldName = "QrCodePix",
                FieldDescription = "QrCode do Pix",
                Type = BoFieldTypes.db_Memo,
                SubType = BoFldSubTypes.st_None,
                Mandatory = BoYesNoEnum.tNO,
                EditSize = 4000
            };

            return userField;
        }
    }
}
