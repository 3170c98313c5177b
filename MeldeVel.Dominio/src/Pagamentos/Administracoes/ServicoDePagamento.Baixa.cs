/*
 * Builds the records a payment settlement posts: for each branch in a payment it creates one
 * accounts-payable document (ContaPagar) with one line per instalment, plus a LancamentoPagamento
 * tracking record. It also picks the company bank account that matches a payment contract,
 * composes the journal note text for each instalment, and, for anticipations, records a
 * risk-sacado journal entry that debits the contract's risk account and credits the partner. The
 * LancamentoPagamento list is the shared state between steps: ObterContasPagarAPartirDoPagamento
 * appends one record per branch, and PreencherContasAPagarDoLancamentoPagamento later finds the
 * record for a ContaPagar's branch and stores that document's NumeroInterno on it.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento
    {
        /// <summary>
        /// Returns a new list holding only the instalments whose FilialId equals the given branch,
        /// in their original order, so the caller's list is left as it was; no match gives an empty
        /// list.
        /// </summary>
        private List<PagamentoParcela> ObterParcelasDaFilial(
            List<PagamentoParcela> parcelasDoPagamento,
            int codigoDaFilial)
            => parcelasDoPagamento
                .Where(p => p.FilialId == codigoDaFilial)
                .ToList();

        /// <summary>
        /// Links a tracking record to its payable document through the branch code, which works
        /// because ObterContasPagarAPartirDoPagamento adds one record per branch.
        /// </summary>
        private void PreencherContasAPagarDoLancamentoPagamento(
            List<LancamentoPagamento> lancamentosPagamento,
            ContaPagar contaPagar)
        {
            // Nothing to link when the list is empty; the method also does nothing when no record
            // has the payable's branch.
            if (!lancamentosPagamento.Any())
                return;

            // Only the first record for the branch is updated, so a list holding two records for
            // one branch would leave the second without a payable number.
            LancamentoPagamento lancamento = lancamentosPagamento
                .FirstOrDefault(l => l.CodigoDaFilial == contaPagar.CodigoDaFilial);

            if (lancamento != null)
                lancamento.CodigoContasPagar = contaPagar.NumeroInterno;
        }

        /// <summary>
        /// Returns (null, null) unless ValidarSeEhProvisionamentoComRiscoSacado accepts the case;
        /// otherwise it saves a two-line journal entry, stores its id on the instalment and returns
        /// the entry together with a matching LancamentoPagamento record.
        /// </summary>
        private (LancamentoContabil lcm, LancamentoPagamento lcmPagamento) ObterLcmParceiroEContaDoRiscoSacadoSeNecessario(
            Parceiro parceiroRiscoSacado,
            ContratoBancarioDePagamento contrato,
            PagamentoParcela parcela,
            List<LancamentoPagamento> lancamentosPagamentos,
            Boleto boleto,
            string codigoRetorno,
            DateTime dataDePagamento,
            bool ehAntecipacao,
            DateTime dataRealVencimento = default)
        {
            // The parameters that follow the check are not read when it fails, and the instalment
            // is left without a LancamentoRiscoSacadoId.
            if (!ValidarSeEhProvisionamentoComRiscoSacado(contrato, boleto, ehAntecipacao))
                return (null, null);

            // A default dataRealVencimento equals DateTime.MinValue, so leaving the argument out
            // makes the boleto's DueDate the due date of the entry.
            DateTime dataVencimento = dataRealVencimento != DateTime.MinValue ? dataRealVencimento : boleto.DueDate;

            var lcm = new LancamentoContabil()
            {
                DataVencimento = dataVencimento,
                DataLancamento = dataDePagamento,
                DataDocumento = dataDePagamento,
                DataReferencia = dataDePagamento,
                Referencia = boleto.DocumentoId.ToString()
            };

            // Example: document 812 for partner "Alfa Ltda" gives "Doc 812 - Alfa Ltda"; the same
            // text is reused as the Observacao of the tracking record.
            var observacaoLcm = string.Format("Doc {0} - {1}", parcela.DocumentoId, parceiroRiscoSacado.RazaoSocial);
            lcm.Historico = observacaoLcm;

            List<LancamentoContabilLinha> linhasDoLancamento = ObterLinhasDoLancamentoContabilDeRiscoSacado(contrato, parceiroRiscoSacado, parcela);
            lcm.Linhas.AddRange(linhasDoLancamento);

            // The entry is saved here, before the tracking record is built, because that record
            // needs the id this call returns.
            int idLancamentoContabil = _todosOsLancamentosContabil.Incluir(lcm, null);

            // Stores the new journal id on the instalment object itself, so the caller's instance
            // carries the link.
            parcela.LancamentoRiscoSacadoId = idLancamentoContabil;

            LancamentoPagamento lancamentoPagamento = ObterLancamentoPagamentoDoRiscoSacado(parceiroRiscoSacado, contrato, parcela, boleto, observacaoLcm, codigoRetorno, idLancamentoContabil);

            return (lcm, lancamentoPagamento);
        }

        /// <summary>
        /// True only when all hold: the payment is an anticipation, the boleto is not already in
        /// the Antecipado state, the contract suggests the default risk partner, and the contract
        /// has both a risk partner code and a risk account code that are non-empty.
        /// </summary>
        private bool ValidarSeEhProvisionamentoComRiscoSacado(ContratoBancarioDePagamento contrato, Boleto boleto, bool ehAntecipacao)
        {
            if (!ehAntecipacao)
                return false;

            // An already anticipated boleto gets no second risk entry.
            if (boleto.BoletoSituacaoEnum == BoletoSituacao.Antecipado)
                return false;

            return contrato.SugerirRiscoSacadoPadraoNaPrevisaoPagamento
                && !string.IsNullOrEmpty(contrato.ParceiroRiscoSacadoCodigo)
                && !string.IsNullOrEmpty(contrato.ContaRiscoSacadoCodigo);
        }
        /// <summary>
        /// Both lines carry the instalment's TotalDoPagamento, so the entry balances: a debit of
        /// 1,000 on the risk account is matched by a credit of 1,000 to the partner, both under the
        /// contract's branch.
        /// </summary>
        private List<LancamentoContabilLinha> ObterLinhasDoLancamentoContabilDeRiscoSacado(ContratoBancarioDePagamento contrato, Parceiro parceiro, PagamentoParcela parcela)
        {
            List<LancamentoContabilLinha> linhasDoLancamento = new List<LancamentoContabilLinha>()
            {
                new LancamentoContabilLinha(){
                    FilialId = contrato.CodigoDaFilial,
                    ContaContabil = contrato.ContaRiscoSacadoCodigo,
                    ValorDebito = parcela.TotalDoPagamento,
                    DocumentoId = parcela.DocumentoId
                },
                new LancamentoContabilLinha(){
                    FilialId = contrato.CodigoDaFilial,
                    ParceiroCodigo = parceiro.Codigo,
                    ValorCredito = parcela.TotalDoPagamento,
                    DocumentoId = parcela.DocumentoId
                }
            };

            return linhasDoLancamento;
        }

        /// <summary>
        /// Links the risk entry to the boleto through BoeKey and to the journal entry through
        /// lancamentoId, with the return code converted from text to an int.
        /// </summary>
        private LancamentoPagamento ObterLancamentoPagamentoDoRiscoSacado(Parceiro parceiro, ContratoBancarioDePagamento contrato, PagamentoParcela parcela, Boleto boleto, string observacaoLcm, string codigoRetorno, int lancamentoId)
        {
            return new LancamentoPagamento()
            {
                CodigoParcela = parcela.DocumentoId,
                TipoLancamento = TipoLancamentoPagamentoEnum.RiscoSacado.GetDescription(),
                NumeroPagamento = boleto.BoeKey,
                NumeroParceiro = parceiro.Codigo,
                NomeParceiro = parceiro.RazaoSocial,
                CodigoDaFilial = parcela.FilialId,
                Observacao = observacaoLcm,
                IdLancamentoContabil = lancamentoId,
                CodigoRetorno = codigoRetorno.To<int>()
            };
        }

        /// <summary>
        /// Keeps the boleto's loaded instalments unless it has none or the contract settles each
        /// return item on its own; in those two cases they are reloaded by the boleto number.
        /// </summary>
        private void PreencherParcelasDoBoletoSeNecessario(ContratoBancarioDePagamento contrato, Boleto boleto)
        {
            if (boleto.Parcelas.Any() && !contrato.ProcessarBaixaIndividualRetorno)
                return;

            boleto.Parcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(boleto.BoeNum);
        }

        /// <summary>
        /// Loads the company accounts for the contract's bank code, then keeps those whose country,
        /// bank, account number and agency agree with the contract, comparing trimmed text.
        /// </summary>
        private ContaBancariaDaEmpresa ObterContaBancariaDaEmpresa(ContratoBancarioDePagamento contrato)
        {
            var listaDeBancos = _todasAsContasBancariasDaEmpresa
                .ObterTodasPor(new List<string>() { contrato.CodigoDoBanco });
            // Account and agency numbers are compared by the part before the first hyphen with
            // leading zeros removed, so "00123-4" and "123" both give "123"; a missing agency on
            // either side counts as an empty string.
            var listaDeBancosParecidos = listaDeBancos?.Where(conta =>
                        conta.CodigoDoPais.Trim() == contrato.PaisDoBanco?.Trim() &&
                        conta.CodigoDoBanco.Trim() == contrato.CodigoDoBanco?.Trim() &&
                        (conta.NumeroDaConta?
                            .Trim().TrimStart('0').Split('-')[0] == contrato.ContaCorrente?
                                .Trim().TrimStart('0').Split('-')[0] &&
                         conta.DigitoVerificadoDaConta?.Trim() == contrato.ContaDigito?.Trim() ||
                         conta.NumeroDaConta?.Trim()
                            .TrimStart('0').Split('-')[0] == contrato?.ContaCorrente?.Trim()
                                .TrimStart('0').Split('-')[0]) &&
                        (conta.NumeroDaAgencia?.Trim().TrimStart('0').Split('-')[0] ?? string.Empty) ==
                            (contrato.Agencia?.Trim().TrimStart('0').Split('-')[0] ?? string.Empty)).ToList(); ;
            // A single match is returned as is; with none, the second pass below also finds
            // nothing and the method returns null, which makes ObterContasPagarAPartirDoPagamento
            // throw when it is passed on.
            if (listaDeBancosParecidos?.Count == 1)
                return listaDeBancosParecidos.FirstOrDefault();

            // With several matches, the same test runs again without dropping leading zeros, so an
            // account stored as "123" wins over "00123" when the contract says "123"; if none
            // passes, null is returned.
            return listaDeBancosParecidos?.FirstOrDefault(conta =>
                        conta.CodigoDoPais.Trim() == contrato.PaisDoBanco?.Trim() &&
                        conta.CodigoDoBanco.Trim() == contrato.CodigoDoBanco?.Trim() &&
                        (conta.NumeroDaConta?.Trim().Split('-')[0] == contrato.ContaCorrente?.Trim()
                                .Split('-')[0] &&
                         conta.DigitoVerificadoDaConta?.Trim() == contrato.ContaDigito?.Trim() ||
                         conta.NumeroDaConta?.Trim().Split('-')[0] == contrato?.ContaCorrente?.Trim()
                                .Split('-')[0]) &&
                        (conta.NumeroDaAgencia?.Trim().Split('-')[0] ?? string.Empty) ==
                            (contrato.Agencia?.Trim().Split('-')[0] ?? string.Empty));
        }



        /// <summary>
        /// Turns a payment into one payable document per branch, with its ledger account, total,
        /// currency and instalment lines, and appends one tracking record per branch when a list is
        /// given.
        /// </summary>
        private List<ContaPagar> ObterContasPagarAPartirDoPagamento(
            Pagamento pagamento,
            DateTime dataProcessamento,
            ContratoBancarioDePagamento contratoBancarioDePagamento,
            ContaBancariaDaEmpresa contaBancariaEmpresa,
            int codigoRetorno,
            List<LancamentoPagamento> lancamentosPagamento = null,
            bool ehAntecipacao = false)
        {
            // Every document needs the company account's ledger code, so the whole payment is
            // refused when no bank account was found.
            if (contaBancariaEmpresa == null)
            {
                throw new Exception("Conta bancária da empresa não encontrada [País:" + contratoBancarioDePagamento.PaisDoBanco
                    + " Banco:" + contratoBancarioDePagamento.CodigoDoBanco
                    + " Conta: " + contratoBancarioDePagamento.ContaCorrente
                    + "] para a baixa do pagamento!");
            }

            List<ContaPagar> contasPagar = new List<ContaPagar>();

            // Grouping by branch gives one payable document per branch; the first instalment of
            // each group supplies the partner, note and currency for the whole document.
            List<IGrouping<int, PagamentoParcela>> gruposPorFilial = pagamento.Parcelas
                .GroupBy(x => x.FilialId)
                .ToList();

            gruposPorFilial.ForEach(grupo =>
            {
                PagamentoParcela primeiraParcela = grupo.FirstOrDefault();

                if (primeiraParcela == null)
                    throw new Exception($"Nenhum parcela selecionada para baixa do pagamento Nº[{pagamento.Codigo}] do Parceiro [{pagamento.ParceiroCodigo}-{pagamento.ParceiroNome}]");

                // Keeps the first comma-separated part of the payment's note number: "1501,1502"
                // gives "1501".
                primeiraParcela.NumeroNota = pagamento.NumeroDaNota.Split(',').First();

                // A DateTime.MinValue processing date means none was given, so the first
                // instalment's due date becomes the document, posting and transfer date.
                DateTime dataDePagamento = dataProcessamento != DateTime.MinValue ? dataProcessamento : primeiraParcela.DataVencimento;
                // The instalment's form item is used only when it is positive; otherwise the
                // payment's is used.
                int itemDeFormulario = primeiraParcela.ItemDeFormulario > 0 ? primeiraParcela.ItemDeFormulario : pagamento.ItemDeFormulario;
                ContaPagar contaPagar = new ContaPagar()
                {
                    CodigoDoParceiro = primeiraParcela.ParceiroCodigo,
                    NomeDoParceiro = primeiraParcela.ParceiroNome,
                    CodigoDaFilial = primeiraParcela.FilialId,
                    DataDeVencimento = dataDePagamento,
                    DataDeLancamento = dataDePagamento,
                    DataDoDocumento = dataDePagamento,
                    TipoDeObjeto = ContaPagarTipoEnum.ContaPagarFornecedor,
                    ObervacoesDoDiario = ObterHistoricoPorPagamentoParcela(primeiraParcela, contratoBancarioDePagamento),
                    ItemDeFormulario = itemDeFormulario
                };

                FilialDoContratoDePagamento contratoFilial = (contratoBancarioDePagamento.Filiais
                    .FirstOrDefault(x => x.FilialId == primeiraParcela.FilialId));

                // The ledger account is chosen by steps in which a later rule overrides an earlier
                // one: the company bank account's ledger account, then a transit branch's credit
                // account, then its transit account when the contract groups settlements by
                // payment type, and finally the contract's risk account for an anticipation.
                string contaContabil = contaBancariaEmpresa.ContaContabil;
                if (contratoFilial != null && contratoFilial.Transitoria)
                    contaContabil = contratoFilial.ContaCredito;

                if (contratoFilial != null && contratoFilial.Transitoria && contratoBancarioDePagamento.AgrupaBaixaTipoPag)
                {
                    contaContabil = contratoFilial.ContaTransitoria;
                }

                if (ehAntecipacao)
                {
                    contaContabil = contratoBancarioDePagamento.ContaRiscoSacadoCodigo;
                }

                // The total is the sum of the group's TotalDoPagamento, except when the
                // instalment's currency differs from the company currency and the parameter is 4.
                decimal valorTotal = grupo.Sum(p => p.TotalDoPagamento);
                if (_detalheDaEmpresa.MoedaCorrente == primeiraParcela.Moeda)
                    valorTotal = grupo.Sum(p => p.TotalDoPagamento);
                if (_detalheDaEmpresa.MoedaCorrente != primeiraParcela.Moeda && _parametrosPagamento.ConsiderarValorMoedaDocumento == 3)
                    valorTotal = grupo.Sum(p => p.TotalDoPagamento);
                // In that case each amount is divided by its own rate, with a rate of zero read as
                // 1: 500 at a rate of 5 gives 100.
                if (_detalheDaEmpresa.MoedaCorrente != primeiraParcela.Moeda && _parametrosPagamento.ConsiderarValorMoedaDocumento == 4)
                    valorTotal = grupo.Sum(p => p.TotalDoPagamento / (p.TaxaMoedaCorrente == 0 ? 1 : p.TaxaMoedaCorrente));
                // A parameter of 0 puts the transfer in the company currency; any other value uses
                // the first instalment's currency.
                string moedaDocumento = _parametrosPagamento.ConsiderarValorMoedaDocumento == 0
                        ? _detalheDaEmpresa.MoedaCorrente
                        : primeiraParcela.Moeda;

                // The reference falls back to the document id when the first instalment has no
                // note number.
                contaPagar.Transferencia = new ContaPagarTransferencia()
                {
                    ContaContabil = contaContabil,
                    Referencia = primeiraParcela.NumeroDaNota ?? primeiraParcela.DocumentoId.ToString(),
                    DataTransferencia = dataDePagamento,
                    ValorTotal = valorTotal,
                    Moeda = moedaDocumento,
                    TaxaMoeda = primeiraParcela.TaxaMoedaCorrente
                };
                foreach (var parcela in grupo)
                {
                    string obervacoesDoDiario = ObterHistoricoPorPagamentoParcela(parcela, contratoBancarioDePagamento);

                    // With parameter 3 the paid amount is the foreign total times the rate (100 at
                    // 5 gives 500); otherwise it is the foreign total unchanged.
                    ContaPagarParcela contaPagarParcela = new ContaPagarParcela()
                    {
                        DocumentoId = parcela.DocumentoId,
                        TipoDocumentoId = parcela.TipoDocumento,
                        ParcelaId = parcela.ParcelaId,
                        ValorTotalPagamento = _parametrosPagamento.ConsiderarValorMoedaDocumento == 3
                            ? parcela.TotalMoedaEstrangeira * parcela.TaxaMoedaCorrente
                            : parcela.TotalMoedaEstrangeira,
                        ValorDoDesconto = parcela.ValorDoDesconto,
                        ValorTotalDocumento = parcela.TotalMoedaEstrangeira,
                        Dimensao1 = parcela.Dimensao1,
                        Dimensao2 = parcela.Dimensao2,
                        Dimensao3 = parcela.Dimensao3,
                        Dimensao4 = parcela.Dimensao4,
                        Dimensao5 = parcela.Dimensao5,
                        ObservacaoDiario = obervacoesDoDiario,
                        ItemDeFormulario = itemDeFormulario
                    };

                    // For document type 30 a positive discount is added back to the document
                    // total: 950 with a 50 discount becomes 1,000.
                    if (parcela.TipoDocumento == 30 && parcela.ValorDoDesconto > 0)
                        contaPagarParcela.ValorTotalDocumento += parcela.ValorDoDesconto;

                    // Instalment amounts are copied into user fields as doubles, and the interest
                    // type as text.
                    contaPagarParcela.CamposDeUsuario.Add("U_TotalAPagar", parcela.TotalAPagar.To<double>());
                    contaPagarParcela.CamposDeUsuario.Add("U_ValorDoDesconto", parcela.ValorDoDesconto.To<double>());
                    contaPagarParcela.CamposDeUsuario.Add("U_PorcentMulta", parcela.PorcentagemMulta.To<double>());
                    contaPagarParcela.CamposDeUsuario.Add("U_ValorMulta", parcela.ValorMulta.To<double>());
                    contaPagarParcela.CamposDeUsuario.Add("U_PrcJurosMora", parcela.PorcentagemJurosMora.To<double>());
                    contaPagarParcela.CamposDeUsuario.Add("U_TipoDeJurosId", parcela.TipoJuros.To<string>());
                    contaPagarParcela.CamposDeUsuario.Add("U_ValorDoJurosMora", parcela.ValorTotalJurosMora.To<double>());
                    contaPagarParcela.CamposDeUsuario.Add("U_TotalDoPagamento", parcela.TotalDoPagamento.To<double>());
                    contaPagarParcela.CamposDeUsuario.Add("U_ImpostoRetidoPag", parcela.ValorDoImpostoRetido.To<double>());
                    // The access-key field is added only when the instalment has a key.
                    if (!string.IsNullOrEmpty(parcela.ChaveDeAcesso))
                        contaPagarParcela.CamposDeUsuario.Add("U_ChaveAcesso", parcela.ChaveDeAcesso);

                    contaPagar.Parcelas.Add(contaPagarParcela);
                }
                // The note limit depends on the platform version reported by EhSap10OuSuperior.
                int maximoHistorico = _todosSboVersion.EhSap10OuSuperior() ? MaximoHistSap10 : MaximoHistSap09;

                // Document and payment number both come from the payment's BoletoId, cast to int.
                LancamentoPagamento lancamentoPagamento = new LancamentoPagamento()
                {
                    CodigoRetorno = codigoRetorno,
                    CodigoParcela = primeiraParcela.DocumentoId,
                    TipoLancamento = TipoLancamentoPagamentoEnum.ContasPagar.GetDescription(),
                    NumeroDocumento = (int)pagamento.BoletoId,
                    NumeroPagamento = (int)pagamento.BoletoId,
                    NumeroParceiro = primeiraParcela.ParceiroCodigo,
                    NomeParceiro = primeiraParcela.ParceiroNome,
                    CodigoDaFilial = primeiraParcela.FilialId,
                    Observacao = primeiraParcela.ObervacoesDoDiario.MaxLength(maximoHistorico)
                };

                // Callers that pass no list get only the payable documents and no tracking
                // records.
                if (lancamentosPagamento != null)
                    lancamentosPagamento.Add(lancamentoPagamento);

                contasPagar.Add(contaPagar);
            });

            return contasPagar;
        }

        /// <summary>
        /// Builds one instalment's journal note from a template chosen for its branch, or from a
        /// fixed fallback when that gives nothing, and cuts the result to the version-dependent
        /// limit.
        /// </summary>
        private string ObterHistoricoPorPagamentoParcela(PagamentoParcela parcela, ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            int maximoHistorico = _todosSboVersion.EhSap10OuSuperior() ? MaximoHistSap10 : MaximoHistSap09;

            // A null contract or a contract with no entry for the branch leaves the branch
            // template null.
            string templateObservacao = contratoBancarioDePagamento
                ?.Filiais
                ?.FirstOrDefault(x => x.FilialId == parcela.FilialId)
                ?.ObservacaoLcm;

            // A blank branch template falls back to the contract's general template, both trimmed.
            string templateObservacaoAJuntar = !string.IsNullOrEmpty(templateObservacao?.Trim())
                ? templateObservacao.Trim()
                : contratoBancarioDePagamento?.TemplateObservacaoDiario?.Trim();

            // The instalment is first turned into a Parcela because ObterObservacaoDiario takes
            // that type with the template.
            string obervacoesDoDiario = ObterObservacaoDiario(ObterParcelaDePacelaPagamento(parcela), templateObservacaoAJuntar);

            // Any non-empty result is used, cut to the limit.
            if (!string.IsNullOrEmpty(obervacoesDoDiario))
                return obervacoesDoDiario.MaxLength(maximoHistorico);

            string numeroDoDocumento;
            // Fallback text by document type: an inbound invoice gives "NF 4521" from the note
            // number, a manual journal entry or supplier advance gives "Doc 812" from the document
            // id, and any other type gives an empty part.
            switch ((TiposDeDocumentosDaParcelaEnum)parcela.TipoDocumento)
            {
                case TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada:
                    numeroDoDocumento = $"NF {parcela.NumeroDaNota}";
                    break;
                case TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento:
                case TiposDeDocumentosDaParcelaEnum.AdiantamentoDeFornecedor:
                    numeroDoDocumento = $"Doc {parcela.DocumentoId}";
                    break;
                default:
                    numeroDoDocumento = string.Empty;
                    break;
            }

            // Example: "Ref. NF 4521 - Alfa Ltda"; for the other types the middle stays empty,
            // giving "Ref.  - Alfa Ltda".
            obervacoesDoDiario = $"Ref. {numeroDoDocumento} - {parcela.ParceiroNome}";

            return obervacoesDoDiario.MaxLength(maximoHistorico);
        }

        /// <summary>
        /// Copies a payment instalment into a new Parcela so the note builder can read it;
        /// NumeroInterno and NumeroManual both get the document id.
        /// </summary>
        private Parcela ObterParcelaDePacelaPagamento(PagamentoParcela parcela)
        {
            return new Parcela()
            {
                CodigoDoTipoDeDocumento = parcela.TipoDocumento,
                NumeroInterno = parcela.DocumentoId,
                NumeroManual = parcela.DocumentoId,
                NumeroDaParcela = parcela.ParcelaId.To<short>(),
                NumeroNota = parcela.NumeroDaNota.To<int>(),
                SerieStr = parcela.SerieStr,
                CodigoFornecedor = parcela.ParceiroCodigo,
                NomeFornecedor = parcela.ParceiroNome,
                DataDocumento = parcela.DataDocumento,
                DataLancamento = parcela.DataLancamento,
                DataVencimento = parcela.DataVencimento,
                FormaDePagamento = parcela.FormaPagamento,
                CondicaoDePagamento = parcela.CondicaoPagamento.To<short>(),
                PercentualDaParcela = parcela.PercentualParcela,
                ValorParcela = parcela.ValorParcela,
                ValorPago = parcela.ValorPago,
                CodigoDaFilial = parcela.FilialId,
                TotalAPagar = parcela.TotalAPagar,
                PorcentagemDesconto = parcela.PorcentagemDesconto,
                ValorDoDesconto = parcela.ValorDoDesconto,
                PorcentagemMulta = parcela.PorcentagemMulta,
                ValorMulta = parcela.ValorMulta,
                PorcentagemJurosMora = parcela.PorcentagemJurosMora,
                TipoDeJurosId = parcela.TipoJuros,
                ValorTotalJurosMora = parcela.ValorTotalJurosMora,
                TotalDoPagamento = parcela.TotalDoPagamento,
                ValorDoImpostoRetido = parcela.ValorDoImpostoRetido,
                PercentualDescontoMoedaEstrangeira = parcela.PercentualDescontoMoedaEstrangeira,
                ValorDescontoMoedaEstrangeira = parcela.ValorDescontoMoedaEstrangeira,
                TotalMoedaEstrangeira = parcela.TotalMoedaEstrangeira,
                Projeto = parcela.Projeto,
                Dimensao1 = parcela.Dimensao1,
                Dimensao2 = parcela.Dimensao2,
                Dimensao3 = parcela.Dimensao3,
                Dimensao4 = parcela.Dimensao4,
                Dimensao5 = parcela.Dimensao5,
                Observacao = parcela.ObervacoesDoDiario,
                ChaveDeAcesso = parcela.ChaveDeAcesso,
                CodigoDeBarras = parcela.CodigoDeBarras,
                LinhaDigitavel = parcela.LinhaDigitavel,
                TipoImposto = parcela.TipoImposto,
                Moeda = parcela.Moeda,
                TaxaMoedaCorrente = parcela.TaxaMoedaCorrente,
                ContaPagarId = parcela.ContaPagarId
            };
        }

        /// <summary>
        /// True when at least one contract is active and has online API payment turned on.
        /// </summary>
        public bool EhParaExibirPagamentoOnline()
            => _servicoDoContrato.ObterTodos()
            .Count(x => !x.Inativo && x.PagamentoOnlineApi) > 0;
    }
}
