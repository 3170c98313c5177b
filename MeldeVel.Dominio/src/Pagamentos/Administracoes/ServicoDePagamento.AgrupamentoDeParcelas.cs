/*
 * Builds one transfer payment forecast (a Boleto) for each supplier found in a list of
 * instalments. For each supplier it picks the bank account, the bank contract and its
 * configuration, the payment date, the discount and the total. Helper calls then set the transfer
 * type, the payment form and the currency conversion. It then builds a
 * MeioDePagamentoTransferencia validator from the forecast's final values and records any failure
 * in BoletoEhValido and LogValidacao instead of throwing. The payment parameters are reloaded into
 * _parametrosPagamento at the start of each call, and the currency helper reads that field. The
 * loop also writes to the shared lot parameter, so values set for one supplier can carry over to
 * the next.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Conciliacao;
using MeldeVel.Infra.Tipos;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Appends one forecast per distinct CodigoFornecedor to listaDePrevisaoDePagamento and
        /// returns nothing. It never throws for a failed validation; it marks the forecast instead.
        /// The contratoBancario argument is reassigned inside the loop when branch default
        /// contracts are used.
        /// </summary>
        private void ObterPrevisaoDePagamentoPorAgrupamentoDeParcela(
            List<Parcela> parcelas,
            ParametroDaTransferenciaEmLote parametroDaTransferenciaEmLote,
            ContratoBancarioDePagamento contratoBancario,
            List<Boleto> listaDePrevisaoDePagamento,
            ParceiroContato contatoBeneficiario,
            List<ConfiguracaoDeBanco> configuracoesBanco,
            FinalidadeDocOuTed finalidadeDocTed,
            List<Parceiro> parceiros,
            List<ContaBancariaDoParceiro> contasDoParceiro,
            List<ContratoBancarioDePagamento> contratosPadroesDasFiliais
            )
        {
            // Reloaded here because the discount, observation and currency-conversion steps below
            // all read this field.
            _parametrosPagamento = _todosOsParametros.Obter();
            var bancos = _todosOsBancos.ObterTodos();
            // GroupBy keeps the order in which suppliers first appear, and every group has at
            // least one instalment. Because of that, the instalment lookups below never come back
            // empty.
            foreach (var grupoFornecedor in parcelas.GroupBy(x => x.CodigoFornecedor))
            {
                // Sorting descending on ContaPadrao puts the flagged default account first. If the
                // supplier has no accounts, the result is null, and the helper below may still
                // supply one.
                var contaPadraoSelecionada = contasDoParceiro
                                                .Where(p => p.CodigoDoParceiro == grupoFornecedor.Key)
                                                .OrderByDescending(x => x.ContaPadrao).FirstOrDefault();
                // Passed by ref so the helper can replace or fill the selected account.
                PreencherContaPadraoParceiroComContaDocumentoSeNecessario(
                    parcelas,
                    contasDoParceiro,
                    grupoFornecedor.Key,
                    ref contaPadraoSelecionada);

                // An empty code when there is no account. The transfer type below then compares an
                // empty string with the contract's bank code.
                var bancoDoPagamento = contaPadraoSelecionada?.CodigoDoBanco ?? string.Empty;
                var parceiro = parceiros.FirstOrDefault(x => x.Codigo == grupoFornecedor.Key);
                // Sorted latest due date first, so primeiraParcela is the instalment due last. For
                // example, with dates in March and May, the May instalment drives the dates and
                // the discount check.
                var parcelasOrdenadasPorVencimento = parcelas.Where(p => p.CodigoFornecedor == grupoFornecedor.Key)
                                                             .OrderByDescending(x => x.DataVencimento);
                var primeiraParcela = parcelasOrdenadasPorVencimento.FirstOrDefault();
                var configuracaoDoBanco = configuracoesBanco.FirstOrDefault(x => x.CodigoDoBanco == contratoBancario.CodigoDoBanco);
                var finalidadeDocOuTed = finalidadeDocTed?.Codigo ?? "";
                // With this flag set, the passed-in contract is replaced by the default contract
                // of the latest instalment's branch. When nothing matches, empty objects are used
                // so later member access still works. The finality code then comes from the bank
                // configuration, while TipoDePagamentoBanco below still uses finalidadeDocTed.
                if (parametroDaTransferenciaEmLote.PagarNoContratoPadraoDaFilial)
                {
                    contratoBancario = contratosPadroesDasFiliais?.FirstOrDefault(x => x.CodigoDaFilial == primeiraParcela?.CodigoDaFilial)
                        ?? new ContratoBancarioDePagamento();
                    configuracaoDoBanco = configuracoesBanco.FirstOrDefault(x => x.CodigoDoBanco == contratoBancario.CodigoDoBanco)
                        ?? new ConfiguracaoDeBanco();
                    finalidadeDocOuTed = configuracaoDoBanco?.FinalidadeDocOuTed ?? "";
                }
                var dataVencimentoParcela = primeiraParcela?.DataVencimento ?? DateTime.Today;
                // The latest due date is moved to the next business day. This value becomes
                // DataVencimento, and it is the payment date only when the lot says to pay on the
                // due date.
                var dataProximoVencimentoUtil = _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(dataVencimentoParcela);
                var dataDePagamento = parametroDaTransferenciaEmLote.PagarNaDataVencimentoDaPacela ? dataProximoVencimentoUtil : parametroDaTransferenciaEmLote.DataDaTransferencia;
                // The date is moved only when the parameter is on and the latest instalment
                // carries a discount code.
                var considerarDescontoCondicaoPagamento = (_parametrosPagamento?.ConsiderarDescontoCondicaoPagamento ?? false)
                    && !string.IsNullOrEmpty(primeiraParcela.DescontoCodigo);
                if (considerarDescontoCondicaoPagamento)
                    dataDePagamento = _servicoDeParcela.ObterDataSugestaoPagamentoDescontoCondicaoPagamento(primeiraParcela, dataDePagamento);
                decimal desconto = decimal.Zero;
                // The discount total is taken over the whole group whenever the parameter is on,
                // using the payment date as it stands after the adjustment above.
                if (_parametrosPagamento?.ConsiderarDescontoCondicaoPagamento ?? false)
                    desconto = _servicoDeParcela
                        .ObterTotalDeDescontoCondicaoDePagamento(
                            grupoFornecedor.ToList(), dataDePagamento);
                // This BoeSum is in document values. The currency conversion further down may
                // replace it.
                var totalDoGrupoDeParcelas = parcelas.Where(p => p.CodigoFornecedor == grupoFornecedor.Key)
                        .Sum(p => p.TotalDoPagamento);
                var dataLancamento = primeiraParcela.DataLancamento;
                var bancoBeneficiario = bancos.FirstOrDefault(x => x.Codigo == bancoDoPagamento);
                var bancoContrato = bancos.FirstOrDefault(x => x.Codigo == contratoBancario.CodigoDoBanco);
                // An agency or account made only of zeros, such as "000", trims to empty and is
                // stored as "". Same-bank payments become CreditoEmConta and all others become
                // TED_CIP, before ObtemTipoDeTransferencia runs.
                var previsao = new Boleto()
                {
                    CardCode = grupoFornecedor.Key,
                    CardName = parceiro.RazaoSocial,
                    CodigoDoContrato = contratoBancario.Codigo,
                    CodigoContaDoForn = contaPadraoSelecionada?.Codigo ?? Convert.ToInt32(decimal.Zero),
                    CodigoBanco = contaPadraoSelecionada?.CodigoDoBanco ?? $"{decimal.Zero}",
                    NumeroDaAgencia = !string.IsNullOrEmpty(contaPadraoSelecionada?.NumeroDaAgencia?.TrimStart('0')) ? contaPadraoSelecionada.NumeroDaAgencia : "",
                    NumeroDaConta = !string.IsNullOrEmpty(contaPadraoSelecionada?.NumeroDaConta?.TrimStart('0')) ? contaPadraoSelecionada.NumeroDaConta : "",
                    TipoContaFornecedor = contaPadraoSelecionada?.TipoConta ?? TipoContaBancariaEnum.NaoDefinido,
                    BoeSum = totalDoGrupoDeParcelas,
                    TipoBoleto = Convert.ToInt32(TiposDeMeioDePagamentoBoleto.NaoDefinido).ToString(),
                    SituacaoDoBoleto = Convert.ToInt32(BoletoSituacao.Gerado),
                    TipoMeioPagamentoEnum = TiposDeMeioPagamento.Transferencia,
                    TipoMeioPagamento = (int)TiposDeMeioPagamento.Transferencia,
                    SegmentoDoBoleto = 0,
                    Finalidade = finalidadeDocOuTed,
                    TipoTransfEnum = bancoDoPagamento == (contratoBancario?.CodigoDoBanco ?? "") ? TiposDeTransferenciaEnum.CreditoEmConta : TiposDeTransferenciaEnum.TED_CIP,
                    DataVencimento = dataProximoVencimentoUtil,
                    TipoDePagamentoBanco = finalidadeDocTed?.TipoDePagamento ?? 0,
                    ItemDeFormulario = parametroDaTransferenciaEmLote.ItemDeFormulario,
                    BeneficiarioDePagamento = contatoBeneficiario?.Codigo ?? 0,
                    Contrato = parametroDaTransferenciaEmLote.Contrato,
                    ConfiguracaoDeBanco = configuracaoDoBanco,
                    DataLancamento = dataLancamento,
                    TotalDesconto = desconto,
                    PermitirRiscoSacado = parametroDaTransferenciaEmLote.PermitirRiscoSacado,
                    TaxaAntecipacao = parametroDaTransferenciaEmLote.TaxaAntecipacao,
                    Moeda = primeiraParcela.Moeda,
                    TotalMoedaEstrangeira = primeiraParcela.TotalMoedaEstrangeira,
                    Operacao = contaPadraoSelecionada?.Operacao ?? string.Empty,
                    CodigoSwiftContaParceiro = bancoBeneficiario?.CodigoSwift ?? string.Empty,
                    CodigoSwiftContaEmpresa = bancoContrato?.CodigoSwift ?? string.Empty,
                };

                // This search, and the item-form, invoice and transfer-type searches below, scan
                // the whole list passed in, not just this supplier's group. The first match found
                // is the one used.
                var parcelaComNotaEncontrada =
                    parcelas.FirstOrDefault(x => x.NumeroNota > decimal.Zero);

                // Invoice reference data is copied only for non-manual documents and only when the
                // contract generates segment F or drawee risk is allowed.
                if (parcelaComNotaEncontrada != null
                    && parcelaComNotaEncontrada.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento
                    && (contratoBancario.GerarSegmentoF || previsao.PermitirRiscoSacado))
                {
                    previsao.DataReferenciaNota = parcelaComNotaEncontrada.DataDocumento;
                    previsao.NumeroParcelaNotificacao = parcelaComNotaEncontrada.NumeroDaParcela.ToString();
                    previsao.SerieStr = parcelaComNotaEncontrada.SerieStr;
                }

                var parcelaComItemDeFormularioEncontrada =
                    parcelas.FirstOrDefault(x => x.ItemDeFormulario > decimal.Zero);

                if (parcelaComItemDeFormularioEncontrada != null)
                {
                    previsao.ItemDeFormulario = parcelaComItemDeFormularioEncontrada.ItemDeFormulario;
                }

                var parcelaComNumeroFatura = parcelas.FirstOrDefault(x => !string.IsNullOrEmpty(x.NumeroDaFatura));
                if (parcelaComNumeroFatura != null) previsao.NumeroDaFatura = parcelaComNumeroFatura.NumeroDaFatura;

                var parcelaComTipoDeTransferencia =
                  parcelas.FirstOrDefault(x => (decimal)x.TipoTransfRealizar > decimal.Zero);

                // This writes into the shared lot parameter. When a later group has no such
                // instalment, it keeps the value set here.
                if (parcelaComTipoDeTransferencia != null)
                    parametroDaTransferenciaEmLote.TipoDeTransferenciaEnum =
                        (TipoTransferenciaPadraoEnum)parcelaComTipoDeTransferencia.TipoTransfRealizar;

                // The transfer type, transfer data and payment form are set before the currency
                // conversion and before the instalments are attached. The validator below reads
                // their results.
                ObtemTipoDeTransferencia(parametroDaTransferenciaEmLote, contratoBancario, contaPadraoSelecionada, bancoDoPagamento, previsao);
                var ocorrenciasDoPagamento = ObtemOcorrenciaPagamento(EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento, "Inclusão de Pagamento no SAP");
                previsao.ListaDeOcorrenciasDoPagamento.Add(ocorrenciasDoPagamento);
                UpdateDadosTransferencia(contratoBancario, previsao, bancoDoPagamento);
                ObterFormaDePagamentoBancoTransferenciaEmLote(previsao);
                // Converts this group's foreign-currency totals and overwrites the BoeSum set
                // above.
                ConverterValorParaMoedaCorrenteSeNecessarioTransferenciaEmLote(parcelas, previsao, grupoFornecedor);
                previsao.IncluirParcela(parcelas.Where(x => x.CodigoFornecedor == grupoFornecedor.Key).ToArray());

                previsao.CreateDate = _dataDoServidor.DataAgora();
                previsao.DueDate = dataDePagamento;
                // Computed from the instalments just attached, so it must stay after
                // IncluirParcela.
                previsao.NumeroDaNota = ObterNumeroDaNota(previsao.Parcelas);

                // Built only after the forecast is complete, because it copies the forecast's
                // final bank, account, transfer and amount values.
                MeioDePagamentoTransferencia meioDePagamentoDaTransferencia = new MeioDePagamentoTransferencia(
                  new ValidadorDeMeioDePagamentoTransferencia(_todasAsConfiguracaoesDeBancos, _todosContratos, _todosOsParametros))
                {
                    CodigoDoBanco = previsao.CodigoBanco,
                    CodigoDoContrato = previsao.CodigoDoContrato,
                    CodigoDaContaDoFornecedor = previsao.CodigoContaDoForn,
                    NumeroDaConta = previsao.NumeroDaConta,
                    NumeroDaAgencia = previsao.NumeroDaAgencia,
                    FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)previsao.FormaDePagamentoBanco,
                    CodigoDoTipoDeTransferencia = previsao.TipoTransf,
                    DataDePagamento = dataDePagamento,
                    FinalidadeDoDocOuTed = previsao.Finalidade,
                    SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)previsao.SegmentoDoBoleto,
                    TipoDeTransferencia = previsao.TipoTransfEnum,
                    TipoDoBoleto = 0,
                    TotalDoPagamento = previsao.BoeSum,
                    TipoDePagamentoBanco = finalidadeDocTed?.TipoDePagamento ?? 0,
                    RestrigirProjeto = parametroDaTransferenciaEmLote.RestringirProjeto,
                    Projeto = parametroDaTransferenciaEmLote.Projeto,
                    ItemDeFormulario = parametroDaTransferenciaEmLote.ItemDeFormulario,
                    BeneficiarioDePagamento = contatoBeneficiario?.Codigo ?? 0,
                    TipoContaFornecedor = previsao.TipoContaFornecedor,
                    TipoChavePix = previsao.TipoChavePix,
                    ChavePix = previsao.ChavePix,
                    Contrato = contratoBancario,
                    ConfiguracaoDeBanco = configuracaoDoBanco,
                    PermitirRiscoSacado = previsao.PermitirRiscoSacado,
                    TaxaAntecipacao = previsao.TaxaAntecipacao,
                    Operacao = previsao.Operacao,
                };

                // The forecast starts as valid. The branch check and the validation below can only
                // clear the flag.
                previsao.BoletoEhValido = true;
                ValidarParcelasRestringidasPorFilialSeNecessario(previsao);
                if (_parametrosPagamento != null && _parametrosPagamento.SugerirObservacaoDoumentoNaPrevisao)
                {
                    // Distinct non-empty observations are joined with commas. For example, "A",
                    // "B" and "A" become "A, B".
                    var observacoes = string.Join(", ", parcelas.Where(x => string.IsNullOrEmpty(x.Observacao) == false).GroupBy(x => x.Observacao).Select(x => x.Key));
                    meioDePagamentoDaTransferencia.Observacoes = observacoes;
                    previsao.Observacao = observacoes;
                }

                meioDePagamentoDaTransferencia.AtualizarMeioDePagamento(previsao.TipoMeioPagamentoEnum);
                // A validation failure does not stop the loop. The message is stored without its
                // "Validation failed: " prefix and with line breaks turned into spaces, and it
                // replaces any branch message written just before.
                try
                {
                    meioDePagamentoDaTransferencia.ValidateAndThrow();
                }
                catch (Exception ex)
                {
                    previsao.BoletoEhValido = false;
                    previsao.LogValidacao = ex.Message.Replace("Validation failed: ", "").Replace("\n", " ").Replace("\r", " ");
                }
                ValidarEPreencherLogParaContratoPadraoFilial(parametroDaTransferenciaEmLote.PagarNoContratoPadraoDaFilial, previsao);
                previsao.VinculeMeioDePagamento(meioDePagamentoDaTransferencia);
                listaDePrevisaoDePagamento.Add(previsao);
            }
        }

        /// <summary>
        /// Does nothing unless the forecast's contract restricts branches. In that case every
        /// attached instalment's Filial must be one of the contract's FilialId values.
        /// </summary>
        public void ValidarParcelasRestringidasPorFilialSeNecessario(Boleto previsao)
        {
            if (!previsao.Contrato.RestringirFilial)
                return;

            var filiaisContratoIds = previsao.Contrato.Filiais.Select(c => c.FilialId);
            var filialParcelaIds = previsao.Parcelas.Select(p => p.Filial);
            // All returns true for a forecast with no instalments, so that case passes.
            var eh = filialParcelaIds.All(f => filiaisContratoIds.Contains(f));
            if (!eh)
            {
                previsao.BoletoEhValido = eh;
                previsao.LogValidacao = "Parcela não vinculada nas filiais do contrato";
            }
        }

        /// <summary>
        /// Converts foreign-currency instalments to the company currency only when the
        /// document-currency parameter says to convert to the company currency. BoeSum is then recalculated from the converted
        /// amounts.
        /// </summary>
        private void ConverterValorParaMoedaCorrenteSeNecessarioTransferenciaEmLote
         (List<Parcela> parcelas, Boleto previsao, IGrouping<string, Parcela> grupoFornecedor = null)
        {
            // Without loaded parameters, amounts and BoeSum are left as they are.
            if (_parametrosPagamento == null)
                return;
            if (_parametrosPagamento.ConsiderarValorMoedaDocumento != (int)Parametros.ConsiderarValorMoedaDocumentoEnum.MoedaDocumentoConverterMoedaCorrente)
                return;

            // Without a group, every instalment in the list is converted and summed. With a group,
            // only that supplier's instalments are.
            var parcelasAConverter = grupoFornecedor == null
                     ? parcelas
                     : parcelas.Where(p => p.CodigoFornecedor == grupoFornecedor.Key).ToList();
            parcelasAConverter.ForEach(parcela =>
            {
                if (parcela.Moeda == _detalheDaEmpresa.MoedaCorrente) return;
                // A zero rate keeps the amount unchanged. Otherwise the amount is multiplied by
                // the rate and rounded to two places with banker's rounding. For example, 123.45
                // at rate 5.2 becomes 641.94. The instalment objects themselves are changed.
                var valorConvertido = parcela.TaxaMoedaCorrente == decimal.Zero
                                  ? parcela.TotalDoPagamento
                                  : Decimal.Round(parcela.TotalDoPagamento * parcela.TaxaMoedaCorrente, 2);
                parcela.TotalDoPagamento = valorConvertido;
            });

            // The total covers all selected instalments, including those already in the company
            // currency, and replaces the forecast's BoeSum.
            var totalConvertido = grupoFornecedor == null
                     ? parcelas.Sum(p => p.TotalDoPagamento)
                     : parcelas.Where(p => p.CodigoFornecedor == grupoFornecedor.Key).Sum(p => p.TotalDoPagamento);
            previsao.BoeSum = totalConvertido;
        }
    }
}
