/*
 * Rewrites the existing TipoDeJurosId user field on VPM2 so that its valid values and its default
 * follow ParcelaTipoDeJurosEnum as served by ITodosOsEnumeradores. Up passes the rebuilt
 * definition to UserFieldRepository.Update. Down does nothing, so rollback keeps the new
 * definition.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;
using FluentMigrator;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220428154959, "Atualização do Campo [U_TipoDeJurosId] na Tabela VPM2")]
    public class _20220428154959_Sbo_Atualizacao_Campo_de_Usuario_TipoDeJurosId_Tabela_VPM2 : MigrationSbo
    {
        public override void Down() {}

        public override void Up() => UserFieldRepository.Update(GetUserFieldTipoDeJuros());

        /// <summary>
        /// The default is SemJuros converted to int and then to text. That is the same form
        /// ObterValoresValidos uses for its keys, so the default can match one of them.
        /// </summary>
        private UserField GetUserFieldTipoDeJuros()
        {
            var validValues = ObterValoresValidos();

            UserField userField = new UserField
            {
                SboTableName = "VPM2",
                FieldName = "TipoDeJurosId",
                FieldDescription = "Tipo de Juros",
                Mandatory = BoYesNoEnum.tNO,
                EditSize = 7,
                SubType = BoFldSubTypes.st_None,
                Type = BoFieldTypes.db_Alpha,
                ValidValues = validValues,
                DefaultValue = ParcelaTipoDeJurosEnum.SemJuros.To<int>().ToString()
            };

            return userField;
        }

        private Dictionary<string, string> ObterValoresValidos()
        {
            var validValues = new Dictionary<string, string>();
            var parcelaTipoDeJurosEnum = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITodosOsEnumeradores>(this)
                .ObterTodos<ParcelaTipoDeJurosEnum>();

            // Keys are enum IDs as integer strings, so an ID of 2 becomes "2", and values are the
            // descriptions. A repeated ID makes Dictionary.Add throw and stops the migration.
            foreach (var item in parcelaTipoDeJurosEnum)
                validValues.Add(item.ID.To<int>().ToString(), item.Description);

            return validValues;
        }
    }
}
