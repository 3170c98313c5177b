/*
 * Replaces the INV6 user field IB_GNRE with IB_TipoImposto. The valid values of the new field are
 * read from the database while the migration runs. The code resolves the repositories, filters the
 * links between bank payment forms and means of payment by the boleto means and the tribute boleto
 * segment, and then lists the matching bank payment forms after a fixed "0" entry. Down deletes
 * only IB_TipoImposto, and rebuilding its definition queries the database again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using FluentMigrator;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190429173950, "Criaçao do Campo [IB_TipoImposto] na Tabela INV6")]
    public class _20190429173950_Sbo_Criacao_Campo_Usuario_IB_Tipo_Imposto_Tabela_INV6 : MigrationSbo
    {
        public override void Up()
        {
            // IB_GNRE is deleted before IB_TipoImposto is added. Nothing here carries values from
            // the old field over to the new one.
            UserFieldRepository.Delete(ObterCampoUsuarioIbGnreParaInv6());
            UserFieldRepository.Add(ObterCampoUsuarioIbTipoImpostoParaInv6());
        }

        /// <summary>
        /// EditSize 7 allows stored codes up to seven characters. These codes are the integer keys
        /// written as text, plus the default "0".
        /// </summary>
        private UserField ObterCampoUsuarioIbTipoImpostoParaInv6()
        {
            var validValuesMeioDePagtoBoleto = ObterValoresValidos();


            var userField = new UserField
            {
                SboTableName = "INV6",
                FieldName = "IB_TipoImposto",
                FieldDescription = "Tipo de Imposto",
                Mandatory = BoYesNoEnum.tNO,
                EditSize = 7,
                SubType = BoFldSubTypes.st_None,
                Type = BoFieldTypes.db_Alpha,
                ValidValues = validValuesMeioDePagtoBoleto,
                DefaultValue = "0"
            };

            return userField;
        }

        /// <summary>
        /// For example, suppose the links match forms 3 and 5 and all types are {3:"X", 5:"Y",
        /// 7:"Z"}. The result is then {"0":"Não Configurada", "3":"X", "5":"Y"}.
        /// </summary>
        private Dictionary<string, string> ObterValoresValidos()
        {
            var filtros = ContruaListaDeFiltro();

            // The links are keyed by FormaDePagamentoBanco converted to int. ToDictionary throws
            // if two links share the same bank payment form.
            var vinculoFormaPagtoBancoMeioPagto = this.ResolveParaDb<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>()
                .ObterPor(filtros).ToDictionary(c => c.FormaDePagamentoBanco.To<int>(), c => c.Codigo);

            var formaPagtoBancoAux = new Dictionary<string, string>();
            // A bank payment form is kept only if its key appears among the linked forms that
            // passed the filters.
            var formasPagtoBanco = this.ResolveParaDb<ITodosOsTiposDeFormasDePagamentoBanco>().ObterTodos()
                .Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key)).ToList();

            // The "0" entry is added first and matches DefaultValue. If a payment form also has
            // key 0, Add throws on the duplicate key.
            formaPagtoBancoAux.Add("0", "Não Configurada");
            foreach (var item in formasPagtoBanco)
                formaPagtoBancoAux.Add(item.Key.ToString(), item.Value);

            return formaPagtoBancoAux;
        }

        /// <summary>
        /// Each filter is resolved from the container and then configured through its property.
        /// Both filters are then passed together to ObterPor.
        /// </summary>
        private IFiltroFormaDePagamentoBancoComMeioDePagamento[] ContruaListaDeFiltro()
        {
            var filters = new List<IFiltroFormaDePagamentoBancoComMeioDePagamento>();

            var usaFormaPagamentoBoleto = this.ResolveParaDb<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento>();
            usaFormaPagamentoBoleto.MeioDePagamento = TiposDeMeioPagamento.Boleto;
            filters.Add(usaFormaPagamentoBoleto);

            var segmentoDoBoleto = this.ResolveParaDb<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto>();
            segmentoDoBoleto.SegmentoDoBoleto = TipoSegmentoDeBoletoEnum.Tributo;
            filters.Add(segmentoDoBoleto);

            return filters.ToArray();
        }

        /// <summary>
        /// Rebuilding the definition runs ObterValoresValidos again, so Down also needs the
        /// database and the resolved repositories.
        /// </summary>
        public override void Down()
        {
            UserFieldRepository.Delete(ObterCampoUsuarioIbTipoImpostoParaInv6());
        }


        /// <summary>
        /// This copy of the IB_GNRE definition from the previous migration is used only to identify
        /// the field to delete.
        /// </summary>
        private UserField ObterCampoUsuarioIbGnreParaInv6()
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
    }
}
