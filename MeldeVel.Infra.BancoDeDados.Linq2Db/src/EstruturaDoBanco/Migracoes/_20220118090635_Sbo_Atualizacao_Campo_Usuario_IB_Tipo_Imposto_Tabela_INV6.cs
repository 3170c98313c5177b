/*
 * Updates the SAP user field IB_TipoImposto on table INV6 so that its list of valid values is
 * rebuilt from the database. The list starts with "0" for not configured. It then adds each bank
 * payment form from ITodosOsTiposDeFormasDePagamentoBanco that appears among the payment-method
 * links found with two filters: the boleto payment method and boleto segment J52. Services and
 * filters are resolved through PadraoParaInjecaoDependeciaDb, with this migration passed as
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentMigrator;
using FluentMigrator.Runner;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220118090635L, "Atualizacao do Campo [IB_TipoImposto] adicionar o imposto [12 - Outros Tributos com Código de Barras] na Tabela INV6")]
    public class _20220118090635_Sbo_Atualizacao_Campo_Usuario_IB_Tipo_Imposto_Tabela_INV6 : MigrationSbo
    {
        public override void Up()
        {
            UserFieldRepository.Update(ObterCampoUsuarioIbTipoImpostoParaInv6());
        }

        private UserField ObterCampoUsuarioIbTipoImpostoParaInv6()
        {
            var validValues = ObterValoresValidos();

            // The field is alphanumeric, size 7 and not mandatory; its default "0" matches the
            // first entry that ObterValoresValidos always adds.
            var userField = new UserField()
            {
                SboTableName = "INV6",
                FieldName = "IB_TipoImposto",
                FieldDescription = "Tipo de Imposto",
                Mandatory = SAPbobsCOM.BoYesNoEnum.tNO,
                EditSize = 7,
                SubType = SAPbobsCOM.BoFldSubTypes.st_None,
                Type = SAPbobsCOM.BoFieldTypes.db_Alpha,
                ValidValues = validValues,
                DefaultValue = "0"
            };

            return userField;
        }

        private Dictionary<string, string> ObterValoresValidos()
        {
            // The filter array is built first because it restricts which links the repository
            // returns.
            IFiltroFormaDePagamentoBancoComMeioDePagamento[] arrayDeFiltrosParaPesquisaDeVinculos =
                ContruaListaDeFiltro();

            // The dictionary is keyed by FormaDePagamentoBanco converted to int, and ToDictionary
            // throws if two returned links share the same payment form. Only the keys are
            // consulted below.
            Dictionary<int, int> vinculoFormaPagtoBancoMeioPagto = PadraoParaInjecaoDependeciaDb
                .ResolveParaDb<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>(this)
                .ObterPor(arrayDeFiltrosParaPesquisaDeVinculos).ToDictionary(
                    formaDePagamentoBancoComMeioDePagamento =>
                        formaDePagamentoBancoComMeioDePagamento.FormaDePagamentoBanco.To<int>(),
                    formaDePagamentoBancoComMeioDePagamento => formaDePagamentoBancoComMeioDePagamento.Codigo);

            Dictionary<string, string> validValues = new Dictionary<string, string>();

            // Keeps only the payment forms whose Key appears among the linked forms; for example,
            // if links exist for forms 3 and 7, only those two entries of ObterTodos remain.
            List<KeyValuePair<int, string>> listaFormasDePagamentoBanco = PadraoParaInjecaoDependeciaDb
                .ResolveParaDb<ITodosOsTiposDeFormasDePagamentoBanco>(this).ObterTodos().Where(item =>
                    vinculoFormaPagtoBancoMeioPagto.Keys.Contains(item.Key)).ToList();

            // This is added before the loop so "0" is always the first option; a payment form with
            // Key 0 would make the later Add throw on the duplicate key.
            validValues.Add("0", "Não Configurada");

            foreach (KeyValuePair<int, string> formaPagamento in listaFormasDePagamentoBanco)
                validValues.Add(formaPagamento.Key.ToString(), formaPagamento.Value);

            return validValues;
        }

        /// <summary>
        /// Builds two filters, one with the payment method set to boleto and one with the boleto
        /// segment set to J52, and configures each before adding it to the list.
        /// </summary>
        private IFiltroFormaDePagamentoBancoComMeioDePagamento[] ContruaListaDeFiltro()
        {
            var listaFiltros = new List<IFiltroFormaDePagamentoBancoComMeioDePagamento>();

            var filtroPorMeioDePagamento = PadraoParaInjecaoDependeciaDb
                .ResolveParaDb<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento>(this);

            filtroPorMeioDePagamento.MeioDePagamento = TiposDeMeioPagamento.Boleto;

            listaFiltros.Add(filtroPorMeioDePagamento);

            var filtroPorSilmentoDoBoleto = PadraoParaInjecaoDependeciaDb
                .ResolveParaDb<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto>(this);

            filtroPorSilmentoDoBoleto.SegmentoDoBoleto = Dominio.Pagamentos.Administracoes.Boletos.TipoSegmentoDeBoletoEnum.SegmentoJ52;

            listaFiltros.Add(filtroPorSilmentoDoBoleto);

            return listaFiltros.ToArray();
        }

        /// <summary>
        /// Rolling back leaves INV6.IB_TipoImposto with the valid values that Up wrote.
        /// </summary>
        public override void Down()
        {
            //Não iremos Apagar pois contem SAP, executar na mão se for necessario
        }
    }
}
