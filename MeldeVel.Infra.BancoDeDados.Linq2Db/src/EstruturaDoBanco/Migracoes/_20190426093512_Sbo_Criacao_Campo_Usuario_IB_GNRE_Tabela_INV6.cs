/*
 * Replaces the INV6 user field GNRE with IB_GNRE. It deletes the old field and then adds the new
 * one, whose settings are the same apart from the name. Down deletes IB_GNRE and does not re-add
 * GNRE.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190426093512, "Criaçao do Campo [IB_GNRE] na Tabela INV6")]
    public class _20190426093512_Sbo_Criacao_Campo_Usuario_IB_GNRE_Tabela_INV6 : MigrationSbo
    {
        public override void Up()
        {
            // No step here copies values from GNRE into IB_GNRE. The old field is removed before
            // the new one is created.
            UserFieldRepository.Delete(ObterCampoUsuarioGnreParaINV6());
            UserFieldRepository.Add(ObterCampoUsuarioIbGnreParaINV6());
        }

        public override void Down()
        {
            UserFieldRepository.Delete(ObterCampoUsuarioIbGnreParaINV6());
        }

        /// <summary>
        /// This definition matches the GNRE definition below in every property except FieldName.
        /// </summary>
        private UserField ObterCampoUsuarioIbGnreParaINV6()
        {
            var useField = new UserField
            {
                SboTableName = "INV6",
                FieldName = "IB_GNRE",
                FieldDescription = "GNRE",
                Mandatory = BoYesNoEnum.tNO,
                EditSize = 1,
                SubType = BoFldSubTypes.st_None,
                Type = BoFieldTypes.db_Alpha,
                ValidValues = new Dictionary<string, string> { { "1", "Sim" }, { "0", "Não" } },
                DefaultValue = "0"
            };

            return useField;
        }

        /// <summary>
        /// This is the same GNRE definition as in the 20190424151724 migration. It is built here
        /// only to identify the field to delete.
        /// </summary>
        private UserField ObterCampoUsuarioGnreParaINV6()
        {
            var useField = new UserField
            {
                SboTableName = "INV6",
                FieldName = "GNRE",
                FieldDescription = "GNRE",
                Mandatory = BoYesNoEnum.tNO,
                EditSize = 1,
                SubType = BoFldSubTypes.st_None,
                Type = BoFieldTypes.db_Alpha,
                ValidValues = new Dictionary<string, string> { { "1", "Sim" }, { "0", "Não" } },
                DefaultValue = "0"
            };

            return useField;
        }
    }
}
