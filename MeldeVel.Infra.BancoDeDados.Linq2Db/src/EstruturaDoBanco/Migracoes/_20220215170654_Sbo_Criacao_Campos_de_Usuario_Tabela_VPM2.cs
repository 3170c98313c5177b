/*
 * Adds the SAP user field TipoDeJurosId to table VPM2, with one valid value for each
 * ParcelaTipoDeJurosEnum entry returned by the enumerator service, and deletes it on rollback. Up
 * and Down both build the field through the same method, so rollback also queries the enumerator
 * service.
 */
using System.Collections.Generic;
using FluentMigrator;
using FluentMigrator.Runner;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220215170654L, "Criaçao do Campo [U_TipoDeJurosId] na Tabela VPM2")]
    public class _20220215170654_Sbo_Criacao_Campos_de_Usuario_Tabela_VPM2 : MigrationSbo
    {
        public override void Down()
        {
            UserFieldRepository.Delete(GetUserFieldTipoDeJuros());
        }

        public override void Up()
        {
            UserFieldRepository.Add(GetUserFieldTipoDeJuros());
        }

        private UserField GetUserFieldTipoDeJuros()
        {
            Dictionary<string, string> validValues = ObterValoresValidos();

            // The default is JurosPrePos converted to int and then to string, which is the same
            // format used for the valid-value keys.
            var userField = new UserField()
            {
                SboTableName = "VPM2",
                FieldName = "TipoDeJurosId",
                FieldDescription = "Tipo de Juros",
                Mandatory = SAPbobsCOM.BoYesNoEnum.tNO,
                EditSize = 7,
                SubType = SAPbobsCOM.BoFldSubTypes.st_None,
                Type = SAPbobsCOM.BoFieldTypes.db_Alpha,
                ValidValues = validValues,
                DefaultValue = ParcelaTipoDeJurosEnum.JurosPrePos.To<int>().ToString()
            };

            return userField;
        }

        /// <summary>
        /// Returns an empty dictionary when the enumerator service returns no entries.
        /// </summary>
        private Dictionary<string, string> ObterValoresValidos()
        {
            Dictionary<string, string> validValues = new Dictionary<string, string>();

            List<BaseParaEnumerador<ParcelaTipoDeJurosEnum>> listaParcelaTipoDeJurosEnum = PadraoParaInjecaoDependeciaDb
                .ResolveParaDb<ITodosOsEnumeradores>(this).ObterTodos<ParcelaTipoDeJurosEnum>();

            // The key is the entry's ID as an int string and the value is its Description; Add
            // throws if two entries share an ID.
            foreach (BaseParaEnumerador<ParcelaTipoDeJurosEnum> parcelaTipoDeJurosEnum in listaParcelaTipoDeJurosEnum)
                validValues.Add(parcelaTipoDeJurosEnum.ID.To<int>().ToString(), parcelaTipoDeJurosEnum.Description);

            return validValues;
        }
    }
}
