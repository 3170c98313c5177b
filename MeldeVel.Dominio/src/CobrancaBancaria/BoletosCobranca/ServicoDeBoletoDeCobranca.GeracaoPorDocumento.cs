/*
 * Turns a document or one of its installments into bank collection slips (boletos).
 * GerarPeloDocumento resolves the document's company, collection parameter, contract and
 * installments. It also fetches the NFS-e serial, query and fiscal data, then hands everything to
 * ProcessarParcelas. ProcessarParcelas validates each installment, builds its slip through
 * ObterBoletoDeCobranca, includes it and collects it into a list shared by reference. Other
 * helpers narrow slips for recurring online registration, regenerate PDFs by reloading slips with
 * their contracts and companies, and build an error record for a document that failed.
 */
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.DadosFiscais;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Excecoes;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Narrows the slips in three stages: by collection type, then to clients found for their
        /// contracts, then to slips of those clients' partners. It returns early as soon as any
        /// stage is empty, so RegistrarCobrancaOnline runs only with a non-empty list. That call
        /// gets null as its second argument.
        /// </summary>
        private void RegistrarCobrancasRecorrentesSeNecessario(List<BoletoDeCobranca> cobrancas)
        {
            var cobrancasPermitidas = ObterCobrancasPermitidasParaRecorrencia(cobrancas);

            if (!cobrancasPermitidas.Any())
                return;

            var clientesDeRecorrencia = ObterClientesParaRegistroDeRecorrencia(cobrancasPermitidas);

            if (!clientesDeRecorrencia.Any())
                return;

            var cobrancasParaRegistroDeRecorrencia = ObterCobrancasParaRegistroDeRecorrencia(
                clientesDeRecorrencia,
                cobrancasPermitidas
            );

            if (!cobrancasParaRegistroDeRecorrencia.Any())
                return;

            RegistrarCobrancaOnline(cobrancasParaRegistroDeRecorrencia, null, clientesDeRecorrencia);
        }

        /// <summary>
        /// Keeps a slip only when its ParceiroCodigo matches the ParceiroCodigo of some recurring
        /// client. Slip order is preserved, and repeated partner codes in the client list have no
        /// effect.
        /// </summary>
        private static List<BoletoDeCobranca> ObterCobrancasParaRegistroDeRecorrencia(
            List<ContratoBancarioIdentificacaoClienteNoBanco> clientesDeRecorrencia,
            List<BoletoDeCobranca> cobrancasPermitidas
        )
        {
            var parceirosCodigos = clientesDeRecorrencia
                .Select(p => p.ParceiroCodigo)
                .ToList();

            var cobrancasParaRegistroDeRecorrencia = cobrancasPermitidas
                .Where(c => parceirosCodigos.Contains(c.ParceiroCodigo))
                .ToList();

            return cobrancasParaRegistroDeRecorrencia;
        }

        /// <summary>
        /// Only Hibrida and CobrancaDireta slips qualify for recurrence; every other
        /// TipoCobrancaEnum value is dropped.
        /// </summary>
        private static List<BoletoDeCobranca> ObterCobrancasPermitidasParaRecorrencia(List<BoletoDeCobranca> cobrancas)
        {
            var listaDeTiposParaRecorrencia = new List<TipoCobrancaEnum>
            {
                TipoCobrancaEnum.Hibrida,
                TipoCobrancaEnum.CobrancaDireta,
            };

            var cobrancasPermitidas = cobrancas
                .Where(x => listaDeTiposParaRecorrencia.Contains(x.TipoCobrancaEnum))
                .ToList();

            return cobrancasPermitidas;
        }

        /// <summary>
        /// Collects the ContratoId of every allowed slip, repeats included, and asks the repository
        /// for the recurring clients tied to those contracts.
        /// </summary>
        private List<ContratoBancarioIdentificacaoClienteNoBanco> ObterClientesParaRegistroDeRecorrencia(List<BoletoDeCobranca> cobrancasPermitidas)
        {
            var contratosIds = cobrancasPermitidas
                .Select(x => x.ContratoId)
                .ToList();

            var clientesDeRecorrencia = _todosOsContratoBancarioIdentificacaoClienteNoBanco.ObterParaRecorrencia(
                contratosIds
            );

            return clientesDeRecorrencia;
        }

        /// <summary>
        /// Builds a contract filter from the distinct company codes. GroupBy on Codigo followed by
        /// taking each Key removes duplicates, so two branches of company 5 yield one id. It asks
        /// only for active contracts, loaded with their licences and lines.
        /// </summary>
        private List<ContratoBancario> ObterContratoDasEmpresas(List<EmpresaLocal> empresasDoDocumento)
        {
            var filtro = new FiltroContratoBancario
            {
                EmpresasIds = empresasDoDocumento
                    .GroupBy(x => x.Codigo)
                    .Select(x => x.Key)
                    .ToList(),
                ComLicencas = true,
                Ativo = true,
                ComLinhas = true
            };

            var contratos = _servicoDeContratoBancario.ObterPor(filtro);

            return contratos;
        }

        /// <summary>
        /// Reloads the slips by Codigo so the work uses the stored versions. It then fetches their
        /// contracts (with licences) and local companies in two batch calls instead of one query
        /// per slip.
        /// </summary>
        private void GerarPdfDoBoletoSeNecessario(List<BoletoDeCobranca> boletoDeCobrancas)
        {
            var boletosIds = boletoDeCobrancas
                .Select(x => x.Codigo)
                .ToList();

            var boletos = ObterPor(boletosIds);
            var contratosIds = boletos
                .Select(x => x.ContratoId)
                .ToList();

            var empresasIds = boletos
                .Select(x => x.EmpresaId)
                .ToList();

            var filtro = new FiltroContratoBancario
            {
                Codigos = contratosIds,
                ComLicencas = true
            };

            var contratos = _servicoDeContratoBancario.ObterPor(filtro);

            var empresasLocais = _servicoDeEmpresaLocal.ObterPor(empresasIds);

            boletos.ForEach(boleto =>
            {
                // Either lookup can come back null when no contract or company matches. That null
                // is passed as is to the per-slip overload.
                var contrato = contratos.FirstOrDefault(c => c.Codigo == boleto.ContratoId);
                var empresaLocal = empresasLocais.FirstOrDefault(c => c.Codigo == boleto.EmpresaId);

                GerarPdfDoBoletoSeNecessario(boleto, contrato, empresaLocal);
            });
        }

        /// <summary>
        /// Copies the document's identifying fields, plus the exception message and stack trace,
        /// into a record of the failure. The document type enum is stored as its integer value.
        /// </summary>
        private static DocumentoExcessao ObterDocumentoExcessao(DocumentoOuParcela documento, Exception ex)
        {
            var documentoExcessao = new DocumentoExcessao
            {
                DocumentoId = documento.DocumentoId,
                DocumentoTipo = documento.TipoDeDocumentoEnum.To<int>(),
                Parcela = documento.ParcelaId,
                ParceiroCodigo = documento.ParceiroCodigo,
                ParceiroNome = documento.ParceiroNome,
                Serial = documento.SerialDaNota,
                ValorDocumento = documento.ValorTotal,
                Vencimento = documento.VencimentoDaParcela,
                MensagemErro = ex.Message,
                StackDoErro = ex.StackTrace,
            };

            return documentoExcessao;
        }

        /// <summary>
        /// Optional amounts default to 0, and dataDeVencimento defaults to DateTime.MinValue, which
        /// later means "use the installment's own due date". A non-null contratoBancario forces
        /// that contract instead of looking one up by payment method.
        /// </summary>
        private IEnumerable<BoletoDeCobranca> GerarPeloDocumento(
            List<EmpresaLocal> empresasDoDocumento,
            DocumentoOuParcela documentoOuParcela,
            List<ParametroCobranca> parametrosCobranca,
            List<ContratoBancario> contratos,
            List<ParcelaDoDocumentoDoSap> listaParcelasDoDocumento,
            List<DocumentoDoSap> documentosDoSap,
            Parceiro parceiro,
            decimal descontoDoBoleto = 0,
            decimal multaDoBoleto = 0,
            decimal jurosDoBoleto = 0,
            DateTime dataDeVencimento = default,
            ContratoBancario contratoBancario = null)
        {
            // contrato starts as the forced contract, so both contract arguments below carry the
            // same value.
            var contrato = contratoBancario;
            var boletosDeCobranca = new List<BoletoDeCobranca>();
            // The company is matched by branch. When no branch matches, an empty EmpresaLocal is
            // used, so the parameter lookup below may find nothing and parametroCobranca may be
            // null.
            var empresaDoDocumento = empresasDoDocumento.FirstOrDefault(x => x.CodigoDaFilial == documentoOuParcela.FilialId)
                ?? new EmpresaLocal();

            var parametroCobranca = parametrosCobranca
                .FirstOrDefault(x => x.EmpresaId == empresaDoDocumento.Codigo);

            var detalhesDaEmpresa = _detalhesDaEmpresa.Obter(empresaDoDocumento.BancoDeDados);

            // This step may change documentOuParcela.FormaDePagamento. It must run before the
            // installments are loaded, because the later steps read the updated document.
            contrato = ObterContratoEFormaDePagamento(
                documentoOuParcela,
                contratos,
                contratoBancario,
                contrato,
                empresaDoDocumento,
                parametroCobranca);

            var parcelas = ObterParcelasDoSap(
                documentoOuParcela,
                listaParcelasDoDocumento,
                parceiro,
                empresaDoDocumento,
                parametroCobranca);

            var serialDaNfse = _servicoDeDanfeXml.ObterSerialNfse(empresaDoDocumento, documentoOuParcela);
            var queryNfse = ObterQueryNfseDocumetoSap(empresaDoDocumento, documentoOuParcela, contrato);
            var dadosFiscais = _servicoDeDadosFiscais.ObterDadosFiscais(empresaDoDocumento, documentoOuParcela);

            // ProcessarParcelas fills boletosDeCobranca in place. The method returns that same
            // list, so nothing is returned until every installment has been processed.
            ProcessarParcelas(
                documentoOuParcela,
                contratos,
                documentosDoSap,
                dataDeVencimento,
                contrato,
                boletosDeCobranca,
                empresaDoDocumento,
                detalhesDaEmpresa,
                parcelas,
                descontoDoBoleto,
                multaDoBoleto,
                jurosDoBoleto,
                serialDaNfse,
                queryNfse,
                dadosFiscais);

            return boletosDeCobranca;
        }

        private void ProcessarParcelas(
            DocumentoOuParcela documentoOuParcela,
            List<ContratoBancario> contratos,
            List<DocumentoDoSap> documentosDoSap,
            DateTime dataDeVencimento,
            ContratoBancario contrato,
            List<BoletoDeCobranca> boletosDeCobranca,
            EmpresaLocal empresaDoDocumento,
            DetalheDaEmpresa detalhesDaEmpresa,
            List<ParcelaDoDocumentoDoSap> parcelas,
            decimal descontoDoBoleto,
            decimal multaDoBoleto,
            decimal jurosDoBoleto,
            string? numeroNfse,
            string queryNfse,
            DadosFiscaisDocumento? dadosFiscais)
        {
            // index counts the runs of the document-level validations. It grows only inside that
            // block, so the validations run once per call, on the first installment.
            var index = 0;
            // Holds the payment method as it was before the loop. The fallback search below keeps
            // using this original value, even after later installments overwrite the document's
            // FormaDePagamento.
            var formaDePagamentoDoDocumento = documentoOuParcela.FormaDePagamento;

            foreach (var parcela in parcelas)
            {
                // Re-picks the contract per installment only when per-installment payment methods
                // are enabled and either contract selection is disabled or the call comes from the
                // service. If the installment yields no contract, it falls back to a search by the
                // original payment method with the flag set to true.
                if (_configuracaoGeral?.ConsiderarFormaPagamentoDaParcela == true
                    && (_configuracaoGeral?.PermiteSelecionarContratoNaGeracaoDeBoleto != true || ChamadoPeloServico))
                {
                    contrato = ObterContratoPelaFormaDePagamentoDaParcela(empresaDoDocumento, parcela, contrato, contratos)
                        ?? _servicoDeContratoBancario.ObterPorFormaDePagamentoOuExcessao(
                            empresaDoDocumento,
                            formaDePagamentoDoDocumento,
                            true,
                            contratos);

                    // The document's payment method follows the chosen contract, so the slip's
                    // MeioDePagamento and any error message use the contract's method.
                    documentoOuParcela.FormaDePagamento = contrato.FormaDePagamento;
                }

                // Reached with a null contract when no contract was forced and the lookup returned
                // none, for example when per-installment payment methods are enabled and the
                // installment branch did not run.
                if (contrato is null)
                    throw new Exception("Nenhum contrato encontrado com a forma de pagamento [" + 
                        documentoOuParcela.FormaDePagamento + "] " +
                        $"para geração do boleto do documento [{documentoOuParcela.DocumentoId}]");

                if (contrato.Inativo)
                    throw new Exception($"Erro: Não é permitido gerar boleto para o contrato "
                        +$"[{contrato.Codigo} - {contrato.Descricao}] Inativo");

                ValidaSeAEmpresaDoDocumentoEstaNoContrato(documentoOuParcela, contrato, empresaDoDocumento);

                // Manual accounting entries and standalone slips skip the status, NFS-e link,
                // credit and NFS-e-type checks below.
                var tiposDeDocumentoSemTratativaDeStatus = new List<TipoDeDocumentoDeBoletoEnum>
                {
                    TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                    TipoDeDocumentoDeBoletoEnum.BoletoAvulso
                };

                var documentosQueDevemSerValidados = !tiposDeDocumentoSemTratativaDeStatus.Contains(
                        documentoOuParcela.TipoDeDocumentoEnum);

                var primeiraExcecao = index == 0;

                // The status and NFS-e link checks apply only to manual generation. The partner
                // credit check and the Itaú custom-message NFS-e check run for both manual and
                // service calls.
                if (documentosQueDevemSerValidados && primeiraExcecao)
                {
                    if (!ChamadoPeloServico)
                    {
                        ValidaStatusDoDocumentoParaGeracaoDoBoleto(documentoOuParcela, empresaDoDocumento);
                        ValidarLinkDaNfseNaGeracaoManual(empresaDoDocumento, documentoOuParcela, contrato, queryNfse);
                    }

                    VerificaSeOParceiroTemCredito(empresaDoDocumento, documentoOuParcela, contrato);

                    if (contrato.GerarRemessaMensagemCustomizadaItauNfse)
                        GerarExcessaoSeODocumentoNaoForNfse(contrato, documentoOuParcela, empresaDoDocumento);

                    index++;
                }

                var boletoDeCobranca = ObterBoletoDeCobranca(
                    documentoOuParcela,
                    documentosDoSap,
                    dataDeVencimento,
                    contrato,
                    empresaDoDocumento,
                    detalhesDaEmpresa,
                    parcela,
                    descontoDoBoleto,
                    multaDoBoleto,
                    jurosDoBoleto,
                    numeroNfse,
                    queryNfse,
                    dadosFiscais);

                // The due date may not fall before the posting date. For example, posted 10/05 and
                // due 05/05 throws, while equal dates pass. The message names the document, its
                // type description and the installment.
                if (documentoOuParcela.DataLancamento > boletoDeCobranca.DataVencimento)
                {
                    throw new Exception(
                        $"A data de vencimento [{boletoDeCobranca.DataVencimento:dd/MM/yyyy}] da parcela é inferior " +
                        $"à data de lançamento [{documentoOuParcela.DataLancamento:dd/MM/yyyy}] " +
                        $"do documento Nº [{documentoOuParcela.DocumentoId}], " +
                        "tipo [" + documentoOuParcela.TipoDeDocumentoEnum.GetDescription() + "], " +
                        $"parcela [{parcela.InstlmntID}]");
                }

                ValidaParceiroNotaParaGeracaoDeBoleto(
                    documentoOuParcela,
                    empresaDoDocumento,
                    boletoDeCobranca,
                    parcela,
                    documentosDoSap);

                // The slip is included before it is added to the returned list. An exception on a
                // later installment stops the loop, and only the slips already included stay
                // included.
                IncluirBoleto(boletoDeCobranca, empresaDoDocumento, contrato);

                boletosDeCobranca.Add(boletoDeCobranca);
            }
        }

        private List<ParcelaDoDocumentoDoSap> ObterParcelasDoSap(
            DocumentoOuParcela documentoOuParcela,
            List<ParcelaDoDocumentoDoSap> listaParcelasDoDocumento,
            Parceiro parceiro,
            EmpresaLocal empresaDoDocumento,
            ParametroCobranca? parametroCobranca)
        {
            // A ParcelaId equal to the grouped-slip marker is reset to 0 on the document itself.
            // Later code and callers therefore see 0, which is the value passed to ObterParcelas.
            var boletoAgrupadoPelaParcelaId = documentoOuParcela.ParcelaId == _servicoDeDocumentoImpressao.BoletoAgrupadoParcelaId;

            documentoOuParcela.ParcelaId = boletoAgrupadoPelaParcelaId
                ? 0
                : documentoOuParcela.ParcelaId;

            // Only installments of this document are passed on. They must match both DocEntry and
            // the object type, the integer of the document's type enum, because the same entry
            // number can exist under different types.
            var parcelasDoDocumento = listaParcelasDoDocumento
                .Where(x => x.DocEntry == documentoOuParcela.DocumentoId &&
                            x.ObjType == (int)documentoOuParcela.TipoDeDocumentoEnum)
                .ToList();

            var parcelas = ObterParcelas(
                empresaDoDocumento,
                documentoOuParcela,
                parametroCobranca,
                parceiro,
                documentoOuParcela.ParcelaId,
                true,
                false,
                parcelasDoDocumento);

            // With no installments left, this throws BoletoJaExisteGeradoException, formatting the
            // note serial into the message. When ImprimirDanfeJuntoComBoleto is true, the empty
            // list is returned instead, and ProcessarParcelas then produces no slips.
            if (parcelas.IsEmpty() && Parametros?.ImprimirDanfeJuntoComBoleto != true)
                throw new BoletoJaExisteGeradoException(
                    "Não há necessidade de criar boletos para esse documento, ou todos os boletos já foram gerados, " +
                    "Serial do Doc. : [{0}]".Fmt(documentoOuParcela.SerialDaNota));
            return parcelas;
        }

        /// <summary>
        /// With no forced contract, it first assigns the document's payment method, then looks up a
        /// contract by that method. With a forced contract, it adopts that contract's payment
        /// method.
        /// </summary>
        private ContratoBancario? ObterContratoEFormaDePagamento(
            DocumentoOuParcela documentoOuParcela,
            List<ContratoBancario> contratos,
            ContratoBancario contratoBancario,
            ContratoBancario? contrato,
            EmpresaLocal empresaDoDocumento,
            ParametroCobranca? parametroCobranca)
        {
            if (contratoBancario == null)
            {
                AtribuirFormaDePagamento(empresaDoDocumento, documentoOuParcela, parametroCobranca);

                // This flag is true unless per-installment payment methods are enabled. In that
                // mode, the lookup can come back empty and ProcessarParcelas resolves the contract
                // per installment.
                var lancarExcessaoSeNaoEncontronarContrato = _configuracaoGeral?.ConsiderarFormaPagamentoDaParcela != true;

                return _servicoDeContratoBancario.ObterPorFormaDePagamentoOuExcessao(
                    empresaDoDocumento,
                    documentoOuParcela.FormaDePagamento,
                    lancarExcessaoSeNaoEncontronarContrato,
                    contratos);
            }

            // A forced contract must carry a payment method, because that method overwrites the
            // document's value on the next line.
            if (string.IsNullOrEmpty(contrato.FormaDePagamento))
                throw new Exception($"O contrato [{contrato.Codigo} - {contrato.Descricao}] está sem forma de pagamento!");

            documentoOuParcela.FormaDePagamento = contrato.FormaDePagamento;

            return contrato;
        }

        /// <summary>
        /// Builds one slip from the document, the installment, the fiscal data and the contract. It
        /// then sets the due date, the withheld tax and the currency and amount fields, in that
        /// order.
        /// </summary>
        private BoletoDeCobranca ObterBoletoDeCobranca(
            DocumentoOuParcela documentoOuParcela,
            List<DocumentoDoSap> documentosDoSap,
            DateTime dataDeVencimento,
            ContratoBancario contrato,
            EmpresaLocal empresaDoDocumento,
            DetalheDaEmpresa detalhesDaEmpresa,
            ParcelaDoDocumentoDoSap parcela,
            decimal descontoDoBoleto,
            decimal multaDoBoleto,
            decimal jurosDoBoleto,
            string? numeroNfse,
            string? queryNfse,
            DadosFiscaisDocumento? dadosFiscais)
        {
            var boletoDeCobranca = new BoletoDeCobranca
            {
                DocumentoId = parcela.DocEntry,
                ParceiroCodigo = documentoOuParcela.ParceiroCodigo,
                ParceiroNome = documentoOuParcela.ParceiroNome,
                ParceiroNomeFantasia = documentoOuParcela.ParceiroFantasia,
                Uf = documentoOuParcela.EstadoUf,
                Projeto = documentoOuParcela.Projeto?.Trim() ?? contrato.Projeto,
                ContratoId = contrato.Codigo,
                MeioDePagamento = documentoOuParcela.FormaDePagamento,
                DataDocumento = documentoOuParcela.DataDocumento,
                DataLancamento = documentoOuParcela.DataLancamento,
                DataGeracaoBoleto = DateTime.Now,
                SerialDaNf = documentoOuParcela.SerialDaNota,
                ParcelaId = parcela.InstlmntID,
                TipoDeDocumento = documentoOuParcela.TipoDeDocumento,
                NumeroNfse = numeroNfse?.Trim() ?? "",
                QueryNfse = queryNfse,
                ChaveAcesso = dadosFiscais?.ChaveAcesso ?? "",
                DataEmissao = dadosFiscais?.DataEmissao,
                ValorNota = dadosFiscais?.ValorNota ?? 0,
                NumeroNota = dadosFiscais?.Numero,
                SerieNota = dadosFiscais?.Serie,
                StatusNota = dadosFiscais?.StatusNota,
                CondicaoDePagamentoCodigo = documentoOuParcela.CondicaoDePagamentoCodigo,
                UfCobranca = documentoOuParcela.UfCobranca,
                CodigoMunicipioCobranca = documentoOuParcela.CodigoMunicipioCobranca,
                BeneficiarioFinalCodigo = documentoOuParcela.BeneficiarioFinalCodigo,
                BeneficiarioFinalNome = documentoOuParcela.BeneficiarioFinalNome,
                ParcelamentoCartao = parcela.ParcelamentoCartao,
                InformacaoCobranca = parcela.InformacaoCobranca,
                InscricaoParceiro = documentoOuParcela.InscricaoParceiro,
                TaxaMoeda = documentoOuParcela.TaxaMoeda,
                NumeroDaFatura = documentoOuParcela.NumeroDaFatura,
                ModeloDaNota = documentoOuParcela.ModeloId,
                CodigoModeloDaNota = documentoOuParcela.ModeloDaNota,
            };

            PreencherObsNotaFiscalSaida(documentoOuParcela, contrato, boletoDeCobranca);

            // default(DateTime) equals DateTime.MinValue, so callers that passed no date get the
            // installment's DueDate.
            boletoDeCobranca.DataVencimento =
                dataDeVencimento != DateTime.MinValue ? dataDeVencimento : parcela.DueDate;

            boletoDeCobranca.EmpresaId = empresaDoDocumento.Codigo;

            var tiposDeDocumentoSemTratativaDeImposto = new List<TipoDeDocumentoDeBoletoEnum>
            {
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso
            };

            // The last-installment flag is computed once and shared by the tax and amount steps,
            // which can handle that installment differently.
            var ultimaParcela = EhUltimaParcela(documentoOuParcela, documentosDoSap, parcela, tiposDeDocumentoSemTratativaDeImposto);

            if (!tiposDeDocumentoSemTratativaDeImposto.Contains(documentoOuParcela.TipoDeDocumentoEnum))
            {
                var novoImposto = ObterValorDoImpostoRetido(documentoOuParcela, parcela, ultimaParcela);
                // The withheld tax is rounded to cents with midpoint away from zero, so 12.345
                // becomes 12.35 and 12.344 becomes 12.34.
                boletoDeCobranca.ImpostoRetinoNoPagamento = decimal.Round(novoImposto, 2, MidpointRounding.AwayFromZero);
            }

            // Currency values are filled before PreencherValoresDoBoleto, which receives the slip
            // already carrying them.
            PreencherValoresDeMoeda(documentoOuParcela, contrato, detalhesDaEmpresa, boletoDeCobranca);

            PreencherValoresDoBoleto(
                documentoOuParcela,
                descontoDoBoleto,
                multaDoBoleto,
                jurosDoBoleto,
                dataDeVencimento,
                contrato,
                empresaDoDocumento,
                parcela,
                boletoDeCobranca,
                ultimaParcela);
            return boletoDeCobranca;
        }

        /// <summary>
        /// A slip counts as a service invoice only when the document is an outgoing invoice and its
        /// item type is Servico. In that case, or when the contract asks for it, the document's
        /// observation is copied to the slip.
        /// </summary>
        private void PreencherObsNotaFiscalSaida(DocumentoOuParcela documentoOuParcela, ContratoBancario contrato, BoletoDeCobranca boletoDeCobranca)
        {
            var ehDocumentoTipoNotaFiscalDeSaida = documentoOuParcela.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida;
            var ehDocumentoTipoServico = documentoOuParcela.TipoDeItemServicoEnum == TipoDeItemServicoEnum.Servico;
            boletoDeCobranca.EhNotaFiscalTipoServico = ehDocumentoTipoServico && ehDocumentoTipoNotaFiscalDeSaida;

            if (contrato.CopiarObservacaoDaNotaParaBoleto || boletoDeCobranca.EhNotaFiscalTipoServico)
                boletoDeCobranca.Observacoes = documentoOuParcela.Observacao;
        }

        /// <summary>
        /// Ignored document types never count as a last installment. For others, it finds the SAP
        /// document whose DocumentoId matches the installment's DocEntry and compares its
        /// installment count with the installment id. With NrParcelas 3, installment 3 returns true
        /// and installment 2 returns false.
        /// </summary>
        private bool EhUltimaParcela(
            DocumentoOuParcela documentoOuParcela, 
            List<DocumentoDoSap> documentosDoSap, 
            ParcelaDoDocumentoDoSap? parcela,
            List<TipoDeDocumentoDeBoletoEnum> tiposDeDocumentoIgnorados)
        {
            if (tiposDeDocumentoIgnorados.Contains(
                    documentoOuParcela.TipoDeDocumentoEnum))
                return false;

            var documentoDoSap = documentosDoSap.FirstOrDefault(d => d.DocumentoId == parcela.DocEntry);

            return documentoDoSap.NrParcelas == parcela.InstlmntID;
        }
    }
}
