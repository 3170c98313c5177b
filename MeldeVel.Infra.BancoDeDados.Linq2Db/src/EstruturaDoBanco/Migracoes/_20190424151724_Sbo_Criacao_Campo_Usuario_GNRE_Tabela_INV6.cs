/*
 * Registers an optional SAP Business One user field GNRE on table INV6. It holds one alphanumeric
 * character, offers two valid values and defaults to "0". Down deletes the field using the
 * definition built by the same factory.
 */
using System;
using System.Collections.Generic;

using FluentMigrator;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190424151724, "Criaçao do Campo [GNRE] na Tabela INV6")]
    public class _20190424151724_Sbo_Criacao_Campo_Usuario_GNRE_Tabela_INV6 : MigrationSbo
    {
        public override void Up()
        {
            UserFieldRepository.Add(ObterCampoUsuarioGnreParaINV6());
        }

        public override void Down()
        {
            UserFieldRepository.Delete(ObterCampoUsuarioGnreParaINV6());
        }

        /// <summary>
        /// In ValidValues the keys "1" and "0" are the stored codes and "Sim"/"Não" are their
        /// labels. EditSize 1 fits these one-character codes. The next INV6 migration deletes GNRE
        /// using an identical copy of this definition.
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
