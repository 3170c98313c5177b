/*
 * Adds an optional 20-character alphanumeric user field named IB_NumeroFaturaDDA to the OJDT table
 * through UserFieldRepository, and deletes it on rollback.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using FluentMigrator;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220414145855, "Criaçao do Campo [IV_IB_NumeroFaturaDDA] na Tabela OJDT")]
    public class _20220414145855_Sbo_Criacao_Campo_Usuario_Tabela_OJDT : MigrationSbo
    {
        public override void Down() => UserFieldRepository.Delete(ObterCampoUsuarioNumeroFaturaDdaOPCH());

        public override void Up() => UserFieldRepository.Add(ObterCampoUsuarioNumeroFaturaDdaOPCH());

        /// <summary>
        /// Up and Down each call this builder, so the definition passed to Delete matches the one
        /// passed to Add. Editing a property here changes both.
        /// </summary>
        private UserField ObterCampoUsuarioNumeroFaturaDdaOPCH()
        {
            var userField = new UserField
            {
                SboTableName = "OJDT",
                FieldName = "IB_NumeroFaturaDDA",
                FieldDescription = "Nº da Fatura DDA",
                EditSize = 20,
                Type = BoFieldTypes.db_Alpha,
                SubType = BoFldSubTypes.st_None,
                Mandatory = BoYesNoEnum.tNO
            };

            return userField;
        }
    }
}
