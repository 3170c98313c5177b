/*
 * Decides whether manual discount or manual interest entry is enabled for a batch of boleto
 * documents, either from an explicitly chosen bank contract or from the contract that each
 * document's payment form resolves to. Both public checks run the same pipeline: they load SAP
 * installments, companies and collection parameters once, merge every distinct payment form, fetch
 * the linked and active contracts for those forms, then walk the documents. For each document they
 * fill an empty payment form, pick the form that applies and look up its contract. Documents are
 * mutated along the way, and contract lookup throws on ambiguous or, when required, missing
 * contracts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Returns true when the contract found for contratoId has boleto discount active with the
        /// percentage-at-generation modality; when no contract is found, returns true if at least
        /// one document resolves to such a contract. For example, with no contract for the id and
        /// two documents where only the second resolves to a qualifying contract, the result is
        /// true.
        /// </summary>
        public bool DescontoManualHabilitado(List<DocumentoOuParcela> documentosOuParcela, Empresa.EmpresaLocal empresaLocal, int contratoId)
        {
            var contratoPadrao = _servicoDeContratoBancario.ObterPor(contratoId, false, false);
            // When the explicit contract exists, the documents are not inspected and none of them
            // gets its payment form filled.
            if (contratoPadrao != null)
                return contratoPadrao != null && contratoPadrao.DescontoAtivadoParaBoleto &&
                       contratoPadrao.ModalidadeDeDescontoEnum == ContratrosBancario.ModalidadeDeDescontoEnum.InformarPercentualNaGeracaoDoBoleto;

            // Installments, companies and parameters are loaded once for the whole batch so the
            // loop below only filters in-memory lists.
            var listaParcelasDoDocumento = ObterParcelasDosDocumentosDoSap(documentosOuParcela, empresaLocal);
            var empresasDoDocumento = ObterEmpresasDosDocumentos(documentosOuParcela, empresaLocal);
            // Parameters are fetched per company code and for the connected user's name, and are
            // matched back to each document's company inside the loop.
            var parametrosCobranca = _servicoDeParametroDeCobranca.ObterPor(empresasDoDocumento.Select(x => x.Codigo).ToList(), _usuarioConectado.UserName);
            var empresasIds = empresasDoDocumento.Select(x => x.Codigo).ToList();
            // The defaults that AtribuirFormaDePagamento assigns later come from company or
            // parameter forms, which are already part of this merged list.
            var formasDePagamento = ObterFormasDePagamentoDosDocumentos(documentosOuParcela, listaParcelasDoDocumento, empresasDoDocumento, parametrosCobranca);

            var vinculosDasEmpresas = _servicoDeContratoBancario.ObterVinculosPor(empresasIds, formasDePagamento);
            var listaContratoBancario = ObterContratosDasFormasDePagamento(empresasIds, formasDePagamento, vinculosDasEmpresas);

            // Starts false, so an empty document list returns false.
            var tambemExisteExcecao = false;
            foreach (var documentoOuParcela in documentosOuParcela)
            {
                // A contract found for contratoId returns earlier, so contrato is null at the
                // start of every iteration here.
                var contrato = contratoPadrao;
                var empresaDoDocumento = empresasDoDocumento.FirstOrDefault(x => x.CodigoDaFilial == documentoOuParcela.FilialId);
                // Documents whose branch matches no company are ignored and do not affect the
                // result.
                if (empresaDoDocumento is null) continue;

                var parametroCobranca = parametrosCobranca.FirstOrDefault(x => x.EmpresaId == empresaDoDocumento.Codigo);
                // May throw when no default payment form can be found, and writes the default into
                // the caller's document object.
                AtribuirFormaDePagamento(empresaDoDocumento, documentoOuParcela, parametroCobranca);

                var eHLancamentoContabil = documentoOuParcela.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual;
                // A null form means the document has no matching installment or its installment
                // form has no contract, so the document is skipped.
                var formaDePagamentoDaExcecao = ObterFormaDePagamento(listaContratoBancario, vinculosDasEmpresas, listaParcelasDoDocumento, documentoOuParcela, empresaDoDocumento, eHLancamentoContabil);
                if (formaDePagamentoDaExcecao is null)
                    continue;

                // An empty form skips the lookup and leaves contrato null. Manual accounting
                // entries pass false for validation, so a missing direct contract yields null
                // instead of a linked-contract fallback or an exception.
                if (contrato is null && !string.IsNullOrEmpty(formaDePagamentoDaExcecao))
                    contrato = ObterContratoDaFormaDePagamentoOuExcecao(listaContratoBancario, vinculosDasEmpresas, empresaDoDocumento, formaDePagamentoDaExcecao, !eHLancamentoContabil);

                // Any document that reaches this line with a qualifying contract makes the result
                // true; documents skipped by a continue leave the previous value in place.
                tambemExisteExcecao |= contrato != null && contrato.DescontoAtivadoParaBoleto &&
                       contrato.ModalidadeDeDescontoEnum == ContratrosBancario.ModalidadeDeDescontoEnum.InformarPercentualNaGeracaoDoBoleto;
            }

            return tambemExisteExcecao;
        }

        /// <summary>
        /// Merges forms from documents, installments, companies and collection parameters, dropping
        /// blanks, trimming, then removing duplicates by exact, case-sensitive text. For example, "
        /// BOL", "BOL" and null give ["BOL"].
        /// </summary>
        private static List<string> ObterFormasDePagamentoDosDocumentos(List<DocumentoOuParcela> documentosOuParcela, List<Sbo.Documentos.ParcelaDoDocumentoDoSap> listaParcelasDoDocumento, List<Empresa.EmpresaLocal> empresasDoDocumento, List<ParametrosCobranca.ParametroCobranca> parametrosCobranca)
        {
            return documentosOuParcela.Select(x => x.FormaDePagamento)
                .Concat(listaParcelasDoDocumento.Select(x => x.FormaDePagamento))
                .Concat(empresasDoDocumento.Select(x => x.FormaDePagamento))
                .Concat(parametrosCobranca.Select(x => x.ParametroBoleto?.FormaDePagamento))
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => x.Trim())
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Loads active contracts for the companies and forms, then adds any contract referenced by
        /// a company link that is not already in that list. The second query filters only by code,
        /// not by the active flag.
        /// </summary>
        private List<ContratrosBancario.ContratoBancario> ObterContratosDasFormasDePagamento(List<int> empresasIds, List<string> formasDePagamento, List<ContratrosBancario.ContratoBancarioEmpresa> vinculosDasEmpresas)
        {
            var listaContratoBancario = _servicoDeContratoBancario.ObterPor(new ContratrosBancario.Filtros.FiltroContratoBancario
            {
                EmpresasIds = empresasIds,
                FormasDePagamento = formasDePagamento,
                Ativo = true
            });

            // For example, if links reference contracts 5 and 7 and the first query returned 5,
            // only 7 is fetched.
            var codigosVinculados = vinculosDasEmpresas
                .Select(x => x.ContratoCodigo)
                .Except(listaContratoBancario.Select(x => x.Codigo))
                .Distinct()
                .ToList();

            // Skips the second query when every linked contract was already loaded.
            if (codigosVinculados.IsEmpty())
                return listaContratoBancario;

            listaContratoBancario.AddRange(_servicoDeContratoBancario.ObterPor(new ContratrosBancario.Filtros.FiltroContratoBancario { Codigos = codigosVinculados }));
            return listaContratoBancario;
        }

        /// <summary>
        /// Matches contracts that are not inactive, belong to the document's company, and whose
        /// trimmed form equals the trimmed argument; a contract with a null form never matches. The
        /// argument must not be null because it is trimmed directly.
        /// </summary>
        private static List<ContratrosBancario.ContratoBancario> ObterContratosDaEmpresaNaFormaDePagamento(List<ContratrosBancario.ContratoBancario> contratos, Empresa.EmpresaLocal empresaDoDocumento, string formaDePagamento)
        {
            var forma = formaDePagamento.Trim();
            return contratos.Where(x => !x.Inativo && x.EmpresaId == empresaDoDocumento.Codigo && x.FormaDePagamento?.Trim() == forma).ToList();
        }

        /// <summary>
        /// Takes the first company link whose company and trimmed form match, then returns the
        /// contract with that link's code. When no link matches, the code is null.
        /// </summary>
        private static ContratrosBancario.ContratoBancario ObterContratoVinculadoPelaFormaDePagamento(List<ContratrosBancario.ContratoBancario> contratos, List<ContratrosBancario.ContratoBancarioEmpresa> vinculosDasEmpresas, Empresa.EmpresaLocal empresaDoDocumento, string formaDePagamento)
        {
            var forma = formaDePagamento.Trim();
            var codigoDoContratoVinculado = vinculosDasEmpresas
                .FirstOrDefault(x => x.EmpresaCodigo == empresaDoDocumento.Codigo && x.FormaDePagamentoCodigo?.Trim() == forma)
                ?.ContratoCodigo;

            return contratos.FirstOrDefault(x => x.Codigo == codigoDoContratoVinculado);
        }

        /// <summary>
        /// Tries direct contracts of the company and form first: more than one throws, and exactly
        /// one is returned. With none, it returns null when validation is off; otherwise it falls
        /// back to the linked contract and throws if that is also absent.
        /// </summary>
        private static ContratrosBancario.ContratoBancario ObterContratoDaFormaDePagamentoOuExcecao(List<ContratrosBancario.ContratoBancario> contratos, List<ContratrosBancario.ContratoBancarioEmpresa> vinculosDasEmpresas, Empresa.EmpresaLocal empresaDoDocumento, string formaDePagamento, bool validaSeOContratoEhNulo)
        {
            var contratosPelaFormaDePagamentoEEmpresa = ObterContratosDaEmpresaNaFormaDePagamento(contratos, empresaDoDocumento, formaDePagamento);
            if (contratosPelaFormaDePagamentoEEmpresa.Count > 1)
                throw new Exception("A procura pelo contrato para a empresa [" + empresaDoDocumento.BancoDeDados +
                                    "] para o meio de pagamento [" + formaDePagamento +
                                    "] resultou em mais de um registro, verifique a configuração de contratos.");
            var contrato = contratosPelaFormaDePagamentoEEmpresa.FirstOrDefault();
            if (contrato != null || !validaSeOContratoEhNulo)
                return contrato;

            contrato = ObterContratoVinculadoPelaFormaDePagamento(contratos, vinculosDasEmpresas, empresaDoDocumento, formaDePagamento);
            if (contrato == null)
                throw new Exception($"Não encontrado contrato para a empresa [{empresaDoDocumento.Codigo}]:[{empresaDoDocumento.NomeDaEmpresa}] e o meio de pagamento [{formaDePagamento}] ");

            return contrato;
        }

        /// <summary>
        /// With no ids but a document, queries installments for that single document using its id
        /// and type. With no ids and no document, it returns an empty list without querying.
        /// </summary>
        private List<Sbo.Documentos.ParcelaDoDocumentoDoSap> ObterParcelasDoDocumento(Empresa.EmpresaLocal empresaDoDocumento, DocumentoOuParcela documentoOuParcela, List<Sbo.Documentos.IdDoDocumento> idsDocumentos)
        {
            if (!idsDocumentos.Any() && !(documentoOuParcela is null))
            {
                var idDoDocumento = new Sbo.Documentos.IdDoDocumento { DocumentoId = documentoOuParcela.DocumentoId, TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum };
                idsDocumentos = new List<Sbo.Documentos.IdDoDocumento> { idDoDocumento };
            }

            if (!idsDocumentos.Any() && documentoOuParcela is null)
                return new List<Sbo.Documentos.ParcelaDoDocumentoDoSap>();

            var parcelasDoDocumento = _todasAsParcelasDosDocumentosDoSap.ObterTodasPor(empresaDoDocumento, idsDocumentos.ToArray());
            return parcelasDoDocumento;
        }

        /// <summary>
        /// Only fills a null or empty form; a whitespace-only form counts as set and is kept.
        /// </summary>
        private void AtribuirFormaDePagamento(Empresa.EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, ParametrosCobranca.ParametroCobranca parametroCobranca, ContratrosBancario.ContratoBancario contratoSelecionado = null)
        {
            if (string.IsNullOrEmpty(documentoOuParcela.FormaDePagamento))
                documentoOuParcela.FormaDePagamento = ObterFormaDePagamentoPadrao(empresaLocal, documentoOuParcela, parametroCobranca, contratoSelecionado);
        }

        /// <summary>
        /// In service mode, the order is the selected contract's trimmed form, then the company's
        /// form, which is returned untrimmed. Otherwise the selected contract's form is used only
        /// when configuration allows contract selection, and then the collection parameter's
        /// trimmed form.
        /// </summary>
        private string ObterFormaDePagamentoPadrao(Empresa.EmpresaLocal empresaLocal, DocumentoOuParcela documentoOuParcela, ParametrosCobranca.ParametroCobranca parametroCobranca, ContratrosBancario.ContratoBancario contratoSelecionado = null)
        {
            if (ChamadoPeloServico)
            {
                if (!string.IsNullOrWhiteSpace(contratoSelecionado?.FormaDePagamento))
                    return contratoSelecionado.FormaDePagamento.Trim();

                // The exception is raised only when ExcessaoPorFormaDePagamento is set; without
                // it, a missing company form is returned as null or empty and the document stays
                // without a form.
                if (string.IsNullOrEmpty(empresaLocal?.FormaDePagamento) && ExcessaoPorFormaDePagamento)
                {
                    throw new CobrancaBancaria.Excecoes.FormaDePagamentoNaoDefinidaException("Não foi configurado o Meio de Pagamento nos parametros da empresa [" + empresaLocal?.BancoDeDados +
                                                                       "] para geração dos boletos do documento Numero [" + documentoOuParcela.SerialDaNota + "], Tipo [" + documentoOuParcela.TipoDeDocumentoEnum.GetDescription() + "]");
                }

                return empresaLocal?.FormaDePagamento;
            }

            if (_configuracaoGeral.PermiteSelecionarContratoNaGeracaoDeBoleto && !String.IsNullOrWhiteSpace(contratoSelecionado?.FormaDePagamento))
            {
                return contratoSelecionado.FormaDePagamento?.Trim();
            }

            // Outside service mode, both a missing parameter record and a blank parameter form
            // stop processing with an exception.
            if (parametroCobranca is null) throw new Exception($"Não encontrado parametros configurados no centro de impressão para a conexão da empresa atual [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}].");
            if (string.IsNullOrEmpty(parametroCobranca.ParametroBoleto?.FormaDePagamento?.Trim())) throw new Exception($"Não encontrado Forma de Pagamento nos parâmetros do centro de impressão para a empresa atual [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}].");

            return parametroCobranca.ParametroBoleto?.FormaDePagamento?.Trim();
        }
        
        /// <summary>
        /// Mirrors DescontoManualHabilitado, but qualifies contracts by active boleto interest and
        /// an interest-and-fine origin for which DecidirNaCriacaoDoBoleto returns true.
        /// </summary>
        public bool JurosManualHabilitado(List<DocumentoOuParcela> documentosOuParcela, Empresa.EmpresaLocal empresaLocal, int contratoId)
        {
            // When this contract exists, its flags alone decide the result and the documents are
            // untouched.
            var contratoBancario = _servicoDeContratoBancario.ObterPor(contratoId, false, false);
            if (contratoBancario != null)
                return contratoBancario != null && contratoBancario.JurosBoletoAtivado &&
                       contratoBancario.OrigemDeJurosEMultasEnum.DecidirNaCriacaoDoBoleto();

            var listaParcelasDoDocumento = ObterParcelasDosDocumentosDoSap(documentosOuParcela, empresaLocal);
            var empresasDoDocumento = ObterEmpresasDosDocumentos(documentosOuParcela, empresaLocal);
            var parametrosCobranca = _servicoDeParametroDeCobranca.ObterPor(empresasDoDocumento.Select(x => x.Codigo).ToList(), _usuarioConectado.UserName);
            var empresasIds = empresasDoDocumento.Select(x => x.Codigo).ToList();
            var formasDePagamento = ObterFormasDePagamentoDosDocumentos(documentosOuParcela, listaParcelasDoDocumento, empresasDoDocumento, parametrosCobranca);

            var vinculosDasEmpresas = _servicoDeContratoBancario.ObterVinculosPor(empresasIds, formasDePagamento);
            var listaContratoBancario = ObterContratosDasFormasDePagamento(empresasIds, formasDePagamento, vinculosDasEmpresas);

            var tamebemExisteExcecao = false;
            foreach (var documentoOuParcela in documentosOuParcela)
            {
                // As in the discount check, contrato is null here because an existing explicit
                // contract returned earlier.
                var contrato = contratoBancario;
                var empresaDoDocumento = empresasDoDocumento.FirstOrDefault(x => x.CodigoDaFilial == documentoOuParcela.FilialId);
                if (empresaDoDocumento is null) continue;

                var parametroCobranca = parametrosCobranca.FirstOrDefault(x => x.EmpresaId == empresaDoDocumento.Codigo);
                AtribuirFormaDePagamento(empresaDoDocumento, documentoOuParcela, parametroCobranca);

                var eHLancamentoContabil = documentoOuParcela.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual;
                var formaDePagamentoDaExcecao = ObterFormaDePagamento(listaContratoBancario, vinculosDasEmpresas, listaParcelasDoDocumento, documentoOuParcela, empresaDoDocumento, eHLancamentoContabil);
                if (formaDePagamentoDaExcecao is null)
                    continue;
                
                // Accounting entries skip validation, so a missing direct contract leaves contrato
                // null and adds false.
                if (contrato is null && !string.IsNullOrEmpty(formaDePagamentoDaExcecao))
                    contrato = ObterContratoDaFormaDePagamentoOuExcecao(listaContratoBancario, vinculosDasEmpresas, empresaDoDocumento, formaDePagamentoDaExcecao, !eHLancamentoContabil);

                // Any document that reaches this line with a qualifying contract makes the result
                // true; documents skipped by a continue leave the previous value in place.
                tamebemExisteExcecao |= contrato != null && contrato.JurosBoletoAtivado &&
                       contrato.OrigemDeJurosEMultasEnum.DecidirNaCriacaoDoBoleto();
            }

            return tamebemExisteExcecao;
        }

        /// <summary>
        /// Manual accounting entries use their own form without installment checks. Other documents
        /// return null when no installment belongs to them, use their own form when the
        /// configuration is missing or disables installment forms, and otherwise use the
        /// installment's form.
        /// </summary>
        private string ObterFormaDePagamento(List<ContratrosBancario.ContratoBancario> contratos, List<ContratrosBancario.ContratoBancarioEmpresa> vinculosDasEmpresas, List<Sbo.Documentos.ParcelaDoDocumentoDoSap> listaParcelasDoDocumento,
            DocumentoOuParcela documentoOuParcela, Empresa.EmpresaLocal empresaDoDocumento, bool eHLancamentoContabil)
        {
            if (eHLancamentoContabil)
                return documentoOuParcela.FormaDePagamento;

            // An installment belongs to the document when its DocEntry equals the document id and
            // its ObjType equals the document type's numeric value.
            var parcelasDoDocumento = listaParcelasDoDocumento.Where(x => x.DocEntry == documentoOuParcela.DocumentoId && x.ObjType == (int)documentoOuParcela.TipoDeDocumentoEnum).ToList();
            if (parcelasDoDocumento.IsEmpty()) return null;
            if (_configuracaoGeral == null || !_configuracaoGeral.ConsiderarFormaPagamentoDaParcela) return documentoOuParcela.FormaDePagamento;
            return ObterFormaDePagamentoDaParcela(contratos, vinculosDasEmpresas, documentoOuParcela, empresaDoDocumento, parcelasDoDocumento);
        }

        private string ObterFormaDePagamentoDaParcela(List<ContratrosBancario.ContratoBancario> contratos, List<ContratrosBancario.ContratoBancarioEmpresa> vinculosDasEmpresas, DocumentoOuParcela documentoOuParcela, Empresa.EmpresaLocal empresaDoDocumento,
            List<Sbo.Documentos.ParcelaDoDocumentoDoSap> parcelasDoDocumento)
        {
            // Prefers the installment with the document's installment id, otherwise the first
            // installment marked for boleto generation that has a form.
            var parcelaDoDocumento = parcelasDoDocumento.FirstOrDefault(x => x.InstlmntID == documentoOuParcela.ParcelaId);
            if (parcelaDoDocumento is null) parcelaDoDocumento = parcelasDoDocumento.FirstOrDefault(x => x.EhGerarBoleto && !String.IsNullOrEmpty(x.FormaDePagamento));
            var formaDePagamento = parcelaDoDocumento?.FormaDePagamento?.Trim();
            // Falls back to the document's own form when the chosen installment has none.
            if (String.IsNullOrEmpty(formaDePagamento)) return documentoOuParcela.FormaDePagamento;
            var contratosDaEmpresa = ObterContratosDaEmpresaNaFormaDePagamento(contratos, empresaDoDocumento, formaDePagamento);
            var contratoVinculado = ObterContratoVinculadoPelaFormaDePagamento(contratos, vinculosDasEmpresas, empresaDoDocumento, formaDePagamento);
            // The installment form is accepted only if a direct company contract or a linked
            // contract exists for it. For example, form "PIX" with neither returns null, and the
            // caller skips the document.
            return contratosDaEmpresa.Any() || contratoVinculado != null ? formaDePagamento : null;
        }
    }
}
