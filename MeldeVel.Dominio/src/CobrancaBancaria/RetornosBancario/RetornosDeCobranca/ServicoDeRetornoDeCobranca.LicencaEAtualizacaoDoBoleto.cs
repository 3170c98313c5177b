/*
 * Applies a bank collection return to stored boletos. It checks the company licence behind each
 * occurrence, copies returned fields onto a boleto in memory (due date, Pix data, nosso número,
 * payment amounts, notary costs), writes history rows and saves the boleto, and loads
 * grouped-boleto installments and SAP documents in batches of at most 3000 ids. Licence checking
 * builds a map from boleto code to company ids, validates each distinct company once, then flags
 * every occurrence whose boleto involves a failing company. The Atualiza helpers only change the
 * boleto object, so a later save is needed to persist those changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1SLayer;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        /// <summary>
        /// With gerarExcecao false, licence failures are stored as messages on the matching
        /// occurrences. With it true, the validator's exception leaves this method at the first
        /// failing company.
        /// </summary>
        private void ValidaLicencaDasOcorrencias(List<RetornoCobrancaOcorrencia> ocorrencias, List<BoletoDeCobranca> boletos, bool gerarExcecao = false)
        {
            // Grouping by Codigo lets duplicate boleto codes in the list build one dictionary
            // entry (from the first boleto) instead of making ToDictionary throw.
            var empresasIdsPorBoleto = boletos.GroupBy(b => b.Codigo).ToDictionary(g => g.Key, g => ObterEmpresasIdsDoBoleto(g.First()));

            // Flattening and Distinct mean a company shared by several boletos is validated once.
            // Only companies whose message is non-empty are kept.
            var errosDeLicencaPorEmpresa = empresasIdsPorBoleto.Values
                .SelectMany(empresasIds => empresasIds)
                .Distinct()
                .Select(empresaId => new { EmpresaId = empresaId, Erro = ObterErroDeLicencaDaEmpresa(empresaId, gerarExcecao) })
                .Where(e => !string.IsNullOrEmpty(e.Erro))
                .ToDictionary(e => e.EmpresaId, e => e.Erro);

            // If no company failed, the occurrences are left untouched.
            if (!errosDeLicencaPorEmpresa.Any())
                return;

            ocorrencias.ForEach(ocorrencia => MarcarLicenciamentoInvalidoSeNecessario(ocorrencia, empresasIdsPorBoleto, errosDeLicencaPorEmpresa));
        }

        /// <summary>
        /// A boleto without grouped installments yields only its own EmpresaId. A grouped boleto
        /// yields the distinct companies of its installments, so installments from companies 1, 2
        /// and 1 give [1, 2]. A grouped boleto with no installments gives an empty list, and no
        /// company is checked for it.
        /// </summary>
        private static List<int> ObterEmpresasIdsDoBoleto(BoletoDeCobranca boleto)
        {
            if (!boleto.ParcelasAgrupadas)
                return new List<int> { boleto.EmpresaId };

            return boleto.Parcelas.Select(p => p.EmpresaId).Distinct().ToList();
        }

        /// <summary>
        /// Returns an empty string when validation passes and the exception message when it fails.
        /// The filter "when (!gerarExcecao)" skips the catch when gerarExcecao is true, so the
        /// exception propagates unchanged.
        /// </summary>
        private string ObterErroDeLicencaDaEmpresa(int empresaId, bool gerarExcecao)
        {
            try
            {
                _validadorDeLicenca.VerificarLicenciamento(ObterEmpresasParaValidarLicenca(new List<int> { empresaId }));
                return string.Empty;
            }
            catch (Exception ex) when (!gerarExcecao)
            {
                return ex.Message;
            }
        }

        private static void MarcarLicenciamentoInvalidoSeNecessario(RetornoCobrancaOcorrencia ocorrencia, Dictionary<int, List<int>> empresasIdsPorBoleto, Dictionary<int, string> errosDeLicencaPorEmpresa)
        {
            // Occurrences whose BoletoId is not in the map, because the boleto was not among those
            // passed in, are left as they are.
            if (!empresasIdsPorBoleto.TryGetValue(ocorrencia.BoletoId, out var empresasIds))
                return;

            // Messages follow the order of the boleto's company list. Companies 1 and 2 both
            // failing with "A" and "B" give a log of "A; B", which replaces any earlier
            // LogDoProcessamento.
            var errosDaOcorrencia = empresasIds.Where(errosDeLicencaPorEmpresa.ContainsKey).Select(empresaId => errosDeLicencaPorEmpresa[empresaId]).ToList();

            if (!errosDaOcorrencia.Any())
                return;

            ocorrencia.LogDoProcessamento = string.Join("; ", errosDaOcorrencia);
            ocorrencia.LicenciamentoInvalido = true;
        }

        private static void ValidaProcessamentoRetorno(RetornoCobranca retornoCobranca)
        {
            // Only the Processado status is rejected; a return in any other status may be
            // processed.
            if (retornoCobranca.StatusEnum == RetornoCobrancaStatusEnum.Processado)
            {
                throw new Exception("Processamento não permitido para retorno com status[" + retornoCobranca.StatusEnum.GetDescription() + "]");
            }
        }

        private void AtualizaDataVencimentoNoBoletoSeNecessario(RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boletoDeCobranca)
        {
            // A null returned due date is ignored. So is one earlier than the boleto's
            // DataLancamento. A date equal to DataLancamento is accepted.
            if (ocorrencia.AtualizaDataDeVencimento && ocorrencia.DataVencimentoTitulo.HasValue &&
                ocorrencia.DataVencimentoTitulo >= boletoDeCobranca.DataLancamento)
            {
                boletoDeCobranca.DataVencimento = ocorrencia.DataVencimentoTitulo.Value;
            }
        }

        private void GravarHistoricoDoBoletoEAtualizarBoleto(BoletoDeCobranca boleto, string mensagem, string ocorrenciaBanco = null, bool naoAtualizarContasReceberBoleto = false, int tipoDocumentoCtaReceber = 0)
        {
            // The history row is built before CodigoDoContasReceber may be cleared below. It
            // therefore records the boleto's previous receivable code, while the boleto is saved
            // with the cleared value.
            var historico = new BoletoDeCobrancaHistorico
            {
                EmpresaId = boleto.EmpresaId,
                Status = boleto.Status,
                BoletoId = boleto.Codigo,
                TipoDocumento = tipoDocumentoCtaReceber > 0 ? tipoDocumentoCtaReceber : boleto.TipoDeDocumento,
                DocContasReceber = boleto.CodigoDoContasReceber,
                Situacao = boleto.Situacao,
                Data = DateTime.Now,
                Usuario = ChamadoPeloServico ? "SERVICO - " + _informacoesAmbiente.NomeMaquina : _usuarioConectado.UserName,
                Mensagem = mensagem.MaxLength4000(),
                TipoDeAmbienteEnum = boleto.TipoDeAmbiente,
                Obervacao = boleto.MotivoAlteracao.MaxLength4000(),
                OcorrenciaBanco = ocorrenciaBanco.MaxLength4000(),
            };

            if (naoAtualizarContasReceberBoleto)
            {
                boleto.CodigoDoContasReceber = Zero.To<int>();
            }

            // The history row is inserted before the boleto is updated. Each call wraps its single
            // item in a one-element list.
            _todosOsBoletoDeCobrancaHistorico.Incluir(new List<BoletoDeCobrancaHistorico>() { historico });
            _todosOsBoletosDeCobranca.Atualizar(new List<BoletoDeCobranca>() { boleto });
        }

        private List<BoletoDeCobrancaParcela> ObterParcelasDosBoletos(
            List<BoletoDeCobranca> boletos,
            Action<int, int, string> barraDeProgresso = null)
        {

            // Only boletos with grouped installments are queried. If there are none, an empty list
            // is returned before any repository call or progress report.
            var codigosDeBoletosComParcelas = boletos.Where(b => b.ParcelasAgrupadas).Select(x => x.Codigo).ToList();
            const int tamanhoMaximoDaListaDeIdsDoSap = 3000;

            if (!codigosDeBoletosComParcelas.Any())
                return new List<BoletoDeCobrancaParcela>();

            var tamanhoDoVetor = codigosDeBoletosComParcelas.Count;
            var indiceDoAgrupador = 0;
            var retorno = new List<BoletoDeCobrancaParcela>();
            // Above 3000 codes the query is split into batches. 7000 codes give calls for 3000,
            // 3000 and 1000, with progress reported after each as 3000/7000, 6000/7000 and
            // 7000/7000.
            if (tamanhoDoVetor > tamanhoMaximoDaListaDeIdsDoSap)
            {
                while (indiceDoAgrupador < tamanhoDoVetor)
                {
                    var idsDosDocumentos = codigosDeBoletosComParcelas.Skip(indiceDoAgrupador).Take(tamanhoMaximoDaListaDeIdsDoSap).ToList();
                    retorno.AddRange(_todosOsBoletoDeCobrancaParcela.ObterPor(idsDosDocumentos));

                    // Adding the real batch size, not the constant, lets the last partial batch
                    // end the loop exactly at the total.
                    indiceDoAgrupador += idsDosDocumentos.Count;

                    barraDeProgresso?.Invoke(indiceDoAgrupador, tamanhoDoVetor, $"Buscando as parcelas dos boletos agrupados {indiceDoAgrupador} de {tamanhoDoVetor}");
                }
            }
            else
            {
                // With 3000 codes or fewer, progress is reported once as complete, before the
                // single query runs.
                barraDeProgresso?.Invoke(codigosDeBoletosComParcelas.Count, codigosDeBoletosComParcelas.Count, $"Buscando as parcelas dos boletos agrupados {codigosDeBoletosComParcelas.Count} de {codigosDeBoletosComParcelas.Count}");
                retorno = _todosOsBoletoDeCobrancaParcela.ObterPor(codigosDeBoletosComParcelas);
            }



            return retorno;
        }

        private List<DocumentoDoSap> ObterDocumentosDosBoletos(List<BoletoDeCobranca> boletos, List<BoletoDeCobrancaParcela> listaBoletoParcela,
                                                                EmpresaLocal empresaLocal)
        {
            var retorno = new List<DocumentoDoSap>();
            if (!boletos.Any())
                return retorno;

            var tipoDeDocumentoNaoPermitidos = new List<TipoDeDocumentoDeBoletoEnum> { TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual, TipoDeDocumentoDeBoletoEnum.BoletoAvulso };

            // Ungrouped boletos contribute their own document id and type unless they are manual
            // LCM entries or standalone boletos. These ids are not de-duplicated, so two boletos
            // on the same document give two entries.
            var documentosIds = boletos.Where(b => !b.ParcelasAgrupadas && !tipoDeDocumentoNaoPermitidos.Contains(b.TipoDeDocumentoEnum))
                                       .Select(b => new IdDoDocumento { DocumentoId = b.DocumentoId, TipoDoDocumento = b.TipoDeDocumento })
                                       .ToList();

            // Installment documents of type _tipoDeObjetoLcm are left out. The rest are grouped by
            // document id and type, so each pair is requested once however many installments share
            // it.
            documentosIds.AddRange(listaBoletoParcela.Where(x => x.TipoDocumento != _tipoDeObjetoLcm)
                                                     .GroupBy(x => new { x.DocumentoId, x.TipoDocumento })
                                                     .Select(p => new IdDoDocumento { DocumentoId = p.Key.DocumentoId, TipoDoDocumento = p.Key.TipoDocumento }).ToList());
            if (!documentosIds.Any())
                return retorno;

            const int tamanhoMaximoDaListaDeIdsDoSap = 3000;
            // Fewer than 3000 ids go in one call. Exactly 3000 goes through the loop, which then
            // makes a single call. 6500 ids give calls for 3000, 3000 and 500.
            if (documentosIds.Count < tamanhoMaximoDaListaDeIdsDoSap)
            {
                retorno = _todosOsDocumentosDoSap.ObterPor(empresaLocal, documentosIds.ToArray());
                return retorno;
            }

            var indiceDoAgrupador = 0;

            while (indiceDoAgrupador < documentosIds.Count)
            {
                var idsDosDocumentos = documentosIds.Skip(indiceDoAgrupador).Take(tamanhoMaximoDaListaDeIdsDoSap).ToList();
                retorno.AddRange(_todosOsDocumentosDoSap.ObterPor(empresaLocal, idsDosDocumentos.ToArray()));
                indiceDoAgrupador += idsDosDocumentos.Count;
            }

            return retorno;

        }

        private static void AtualizaDadosPixSeNecessario(RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boletoDeCobranca)
        {
            // Each Pix field is filled only when the occurrence has a value and the boleto's value
            // is empty. An existing boleto value is never overwritten.
            if (!string.IsNullOrEmpty(ocorrencia.QrCodePix) && string.IsNullOrEmpty(boletoDeCobranca.QrCodePix))
            {
                boletoDeCobranca.QrCodePix = ocorrencia.QrCodePix;
            }

            if (!string.IsNullOrEmpty(ocorrencia.LinkUrlPix) && string.IsNullOrEmpty(boletoDeCobranca.LinkUrlPix))
            {
                boletoDeCobranca.LinkUrlPix = ocorrencia.LinkUrlPix;
            }

            if (!string.IsNullOrEmpty(ocorrencia.TxIdPix) && string.IsNullOrEmpty(boletoDeCobranca.TxIdPix))
            {
                boletoDeCobranca.TxIdPix = ocorrencia.TxIdPix;
            }
        }

        private void AtualizaNossoNumeroNoBoletoSeNecessario(ContratoBancario contratoBancario, RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boletoDeCobranca)
        {
            // Any of these guards stops the update: an empty or whitespace-only returned number, a
            // return layout whose upper-cased name contains SufixoLayoutDebito, a Caixa occurrence
            // on a 400-type layout when the contract says the bank does not generate the number,
            // or an occurrence flagged NaoAtualizarDadosCobranca.
            if (string.IsNullOrEmpty(ocorrencia.NossoNumero?.Trim())) return;
            if (contratoBancario.LayoutDeRetorno.ToUpper().Contains(SufixoLayoutDebito)) return;
            if (_servicoDeContratoBancario.EhCaixa(ocorrencia.Banco) && EhLayout400(contratoBancario.LayoutDeRetorno) && !contratoBancario.BancoGeraNossoNumero) return;
            if (ocorrencia.NaoAtualizarDadosCobranca) return;

            // Values are compared after trimming, so whitespace-only differences keep the stored
            // value. When they differ, the untrimmed returned value is stored.
            if (boletoDeCobranca.NossoNumero?.Trim() != ocorrencia.NossoNumero?.Trim())
            {
                boletoDeCobranca.NossoNumero = ocorrencia.NossoNumero;
            }
        }

        private void AtualizaDadosCobrancaSeNecessario(RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boletoDeCobranca,
            ContratoBancario contratoBancario)
        {
            // The payment fields are overwritten on every call, even when the occurrence carries
            // zero or null. Only the modality copy below depends on the status.
            boletoDeCobranca.DataCredito = ocorrencia.DataCredito;
            boletoDeCobranca.DataOcorrencia = ocorrencia.DataOcorrencia;
            boletoDeCobranca.ValorPago = ocorrencia.ValorPago;
            boletoDeCobranca.ValorJurosPago = ocorrencia.Juros;
            boletoDeCobranca.ValorMultaPaga = ocorrencia.Multa;
            boletoDeCobranca.ValorDescontoConcedido = ocorrencia.Desconto;
            boletoDeCobranca.ValorAbatimentoConcedido = ocorrencia.ValorAbatimento;
            boletoDeCobranca.TaxaBancaria = ocorrencia.TaxaBancaria;

            // The contract's modality is copied onto the boleto only for occurrences with the
            // Baixado status.
            if (ocorrencia.StatusEnum == StatusDeBoletoEnum.Baixado)
            {
                boletoDeCobranca.ModalidadeId = contratoBancario.ModalidadeId;
                boletoDeCobranca.ModalidadeEnum = contratoBancario.ModalidadeEnum;
            }
        }

        private void AtualizaNossoNumeroCorrespondenteNoBoletoSeNecessario(
            RetornoCobrancaOcorrencia ocorrencia,
            BoletoDeCobranca boletoDeCobranca)
        {
            // Uses the same trimmed comparison as the nosso número update, but without that
            // method's layout, bank or flag checks.
            if (string.IsNullOrEmpty(ocorrencia.NossoNumeroCorrespondente?.Trim())) return;

            if (boletoDeCobranca.NossoNumeroCorrespondente?.Trim() != ocorrencia.NossoNumeroCorrespondente?.Trim())
            {
                boletoDeCobranca.NossoNumeroCorrespondente = ocorrencia.NossoNumeroCorrespondente;
            }
        }

        private void AtualizaLinhaDigitavelNoBoletoSeNecessario(ContratoBancario contratoBancario, BoletoDeCobranca boletoDeCobranca, IContaCorrenteCobranca contaCorrente, RetornoCobrancaOcorrencia ocorrencia)
        {
            if (!contratoBancario.AtualizarLinhaDigitavelNoRetorno) return;
            if (ocorrencia.NaoAtualizarDadosCobranca) return;

            // The recalculation is run for this single boleto, with the given account and
            // contract. It is skipped when the contract disables it or the occurrence is flagged
            // NaoAtualizarDadosCobranca.
            _servicoDeBoletoDeCobranca.RecalcularLinhaDigitavelBoleto(new List<BoletoDeCobranca>() { boletoDeCobranca }, null, false, false, contaCorrente,
                                                                       contratoBancario, true);
        }

        private void AtualizaBaixaEmCartorioNoBoletoSeNecessario(RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boletoDeCobranca)
        {
            // A bank fee that is not above Zero leaves DespesaCartorio unchanged. Any positive fee
            // replaces the stored notary cost.
            if (ocorrencia.TaxaBancaria <= Zero) return;

            boletoDeCobranca.DespesaCartorio = ocorrencia.TaxaBancaria;
        }

        private void AtualizaCodigoLcmCartorioNoBoletoSeNecessario(RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boletoDeCobranca)
        {
            // Only positive codes are copied; zero or negative values leave the stored code in place.
            if (ocorrencia.CodigoLcmDespesasCartorio > 0)
            {
                boletoDeCobranca.CodigoLcmDespesasCartorio = ocorrencia.CodigoLcmDespesasCartorio;
            }
        }

        private bool EhLayout400(string layoutDeRetorno)
        {
            // Returns true when the upper-cased layout name contains any of the four layout
            // constants. Null or empty returns false.
            return !string.IsNullOrEmpty(layoutDeRetorno) && 
                   ((layoutDeRetorno.ToUpper().Contains(LayoutSigCb400) || layoutDeRetorno.ToUpper().Contains(LayoutCnab400) || layoutDeRetorno.ToUpper().Contains(LayoutCbr643)) ||
                    layoutDeRetorno.ToUpper().Contains(LayoutCbr641));
        }

        private void ProcessarBaixaDoBoleto(EmpresaLocal empresaLocalDoBoleto,
            RetornoCobranca retornoCobranca,
            ContratoBancario contratoBancario, string observacaoDiarioContabil,
            RetornoCobrancaOcorrencia ocorrencia, BoletoDeCobranca boletoDeCobranca, string codigoDoProjeto, int filialId, decimal valorPago, List<ContaBancariaDaEmpresa> listContasEmpresas,
            List<DocumentoDoSap> documentosDoSap, List<LancamentoContabilLinha> documentosLcmLinha, List<BoletoDeCobrancaParcela> parcelasBoletosAgrupados)
        {
            // VerificaSeEhPagamento runs first and receives the contract's setting for baixa
            // occurrences without payment. Only then are accounts resolved and the receivable
            // posted.
            VerificaSeEhPagamento(boletoDeCobranca, ocorrencia, contratoBancario.NaoProcessarOcorrenciaDeBaixaSemPagamento);

            // The ledger account is chosen in two steps. The first gives the contract's baixa
            // account for this boleto, and the second adjusts it using the company bank accounts
            // and the occurrence.
            var contaContabil = ObterContaContabilDeBaixa(contratoBancario, boletoDeCobranca);
            contaContabil = ObterContaContabilBancoEmpresa(contaContabil, contratoBancario, listContasEmpresas, ocorrencia, true);

            string historico = ObterHistoricoParaLancamento(observacaoDiarioContabil, boletoDeCobranca, contratoBancario, documentosDoSap, retornoCobranca);

            var parcelas = ObterParcelasDoBoleto(boletoDeCobranca, parcelasBoletosAgrupados);
            var codigoDoContaAReceber = PrepararEGravarContasAReceber(empresaLocalDoBoleto, contaContabil, retornoCobranca, ocorrencia,
                                                                      boletoDeCobranca, historico, codigoDoProjeto,
                                                                       valorPago, parcelas, contratoBancario, filialId, documentosDoSap, documentosLcmLinha);
            // The resulting receivable code is set on both the boleto and the occurrence. The
            // boleto is not saved here, so a later save is needed to persist the code.
            boletoDeCobranca.CodigoDoContasReceber = codigoDoContaAReceber;
            ocorrencia.CodigoContaReceber = codigoDoContaAReceber;
        }
    }
}
