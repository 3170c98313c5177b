/*
 * Service contract for settling accounts-receivable installments: installments are fetched through
 * a FiltroParcelaParaBaixa, settled with Baixar against an EmpresaLocal, and their fields feed
 * journal notes, e-mail subjects and template e-mails. It also covers charge calculation per
 * column, check data read from a barcode, currencies and exchange rates.
 */
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Sbo.ContasContabils;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers
{
    public interface IServicoDeBaixarContaAReceber
    {
        List<BaixarContaAReceberParcela> ObterParcelasParaBaixar(FiltroParcelaParaBaixa filtroParcelaParaBaixa);

        void PreencherCombos(List<BaixarContaAReceberParcela> parcelas, bool preencher);

        /// <summary>
        /// Baixar returns a list of installments for the given settlement and company, not a status
        /// flag.
        /// </summary>
        List<BaixarContaAReceberParcela> Baixar(BaixarContaAReceber baixarContasAReceber, EmpresaLocal empresaLocal);

        BaixarContaAReceberParcela ObtemNovaParcelaPeloCampo(BaixarContaAReceberParcela baixarContaAReceberParcela, string nomaDaColuna);

        /// <summary>
        /// Takes a column name alongside the whole settlement, as ObtemNovaParcelaPeloCampo does
        /// for a single installment.
        /// </summary>
        void CalcularEncagos(BaixarContaAReceber baixarContasAReceber, string nomeDaColuna);

        /// <summary>
        /// The field maps here and in ObterCamposDaParcelaEValor are keyed by string with object
        /// values, while ObterCampos returns string pairs.
        /// </summary>
        Dictionary<string, object> ObterCamposParaObservacaoNoDiario(BaixarContaAReceberParcela parcela);

        List<KeyValuePair<string, string>> ObterCampos(BaixarContaAReceberParcela parcela);

        BaixarContaAReceberParcela ObterParcelaParaTeste(EmpresaLocal empresaLocal);

        Dictionary<string, object> ObterCamposDaParcelaEValor(BaixarContaAReceberParcela parcela, EmpresaLocal empresaLocal);

        string ObterObservacaoDiario(BaixarContaAReceberParcela parcela, string template);

        void ValidarBaixarContaAReceber(BaixarContaAReceber baixarContaAReceber);

        string ObterAssunto(BaixarContaAReceberParcela parcela, EmpresaLocal empresaLocal, bool ehTeste);

        /// <summary>
        /// progressoArgs is an optional Action&lt;int, string&gt; callback that defaults to null,
        /// and the method returns a list of installments.
        /// </summary>
        List<BaixarContaAReceberParcela> EnviarEmail(List<BaixarContaAReceberParcela> parcelas, TemplateEmail templateEmail, EmpresaLocal empresaLocal, Action<int, string> progressoArgs = null);

        void PrencherDadosChequeComCodigoDeBarra(BaixarContaAReceberCheque cheque, string codigoDeBarraCheque);

        ContaContabilDoSap ObterContaContabilChequePadrao();

        List<Moeda> ObterTodasAsMoedas();

        Moeda ObterPorMoeda(string codigoDaMoeda);

        /// <summary>
        /// Exchange rates are looked up by currency code together with the posting date.
        /// </summary>
        TaxaDeCambio ObterTaxaDeCambio(string codigoDaMoeda, DateTime dataLancamento);

        /// <summary>
        /// logDeErroServico is an optional Action&lt;string, object&gt; and defaults to null.
        /// </summary>
        void EnvioDeEmailPorTemplate(TemplateEmail templateEmail, EmpresaLocal empresaLocal, Action<string, object> logDeErroServico = null);
    }
}
