/*
 * Builds, saves and previews bank collection slips (boletos) as part of the shared
 * ServicoDeBoletoDeCobranca service. GerarBoletoAgrupado turns each installment of one document
 * into a BoletoDeCobranca, resolving company, contract, currency, withheld tax, interest, fine and
 * discount. ObterBoletoAgrupado merges a list of such slips into one slip whose Parcelas list
 * keeps the per-installment detail. SalvarBoletoAgrupado persists slips with a positive value and
 * reports the others. The remaining methods hand a test slip to the repository to list fields or
 * render a layout preview for a contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.DadosFiscais;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using System.Security.Cryptography;
using System.Globalization;
using System.IO;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Merges slips into one grouped slip. The list must not be empty, because the First or
        /// Last call on the next line throws on an empty sequence.
        /// </summary>
        private BoletoDeCobranca ObterBoletoAgrupado(List<BoletoDeCobranca> boletoAgrupado)
        {
            // The base slip is the one with the latest due date when grouping uses the last
            // installment's due date, otherwise the earliest. The base takes its due date, partner
            // and contract fields from that slip, and the result of Copy receives the totals
            // below.
            var primeiroBoletoAgrupado = _configuracaoGeral.DataAgrupamentoEnum == DataDoAgrupamentoEnum.VencimentoUltimaParcela ? boletoAgrupado.OrderBy(b => b.DataVencimento).Last().Copy<BoletoDeCobranca>() : boletoAgrupado.OrderBy(b => b.DataVencimento).First().Copy<BoletoDeCobranca>();

            // A single slip is returned as it is, with no Parcelas rows and no summed totals.
            if (boletoAgrupado.Count <= 1)
                return primeiroBoletoAgrupado;

            // Notes are taken once per distinct pair of document and note. For example,
            // installments 1 and 2 of document 10 with note "A" and document 11 with note "B" give
            // "A<br>B".
            var dadosDasParcelas = boletoAgrupado.GroupBy(x => new { x.DocumentoId, x.Observacoes }).Select(g => g.Key.Observacoes).ToList();
            var textoDesc = string.Join("<br>", dadosDasParcelas.Select(x => $"{x}"));

            // Every slip in the list becomes one row in the base's Parcelas. This includes the
            // slip the base was taken from, so the sums below cover all the input slips.
            foreach (var boletoCobranca in boletoAgrupado)
            {
                var parcelaDaNota = new BoletoDeCobrancaParcela
                {
                    Parcela = boletoCobranca.ParcelaId,
                    DocumentoId = boletoCobranca.DocumentoId,
                    ValorDaParcela = boletoCobranca.ValorDaParcela,
                    ValorDoDesconto = boletoCobranca.DescontoFinanceiro,
                    ValorDeJuros = boletoCobranca.JurosPorAtraso,
                    ValorDeMulta = boletoCobranca.MultaPorAtraso,
                    SerialNota = boletoCobranca.SerialDaNf,
                    TipoDocumento = boletoCobranca.TipoDeDocumento,
                    ValorDoDocumento = boletoCobranca.ValorDocumento,
                    EmpresaId = boletoCobranca.EmpresaIdDocumento,
                    ValorImpostoRetidoPagamento = boletoCobranca.ImpostoRetinoNoPagamento,
                    NumeroNfse = boletoCobranca.NumeroNfse,
                    ChaveAcesso = boletoCobranca.ChaveAcesso,
                    DataEmissao = boletoCobranca.DataEmissao,
                    ValorNota = boletoCobranca.ValorNota,
                    NumeroNota = boletoCobranca.NumeroNota,
                    SerieNota = boletoCobranca.SerieNota,
                    StatusNota = boletoCobranca.StatusNota
                };

                primeiroBoletoAgrupado.Parcelas.Add(parcelaDaNota);
            }

            // The joined notes go through MaxLength(250) before they are stored.
            primeiroBoletoAgrupado.Observacoes = textoDesc.MaxLength(250);
            // A grouped slip gets the installment id supplied by the print-document service, not
            // the id of any of its installments.
            primeiroBoletoAgrupado.ParcelaId = _servicoDeDocumentoImpressao.BoletoAgrupadoParcelaId;
            primeiroBoletoAgrupado.ParcelasAgrupadas = true;
            primeiroBoletoAgrupado.SerialDaNf = string.Empty;
            primeiroBoletoAgrupado.DocumentoId = 0;
            primeiroBoletoAgrupado.DescontoFinanceiro = primeiroBoletoAgrupado.Parcelas.Sum(c => c.ValorDoDesconto);
            // The grouped document value is gross; the discount is kept in DescontoFinanceiro. For
            // example, installments of 100 and 50 with discounts of 2 and 1 give DescontoFinanceiro 3
            // and ValorDocumento 150, and ValorDaParcela is also the gross 150.
            primeiroBoletoAgrupado.ValorDocumento = primeiroBoletoAgrupado.Parcelas.Sum(c => c.ValorDoDocumento);
            // Interest, fine, installment value and withheld tax are also plain sums over the
            // Parcelas rows. For example, interest of 1.10 and 0.90 gives 2.00.
            primeiroBoletoAgrupado.JurosPorAtraso = primeiroBoletoAgrupado.Parcelas.Sum(c => c.ValorDeJuros);
            primeiroBoletoAgrupado.MultaPorAtraso = primeiroBoletoAgrupado.Parcelas.Sum(c => c.ValorDeMulta);
            primeiroBoletoAgrupado.ValorDaParcela = primeiroBoletoAgrupado.Parcelas.Sum(c => c.ValorDaParcela);
            primeiroBoletoAgrupado.ImpostoRetinoNoPagamento = primeiroBoletoAgrupado.Parcelas.Sum(c => c.ValorImpostoRetidoPagamento);
            primeiroBoletoAgrupado.MoedaEstrangeira = primeiroBoletoAgrupado.MoedaEstrangeira;
            primeiroBoletoAgrupado.MoedaDoBoleto = primeiroBoletoAgrupado.MoedaDoBoleto;
            // Posting and document dates take the latest value among the grouped slips, not the
            // base slip's value.
            primeiroBoletoAgrupado.DataLancamento = boletoAgrupado.Max(x => x.DataLancamento);
            primeiroBoletoAgrupado.DataDocumento = boletoAgrupado.Max(x => x.DataDocumento);
            primeiroBoletoAgrupado.NumeroNfse = string.Empty;
            primeiroBoletoAgrupado.ChaveAcesso = string.Empty;
            primeiroBoletoAgrupado.DataEmissao = null;
            primeiroBoletoAgrupado.ValorNota = 0;
            primeiroBoletoAgrupado.NumeroNota = string.Empty;
            primeiroBoletoAgrupado.SerieNota = string.Empty;
            primeiroBoletoAgrupado.StatusNota = string.Empty;
            primeiroBoletoAgrupado.BeneficiarioFinalCodigo = primeiroBoletoAgrupado.BeneficiarioFinalCodigo;
            primeiroBoletoAgrupado.BeneficiarioFinalNome = primeiroBoletoAgrupado.BeneficiarioFinalNome;
            primeiroBoletoAgrupado.InscricaoParceiro = primeiroBoletoAgrupado.InscricaoParceiro;

            return primeiroBoletoAgrupado;
        }

        /// <summary>
        /// Produces one unsaved slip for each open installment of the given document. If a contract
        /// is passed, it replaces every contract lookup. The discount, fine, interest and due-date
        /// arguments are handed on to the interest and discount helpers.
        /// </summary>
        private List<BoletoDeCobranca> GerarBoletoAgrupado(List<EmpresaLocal> empresasDoDocumento, DocumentoOuParcela documentoOuParcela, List<ParametroCobranca> parametrosCobranca, List<ContratoBancario> contratos, List<ParcelaDoDocumentoDoSap> listaParcelasDoDocumento, List<DocumentoDoSap> documentosDoSap, Parceiro parceiro, decimal descontoDoBoleto = 0, decimal multaDoBoleto = 0, decimal jurosDoBoleto = 0, DateTime dataDeVencimento = default(DateTime), ContratoBancario contrato = null)
        {
            var contratoPersonalizado = contrato;
            // If no company matches the document's branch, an empty EmpresaLocal is used. In that
            // case parametroCobranca is usually null.
            var empresaDoDocumento = empresasDoDocumento.FirstOrDefault(x => x.CodigoDaFilial == documentoOuParcela.FilialId) ?? new EmpresaLocal();
            var parametroCobranca = parametrosCobranca.FirstOrDefault(x => x.EmpresaId == empresaDoDocumento.Codigo);

            // Runs before the contract lookup below, which reads
            // documentoOuParcela.FormaDePagamento.
            AtribuirFormaDePagamento(empresaDoDocumento, documentoOuParcela, parametroCobranca, contratoPersonalizado);

            // Keeps only the installments whose DocEntry and ObjType both match this document, so
            // an entry of another document type with the same number is excluded.
            var listaDeParcelasDoDocumentoCorrente = listaParcelasDoDocumento.Where(x => x.DocEntry == documentoOuParcela.DocumentoId && x.ObjType == (int)documentoOuParcela.TipoDeDocumentoEnum).ToList();

            var parcelasDoDocumento = ObterParcelas(empresaDoDocumento, documentoOuParcela, parametroCobranca, parceiro, documentoOuParcela.ObterZeroSeNaoForBuscarPorParcela(), true, true, listaDeParcelasDoDocumentoCorrente).ToList();

            // Having no installments is an error unless the DANFE is printed together with the
            // slip. In that case the loop does not run and an empty list is returned.
            if (parcelasDoDocumento.IsEmpty() && (Parametros == null || !Parametros.ImprimirDanfeJuntoComBoleto))
                throw new Exception("Não há necessidade de criar boletos para esse documento, ou todos os boletos já "
                                               + "foram gerados, Serial do Doc. : [{0}]".Fmt(documentoOuParcela.SerialDaNota));

            // When payment-form matching per installment is off, or no configuration exists, the
            // document-level lookup may fall back to a contract found without the payment form.
            var permitirPesquisaSemUtilizarAFormaDePgto = !(_configuracaoGeral?.ConsiderarFormaPagamentoDaParcela ?? false);
            var contratoBancarioCorrente = contrato ?? _servicoDeContratoBancario.ObterPorFormaDePagamentoOuExcessao(empresaDoDocumento, documentoOuParcela.FormaDePagamento, permitirPesquisaSemUtilizarAFormaDePgto, contratos);
            var boletosCobranca = new List<BoletoDeCobranca>();
            var indice = 0;

            var serialNfse = _servicoDeDanfeXml.ObterSerialNfse(empresaDoDocumento, documentoOuParcela);
            var dadosFiscaisDoDocumento = _servicoDeDadosFiscais.ObterDadosFiscais(empresaDoDocumento, documentoOuParcela);

            foreach (var parcela in parcelasDoDocumento)
            {
                // The per-installment lookup applies only when the configuration asks for it, no
                // explicit contract was passed and no contract has been found yet. The first
                // contract found is then reused for the following installments.
                if (_configuracaoGeral?.ConsiderarFormaPagamentoDaParcela == true && contratoPersonalizado == null)
                {
                    if (contratoBancarioCorrente == null)
                        contratoBancarioCorrente = ObterContratoPelaFormaDePagamentoDaParcela(empresaDoDocumento, parcela, contratoBancarioCorrente, contratos) ?? _servicoDeContratoBancario.ObterPorFormaDePagamentoOuExcessao(empresaDoDocumento, documentoOuParcela.FormaDePagamento, true, contratos);
                }

                ValidaSeAEmpresaDoDocumentoEstaNoContrato(documentoOuParcela, contratoBancarioCorrente, empresaDoDocumento);

                // The document status check (skipped when called by the service) and the partner
                // credit check run once per document, on the first installment only.
                if (indice == 0)
                {
                    if (!ChamadoPeloServico)
                        ValidaStatusDoDocumentoParaGeracaoDoBoleto(documentoOuParcela, empresaDoDocumento);
                    VerificaSeOParceiroTemCredito(empresaDoDocumento, documentoOuParcela, contratoBancarioCorrente);
                    indice++;
                }

                ContratoBancario contratoBancario = contratoBancarioCorrente;

                // A missing contract or one with Inativo set to true stops generation. The message
                // says which of the two cases happened.
                if (!(contratoBancario is { Inativo: false }))
                    throw new Exception(contratoBancario == null ? $"Nenhum contrato encontrado com a forma de pagamento [{documentoOuParcela.FormaDePagamento}] para geração do boleto do documento [{documentoOuParcela.DocumentoId}]" : $"Erro: Não é permitido gerar boleto para o contrato [{contratoBancarioCorrente.Codigo} - {contratoBancarioCorrente.Descricao}] Inativo");

                var queryNfse = ObterQueryNfseDocumetoSap(empresaDoDocumento, documentoOuParcela, contratoBancarioCorrente);

                // The NFS-e link is validated only for manual generation. The query built above is
                // stored on the slip either way.
                if (!ChamadoPeloServico)
                    ValidarLinkDaNfseNaGeracaoManual(empresaDoDocumento, documentoOuParcela, contratoBancarioCorrente, queryNfse);

                var novoBoletoDeCobranca = new BoletoDeCobranca
                {
                    DocumentoId = parcela.DocEntry,
                    ParceiroCodigo = documentoOuParcela.ParceiroCodigo,
                    ParceiroNome = documentoOuParcela.ParceiroNome,
                    ParceiroNomeFantasia = documentoOuParcela.ParceiroFantasia,
                    Projeto = documentoOuParcela.Projeto?.Trim() ?? contratoBancarioCorrente.Projeto,
                    ContratoId = contratoBancarioCorrente.Codigo,
                    MeioDePagamento = contratoBancarioCorrente.FormaDePagamento ?? documentoOuParcela.FormaDePagamento,
                    DataDocumento = documentoOuParcela.DataDocumento,
                    DataLancamento = documentoOuParcela.DataLancamento,
                    SerialDaNf = documentoOuParcela.SerialDaNota?.ToString(CultureInfo.InvariantCulture) ?? string.Empty,
                    ParcelaId = parcela.InstlmntID,
                    TipoDeDocumento = documentoOuParcela.TipoDeDocumento,
                    DataVencimento = documentoOuParcela.EhDocumentoRenegociacao ? documentoOuParcela.VencimentoDaParcela : parcela.DueDate,
                    EmpresaId = _configuracaoGeral is { GerarBoletoAgrupadoDeMultiplasFiliais: true } ? contratoBancarioCorrente.EmpresaId : empresaDoDocumento.Codigo,
                    EmpresaIdDocumento = empresaDoDocumento.Codigo,
                    NumeroNfse = serialNfse?.Trim() ?? "",
                    ChaveAcesso = dadosFiscaisDoDocumento?.ChaveAcesso ?? "",
                    DataEmissao = dadosFiscaisDoDocumento?.DataEmissao,
                    ValorNota = dadosFiscaisDoDocumento?.ValorNota ?? 0,
                    NumeroNota = dadosFiscaisDoDocumento?.Numero,
                    SerieNota = dadosFiscaisDoDocumento?.Serie,
                    StatusNota = dadosFiscaisDoDocumento?.StatusNota,
                    MoedaDoBoleto = documentoOuParcela.MoedaCodigo,
                    Uf = documentoOuParcela.EstadoUf,
                    UfCobranca = documentoOuParcela.UfCobranca,
                    CodigoMunicipioCobranca = documentoOuParcela.CodigoMunicipioCobranca,
                    QueryNfse = queryNfse,
                    InscricaoParceiro= documentoOuParcela.InscricaoParceiro,
                    TaxaMoeda = documentoOuParcela.TaxaMoeda,
                    NumeroDaFatura = documentoOuParcela.NumeroDaFatura,
                    BoletoRenegociacao = documentoOuParcela.EhDocumentoRenegociacao,
                    BoletoRenegociacaoAlternativa = documentoOuParcela.EhDocumentoRenegociacao
                };

                novoBoletoDeCobranca.ValorDaParcela = novoBoletoDeCobranca.ValorDocumento = ObterValorDaParcela(documentoOuParcela, parcela);

                // Manual journal entries and standalone slips skip the SAP document lookup and the
                // withheld-tax step, so ehUltimaParcela stays false for them.
                var tiposDeDocumentosPermitidos = new List<TipoDeDocumentoDeBoletoEnum>
                {
                    TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                    TipoDeDocumentoDeBoletoEnum.BoletoAvulso
                };
                var ehUltimaParcela = false;
                if (!tiposDeDocumentosPermitidos.Contains(documentoOuParcela.TipoDeDocumentoEnum))
                {
                    var documentoSap = documentosDoSap.Where(d => d.DocumentoId == parcela.DocEntry).FirstOrDefault();
                    // An installment counts as the last one when its id equals the document's
                    // installment count. For example, NrParcelas 3 and InstlmntID 3 give true.
                    ehUltimaParcela = documentoSap.NrParcelas == parcela.InstlmntID;
                    var valorDoImpostoRetido = ObterValorDoImpostoRetido(documentoOuParcela, parcela, ehUltimaParcela);
                    // Rounded to two places with midpoints away from zero, so 12.345 becomes
                    // 12.35.
                    novoBoletoDeCobranca.ImpostoRetinoNoPagamento = decimal.Round(valorDoImpostoRetido, 2, MidpointRounding.AwayFromZero);
                }

                novoBoletoDeCobranca.EhNotaFiscalTipoServico = documentoOuParcela.TipoDeItemServicoEnum == TipoDeItemServicoEnum.Servico && documentoOuParcela.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida;

                if (contratoBancarioCorrente.CopiarObservacaoDaNotaParaBoleto || novoBoletoDeCobranca.EhNotaFiscalTipoServico)
                    novoBoletoDeCobranca.Observacoes = documentoOuParcela.Observacao;

                // A blank or missing document currency is replaced by the contract's currency
                // symbol.
                if (string.IsNullOrEmpty(novoBoletoDeCobranca.MoedaDoBoleto?.Trim()))
                {
                    novoBoletoDeCobranca.MoedaDoBoleto = contratoBancarioCorrente.SimboloDaMoeda;
                }

                var moedaCorrente = _detalhesDaEmpresa.Obter(empresaDoDocumento.BancoDeDados).MoedaCorrente;
                // The slip counts as foreign currency only when the contract allows it and the
                // slip currency differs from the company's current currency.
                novoBoletoDeCobranca.MoedaEstrangeira = contratoBancarioCorrente.PermtirGerarBoletoEmMoedaExtrangeira && novoBoletoDeCobranca.MoedaDoBoleto != moedaCorrente;
                novoBoletoDeCobranca.ValorDaParcela = novoBoletoDeCobranca.ValorDocumento = ObterValorDaParcela(documentoOuParcela, parcela, novoBoletoDeCobranca.MoedaEstrangeira, ehUltimaParcela);

                // The percentage discount applies only when DefinirJurosEMultaSeExistir returns
                // false and the slip is not a renegotiation. For example, 2% on 150.00 gives 3.00.
                // Math.Round on a decimal rounds midpoints to even, so 0.125 becomes 0.12.
                if (!DefinirJurosEMultaSeExistir(empresaDoDocumento, novoBoletoDeCobranca, contratoBancarioCorrente, documentoOuParcela, parcela, jurosDoBoleto, multaDoBoleto, dataDeVencimento) && !novoBoletoDeCobranca.BoletoRenegociacao)
                {
                    var porcentual = ObterPercentualDeDesconto(empresaDoDocumento,contratoBancarioCorrente, documentoOuParcela, parcela, descontoDoBoleto) / 100;
                    novoBoletoDeCobranca.DescontoFinanceiro = Math.Round(novoBoletoDeCobranca.ValorDocumento * porcentual, 2);
                }

                // A due date earlier than the document's posting date aborts generation of the
                // whole document, including installments already built.
                if (documentoOuParcela.DataLancamento > novoBoletoDeCobranca.DataVencimento)
                {
                    throw new Exception($"A data de vencimento [{novoBoletoDeCobranca.DataVencimento:dd/MM/yyyy}] da parcela é inferior a data de lançamento [{documentoOuParcela.DataLancamento:dd/MM/yyyy}] do documento Nº [{documentoOuParcela.DocumentoId}], tipo [{documentoOuParcela.TipoDeDocumentoEnum.GetDescription()}], parcela [{parcela.InstlmntID}]");
                }

                ValidaParceiroNotaParaGeracaoDeBoleto( documentoOuParcela, empresaDoDocumento, novoBoletoDeCobranca, parcela, documentosDoSap);

                // For renegotiations a positive document discount replaces any computed discount
                // with that fixed amount.
                if (novoBoletoDeCobranca.BoletoRenegociacao && documentoOuParcela.ValoDesconto > 0)
                    novoBoletoDeCobranca.DescontoFinanceiro = documentoOuParcela.ValoDesconto;

                boletosCobranca.Add(novoBoletoDeCobranca);
            }

            return boletosCobranca;
        }

        /// <summary>
        /// Persists slips and reports the ones without a positive value. The optional callback
        /// receives a 1-based counter and a message for each slip being saved.
        /// </summary>
        public List<BoletoDeCobranca> SalvarBoletoAgrupado(List<BoletoDeCobranca> boletos, Action<int, string> barraProgresso = null)
        {
            // Every slip is checked for installments before anything is loaded or saved.
            foreach (var boletoDeCobranca in boletos)
            {
                VerificaSeExisteParcelaParaOBoleto(boletoDeCobranca);
            }
            // Companies and contracts are each fetched in one query. The lookups in the loop then
            // match them by code and can yield null when no match is found.
            var codigosDasEmpresas = boletos.GroupBy(b => b.EmpresaId)
                .Select(b => b.Key).ToList();

            var filtroEmpresaLocal = new FiltroEmpresaLocal { Codigos = codigosDasEmpresas };

            var empresasSalvar = _servicoDeEmpresaLocal.ObterPor(filtroEmpresaLocal);

            var boletosComErro = new List<BoletoDeCobranca>();

            var indice = 0;

            // Slips with a zero or negative ValorDocumento are not saved. Their NossoNumero values
            // go into the error message below.
            foreach (var boleto in boletos.Where(b => b.ValorDocumento <= 0))
            {
                boletosComErro.Add(boleto);
            }

            var boletosParaSalvar = boletos.Where(b => b.ValorDocumento > 0).ToList();

            var contratosDoBoleto = boletosParaSalvar.Select(x => x.ContratoId).ToList();

            var filtroContratoBancario = new FiltroContratoBancario
            {
                Codigos = contratosDoBoleto,
                ComLinhas = true
            };

            var contratosoSalvar = _servicoDeContratoBancario.ObterPor(filtroContratoBancario);

            foreach (var boletoParaSalvar in boletosParaSalvar)
            {
                indice++;
                barraProgresso?.Invoke(indice, $"Salvando o Boleto Agrupado de valor [{boletoParaSalvar.ValorDocumento}] do Parceiro [{boletoParaSalvar.ParceiroCodigo} - {boletoParaSalvar.ParceiroNome}] ");

                var contratoDoBoleto = contratosoSalvar.FirstOrDefault(c => c.Codigo == boletoParaSalvar.ContratoId);
                var empresaDoBoleto = empresasSalvar.FirstOrDefault(e => e.Codigo == boletoParaSalvar.EmpresaId);

                IncluirBoleto(boletoParaSalvar, empresaDoBoleto, contratoDoBoleto);
            }

            // With no rejected slips, PDFs are generated for all saved slips.
            if (!boletosComErro.Any())
            {
                GerarPdfDoBoletoSeNecessario(boletosParaSalvar);
                return boletosParaSalvar;
            }

            var boletosComValorErrado = string.Join(",", boletosComErro.Select(x => x.NossoNumero).ToList());

            var erro = "Os boletos de Nosso Numero [" + boletosComValorErrado + "] não foram salvos por estarem sem valor ou com o valor negatívo!";

            // For a manual call the exception is raised after the valid slips are already saved,
            // and no PDF is generated. When the service called, the error is logged and PDFs are
            // still produced.
            if (!ChamadoPeloServico)
                throw new Exception(erro);

            LogDeErroServico?.Invoke(erro, null);
            if (boletosParaSalvar.Any())
            {
                GerarPdfDoBoletoSeNecessario(boletosParaSalvar);
            }
            return boletosParaSalvar;
        }

        /// <summary>
        /// Delegates to the repository for a sample slip for the given company.
        /// </summary>
        public BoletoDeCobranca ObterBoletoParaTeste(IEmpresaLocal empresaLocal)
        {
            return _todosOsBoletosDeCobranca.ObterBoletoParaTeste(empresaLocal);
        }

        public Dictionary<string, object> ObterCamposDoBoletoEValor(BoletoDeCobranca boletoTeste, EmpresaLocal empresaLocal, bool somenteBoleto = false)
        {
            // The NFS-e number is filled first, so repository fields that read it get a value for
            // journal entries and advances.
            PreencherNumeroNfseComDocumentoIdCasoNescessario(boletoTeste);
            return _todosOsBoletosDeCobranca.ObterCamposDoBoletoEValor(boletoTeste, empresaLocal);
        }

        /// <summary>
        /// Changes only manual journal entries and customer advances. Other document types return
        /// at once.
        /// </summary>
        private void PreencherNumeroNfseComDocumentoIdCasoNescessario(BoletoDeCobranca boletoDeCobranca)
        {
            if (boletoDeCobranca.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual && (boletoDeCobranca.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.AdiantamentoDeCliente)) 
                 return;
            // An empty NFS-e number is replaced by the document id as text, for example 4521
            // becomes "4521". An existing number is kept.
            boletoDeCobranca.NumeroNfse = string.IsNullOrEmpty(boletoDeCobranca.NumeroNfse)? boletoDeCobranca.DocumentoId.ToString() : boletoDeCobranca.NumeroNfse;
        }
        /// <summary>
        /// Only boletoTeste is forwarded to the repository.
        /// </summary>
        public List<KeyValuePair<string, string>> ObterCamposDoBoleto(BoletoDeCobranca boletoTeste = null, bool somenteBoleto = false)
        {
            return _todosOsBoletosDeCobranca.ObterCampos(boletoTeste);
        }

        /// <summary>
        /// Renders a preview of the contract's slip layout using a sample slip tied to that
        /// contract and its company.
        /// </summary>
        public Dictionary<BoletoDeCobranca, MemoryStream> VisualizarLayoutBoleto(ContratoBancario contratoBancario)
        {
            var boletoParaTeste = ObterBoletoParaTeste(contratoBancario.EmpresaLocal);

            var licenca = contratoBancario.Licencas.FirstOrDefault();
            boletoParaTeste.ContratoId = contratoBancario.Codigo;
            boletoParaTeste.EmpresaId = contratoBancario.EmpresaId;
            boletoParaTeste.NossoNumero = "";
            // The modality comes from the contract's first license. Without a license it falls
            // back to the Normal modality.
            boletoParaTeste.ModalidadeId = licenca?.ModalidadeId ?? ModalidadeDeBoletoEnum.Normal.To<int>();
            // An empty invoice-template list is passed, so the preview covers the slip alone.
            var listaDeRelatoriosModeloDeFatura = new List<RelatorioModeloFatura>();

            var imagensParaImpressao = ObterBoletosParaImpressao(new List<BoletoDeCobranca> { boletoParaTeste }, listaDeRelatoriosModeloDeFatura, true);

            return imagensParaImpressao;
        }
    }
}
