/*
 * Registers two optional alphanumeric user fields on the JDT1 table through UserFieldRepository,
 * CodigoBarras and LinhaDigitavel, each 60 characters wide, and deletes both on rollback. Each
 * definition comes from its own builder method. Up and Down both call that method, so the same
 * description is used to add and to remove a field.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using FluentMigrator;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220225155816, "Criação de Campos de Usuário de Codigo de Barras e Linha Digitavel na tabela JDT1 no Sap")]
    public class _20220225155816_Sbo_Criacao_Campos_Usuario_Tabela_JDT1 : MigrationSbo
    {
        public override void Down()
        {
            UserFieldRepository.Delete(GetUserFieldCodigoDeBarrasToJDT1());
            UserFieldRepository.Delete(GetUserFieldLinhaDigitavelToJDT1());
        }

        public override void Up()
        {
            UserFieldRepository.Add(GetUserFieldCodigoDeBarrasToJDT1());
            UserFieldRepository.Add(GetUserFieldLinhaDigitavelToJDT1());
        }

        /// <summary>
        /// Delete receives a freshly built definition rather than a stored one. Changing any
        /// property here therefore changes what Down targets as well as what Up creates.
        /// </summary>
        private UserField GetUserFieldCodigoDeBarrasToJDT1()
        {
            var userField = new UserField
            {
                SboTableName = "JDT1",
                FieldName = "CodigoBarras",
                FieldDescription = "Código de Barras",
                EditSize = 60,
                Type = BoFieldTypes.db_Alpha,
                SubType = BoFldSubTypes.st_None,
                Mandatory = BoYesNoEnum.tNO
            };

            return userField;
        }

        /// <summary>
        /// This field differs from the barcode field only in FieldName and FieldDescription.
        /// </summary>
        private UserField GetUserFieldLinhaDigitavelToJDT1()
        {
            var userField = new UserField
            {
                SboTableName = "JDT1",
                FieldName = "LinhaDigitavel",
                FieldDescription = "Linha Digitável",
                EditSize = 60,
                Type = BoFieldTypes.db_Alpha,
                SubType = BoFldSubTypes.st_None,
                Mandatory = BoYesNoEnum.tNO
            };

            return userField;
        }
    }
}
