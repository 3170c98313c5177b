/*
 * Exports billing slips and their invoice-model reports to disk as PDF files, and sends slips by
 * e-mail, as part of the billing slip service. Both export methods save files through the export
 * repository and then, inside a transaction, flag the slips as saved to disk; the document-grouped
 * export also flags the source documents. The e-mail entry point fetches the slips again, drops
 * the expired-Pix modality, and runs them through a non-grouped path and then a
 * grouped-installment path. Both paths append to one shared exception list. A progress counter
 * field advances per company on the non-grouped path and is reset when sending ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Saves standalone slips grouped by company and document, one transaction per group.
        /// Contracts for all slips are loaded once, so the per-slip check for an attached invoice
        /// model needs no further lookups. Example: slips A and B of company 1 for document 10 and
        /// slip C of company 1 for document 11 form two groups, each saved and flagged separately.
        /// </summary>
        private void ExportarBoletosDeBoletoAvulso(List<BoletoDeCobranca> boletosDeBoletoAvulso,
            List<EmpresaLocal> empresasLocals,
            Dictionary<BoletoDeCobranca, MemoryStream> boletosParaImpressao,
            List<RelatorioModeloFatura> relatoriosParaImpressao)
        {
            // Returns before loading contracts when there is nothing to export.
            if (!boletosDeBoletoAvulso.Any()) return;
            var contratos = _servicoDeContratoBancario.ObterPor(
                boletosDeBoletoAvulso.Select(b => b.ContratoId).ToList(), false, false);

            // Only the group key is used below; the slips inside the group are not read again, and
            // all work runs on the matching print entries.
            foreach (var grupoDeBoletosAvulso in
                boletosDeBoletoAvulso.GroupBy(b => new { b.EmpresaId, b.DocumentoId }).ToList())
            {
                // Slips are picked from the whole print dictionary by company and document, as
                // the group key is.
                var boletosImpressaoDaNota =
                    boletosParaImpressao.Where(b => b.Key.DocumentoId == grupoDeBoletosAvulso.Key.DocumentoId
                                                    && b.Key.EmpresaId == grupoDeBoletosAvulso.Key.EmpresaId)
                        .ToList();

                //Apanha as ids dos boletos
                var idsDosBoletosExportados =
                    boletosImpressaoDaNota.Select(b => b.Key.Codigo);

                // The company comes from the first print entry of the group, whose company id
                // equals the group's. A group with no matching local company is skipped and its
                // slips are not flagged as saved.
                var empresaLocal = empresasLocals.FirstOrDefault(
                    e => e.Codigo == boletosImpressaoDaNota.FirstOrDefault().Key.EmpresaId);

                //Apanha a empresa do boleto agrupado
                if (empresaLocal == null) continue;

                //aqui tem a opção de salvar os boletos não agrupados
                if (_configuracaoGeral != null && !_configuracaoGeral.ExportarBoletosAgrupadosPorDocumento)
                {
                    // Per-slip mode is used only when a general configuration exists and disables
                    // grouping by document. A null configuration falls through to the single
                    // combined file in the else branch.
                    foreach (var boletoImpressao in boletosImpressaoDaNota)
                    {
                        empresaLocal = empresasLocals.FirstOrDefault(
                            e => e.Codigo == boletoImpressao.Key.EmpresaId);

                        _todasAsExportacaoDeBoletoDeCobrancaStream
                            .SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletoImpressao,
                                empresaLocal, DiretorioOuNomeDoArquivoParaExportacao);

                        // The contract is matched by the slip's contract id among those loaded at
                        // the start of the method.
                        var contrato = contratos.FirstOrDefault(
                            f => f.Codigo == boletoImpressao.Key.ContratoId);

                        // The invoice model is saved only when the contract asks for it and holds
                        // a non-empty model stream. The report is then matched to this slip by its
                        // code, and a missing report is skipped without error.
                        if (contrato is { ImprimirModeloFaturaComBoleto : true }
                            && contrato.RelatorioModeloFaturaStream.Length > 0)
                        {
                            var relatorio = relatoriosParaImpressao
                                .FirstOrDefault(
                                    f => f.BoletoDeCobranca.Codigo == boletoImpressao.Key.Codigo);
                            if (relatorio != null)
                                _todasAsExportacaoDeBoletoDeCobrancaStream
                                    .SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio,
                                        empresaLocal, DiretorioOuNomeDoArquivoParaExportacao);
                        }
                    }
                }
                else
                {
                    // All slips of the document go to one PDF call. The null arguments leave out
                    // invoice-model reports, so none are exported in this mode.
                    _todasAsExportacaoDeBoletoDeCobrancaStream
                        .SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletosImpressaoDaNota,
                            empresaLocal, DiretorioOuNomeDoArquivoParaExportacao, null, (List<RelatorioModeloFatura>)null);
                }

                // The disk flag is written only after the files are saved. Each group gets its own
                // transaction, so a failure in a later group leaves earlier groups already
                // flagged. Complete is called before the scope is disposed at the end of the
                // iteration.
                using var controleDeTransacao = _controleDeTransacao.Crie();
                // The ids come from the print entries, not from the group, so a slip with no print
                // stream is not flagged.
                _todosOsBoletosDeCobranca
                    .AtualizarBoletoComoSalvoNoDisco(idsDosBoletosExportados.ToList());
                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Exports slips one at a time. The dictionary key is the slip code and the value lists the
        /// documents or installments the slip covers. The company is the first local company that
        /// owns any of those documents.
        /// </summary>
        private void ExportarBoletosAgrupadosDeDocumentos(
            Dictionary<int, List<DocumentoOuParcela>> boletosComNota,
            List<EmpresaLocal> empresasLocals, Dictionary<BoletoDeCobranca, MemoryStream> boletosParaImpressao,
            List<RelatorioModeloFatura> relatoriosParaImpressao)
        {
            foreach (var boletoComNotas in boletosComNota)
            {
                var empresaLocal = empresasLocals.FirstOrDefault(
                    e => boletoComNotas.Value.Exists(n => n.EmpresaId == e.Codigo));
                // A slip whose documents belong to no local company is neither saved nor flagged.
                if (empresaLocal == null) continue;

                // The print stream is matched by slip code, the same value the dictionary is keyed
                // by.
                var boletoImpressao = boletosParaImpressao.FirstOrDefault(
                    b => b.Key.Codigo == boletoComNotas.Key);
                _todasAsExportacaoDeBoletoDeCobrancaStream
                    .SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletoImpressao, empresaLocal,
                        DiretorioOuNomeDoArquivoParaExportacao);

                // The invoice-model report is optional. When none matches this slip, only the slip
                // PDF is written.
                var relatorio = relatoriosParaImpressao.FirstOrDefault(
                    r => r.BoletoDeCobranca.Codigo == boletoComNotas.Key);
                if (relatorio != null)
                {
                    _todasAsExportacaoDeBoletoDeCobrancaStream
                        .SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorio,
                            empresaLocal, DiretorioOuNomeDoArquivoParaExportacao);
                }

                //Apanha os documentos do boleto em questão
                var idsDosDocumentosDoBoletoEmQuestao = boletoComNotas
                    .Value.Select(n => new IdDoDocumento
                        { DocumentoId = n.DocumentoId, TipoDoDocumento = n.TipoDeDocumentoEnum.To<int>() })
                    .ToList();

                // The slip flag and the document flags are written in the same transaction, so
                // both updates share one completion step for this slip.
                using var controleDeTransacao = _controleDeTransacao.Crie();
                _todosOsBoletosDeCobranca
                    .AtualizarBoletoComoSalvoNoDisco(new List<int>() { boletoComNotas.Key });
                // The company chosen above is passed along with the document ids, each built from
                // the document id and its type enum converted to int.
                _todosOsDocumentosDoSap.AtualizarNotaComoBoletoSalvoNoDisco(empresaLocal,
                    idsDosDocumentosDoBoletoEmQuestao);
                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Public entry point. Only the codes of the given slips are used; the slips themselves are
        /// fetched again through ObterPor. The returned list holds the vendor exceptions plus every
        /// failure appended by both sending paths.
        /// </summary>
        public List<BoletoExcecao> EnviarBoletoPorEmail(List<BoletoDeCobranca> boletosDeCobranca,
            EmpresaLocal empresaLocal = null,
            ParametroCobranca parametroCobranca = null, Action<object, EnviarEmailArgs> eventoEmails = null,
            bool chamadoPeloServico = false,
            Action<int, string> progressoArgs = null, TemplateEmail templateEmail = null)
        {
            ChamadoPeloServico = chamadoPeloServico;
            var boletos = ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());

            // Vendor exceptions are collected from the full fetched set before the expired-Pix
            // filter runs.
            var boletoExcecoes = ObterExcecoesDeBoletosVendor(boletos);
            boletos = boletos.Where(b => b.ModalidadeEnum != ModalidadeDeBoletoEnum.BoletoComPixVencido)
                .ToList();

            // With nothing left to send, only the vendor exceptions are returned, and the progress
            // counter is left as it was.
            if (!boletos.Any()) return boletoExcecoes;

            // The service's error log is handed to the e-mail service before any sending.
            _servicoDeEnvioDeEmail.LogDeErroServico = LogDeErroServico;

            // Both paths receive the same list and append to it, so their return values are not
            // needed; each returns null when it has no slips. No WhatsApp flag is passed, so both
            // paths skip the invalid-phone check.
            var listaDeBoletoExcecoes = EnviarBoletosNaoAgrupados(boletos, empresaLocal,
                parametroCobranca,
                eventoEmails, boletoExcecoes,
                progressoArgs, templateEmail
            );
            var listaDeBoletoAgrupadosExcecoes = EnviarBoletosAgrupados(boletos, empresaLocal,
                parametroCobranca,
                eventoEmails, boletoExcecoes,
                progressoArgs, templateEmail
            );
            // Reset so the next call starts its progress reports at zero.
            _progressoContador = 0;
            return boletoExcecoes;
        }

        /// <summary>
        /// Sends slips not flagged as grouped installments, company by company. It loads the
        /// documents of each slip and keeps the slips that ObterBoletosComDocumentosOuParcelas
        /// returns as filtered. Each company then receives its own slips plus the matching part of
        /// the document dictionary.
        /// </summary>
        private List<BoletoExcecao> EnviarBoletosNaoAgrupados(List<BoletoDeCobranca> boletosDeCobranca,
            EmpresaLocal empresaLocal,
            ParametroCobranca parametroCobranca, Action<object, EnviarEmailArgs> eventoEmails,
            List<BoletoExcecao> listaDeEnvioDeBoletoExcecao, Action<int, string> progressoArgs = null,
            TemplateEmail templateEmail = null, bool enviarPorWhatsApp = false,
            Action<object, EnviarWhatsAppArgs> eventoWhatsApp = null)
        {
            progressoArgs?.Invoke(_progressoContador,
                $"[TortaRia] Obtendo boletos com documento ou parcelas, aguarde...");

            //Envia os boletos caso não estejam agrupados
            var boletosNaoAgrupados = boletosDeCobranca.Where(b => !b.ParcelasAgrupadas).ToList();
            // Returns null rather than the shared list when there are no non-grouped slips.
            if (!boletosNaoAgrupados.Any()) return null;

            var returnDadosObterBoletosNotas =
                ObterBoletosComDocumentosOuParcelas(boletosNaoAgrupados, empresaLocal, false, templateEmail);

            //Boletos filtrados com os emails que existem nos sócios das empresas
            var boletosFiltrados = returnDadosObterBoletosNotas.Item2;

            //caso todos os boletos sejam filtrados e removidos, retorna
            if (!boletosFiltrados.Any()) return listaDeEnvioDeBoletoExcecao;

            //Boletos empresas com lista de documentos
            var boletoComNotas = returnDadosObterBoletosNotas.Item1;

            //Empresa dos boletos em questão
            var empresasLocals = returnDadosObterBoletosNotas.Item3;

            // Before anything is sent, a handler may inspect the partners with invalid phones and
            // set Cancelar. That aborts the call with an exception.
            if (enviarPorWhatsApp)
            {
                var parceirosComTelefoneInvalidos =
                    _servicoWhatsAppMensagem.ObterListaDeParceirosComTelefoneInvalidos(boletosFiltrados);
                var enviarWhatsAppArgs = new EnviarWhatsAppArgs()
                {
                    ParceiroSemTelefones = parceirosComTelefoneInvalidos
                };

                eventoWhatsApp?.Invoke(this, enviarWhatsAppArgs);

                if (enviarWhatsAppArgs?.Cancelar ?? false)
                    throw new Exception("Envio WhatsApp cancelado pelo usuário!");
            }

            //Percorre as empresas que irão ser enviadas

            foreach (var empresaL in empresasLocals)
            {
                progressoArgs?.Invoke(_progressoContador,
                    $"[TortaRia] Preparando para enviar boletos para empresa {empresaL.NomeDaEmpresa}");

                // Example: with slips 5 and 6 of company 1 and slip 7 of company 2, company 1 gets
                // slips 5 and 6 and only the dictionary entries keyed 5 and 6.
                var boletosDaEmpresa = boletosFiltrados.Where(b => b.EmpresaId == empresaL.Codigo).ToList();
                var boletoComNotasDaVez = boletoComNotas
                    .Where(x => boletosDaEmpresa.Select(b => b.Codigo).Contains(x.Key))
                    .ToDictionary(x => x.Key, x => x.Value);

                var excecoesDoEnvio = EnviarBoletosBoletoDeLancamentoContabilEComDanfe(empresaL, parametroCobranca,
                    boletoComNotasDaVez, boletosDaEmpresa, progressoArgs,
                    templateEmail, enviarPorWhatsApp);

                // Exceptions are appended in company order. The progress counter advances once per
                // company, not once per slip.
                listaDeEnvioDeBoletoExcecao.AddRange(excecoesDoEnvio);
                _progressoContador++;
            }

            return listaDeEnvioDeBoletoExcecao;
        }

        /// <summary>
        /// Sends slips flagged as grouped installments. Unlike the non-grouped path, each slip goes
        /// out in its own call, with a one-entry dictionary and its installment message set first.
        /// </summary>
        private List<BoletoExcecao> EnviarBoletosAgrupados(List<BoletoDeCobranca> boletosDeCobranca,
            EmpresaLocal empresaLocal,
            ParametroCobranca parametroCobranca, Action<object, EnviarEmailArgs> eventoEmails,
            List<BoletoExcecao> listaDeEnvioDeBoletoExcecao, Action<int, string> progressoArgs = null,
            TemplateEmail templateEmail = null, bool enviarPorWhatsApp = false,
            Action<object, EnviarWhatsAppArgs> eventoWhatsApp = null)
        {
            progressoArgs?.Invoke(_progressoContador,
                $"[TortaRia] Obtendo boletos agrupados com documentos ou parcelas, aguarde...");

            //Envia os boletos caso estejam agrupados

            var boletosAgrupados = boletosDeCobranca.Where(b => b.ParcelasAgrupadas).ToList();
            // Returns null when there are no grouped slips.
            if (!boletosAgrupados.Any()) return null;

            var boletosAgrupadosComParcelas = ObterBoletosAgrupadosComParcelas(boletosAgrupados);

            var returnDadosObterBoletosNotas =
                ObterBoletosAgrupadosComDocumentosOuParcelas(boletosAgrupadosComParcelas, empresaLocal,
                    false, templateEmail);

            //Boletos filtrados com os emails que existem nos sócios das empresas
            var boletosFiltrados = returnDadosObterBoletosNotas.Item2;

            //caso todos os boletos sejam filtrados e removidos, retorna
            if (!boletosFiltrados.Any()) return listaDeEnvioDeBoletoExcecao;

            //Boletos empresas com lista de documentos
            var boletoComNotas = returnDadosObterBoletosNotas.Item1;

            //Empresa dos boletos em questão
            var empresasLocals = returnDadosObterBoletosNotas.Item3;

            // Same cancellation check as the non-grouped path, run on the filtered grouped slips.
            if (enviarPorWhatsApp)
            {
                var parceirosComTelefoneInvalidos =
                    _servicoWhatsAppMensagem.ObterListaDeParceirosComTelefoneInvalidos(boletosFiltrados);
                var enviarWhatsAppArgs = new EnviarWhatsAppArgs()
                {
                    ParceiroSemTelefones = parceirosComTelefoneInvalidos
                };

                eventoWhatsApp?.Invoke(this, enviarWhatsAppArgs);

                if (enviarWhatsAppArgs?.Cancelar ?? false)
                    throw new Exception("Envio WhatsApp cancelado pelo usuário!");
            }

            //Percorre as empresas que irão ser enviadas
            foreach (var empresaL in empresasLocals)
            {
                progressoArgs?.Invoke(_progressoContador,
                    $"[TortaRia] Preparando para enviar boletos agrupados para empresa {empresaL.NomeDaEmpresa}");

                var boletosDaEmpresa = boletosFiltrados.Where(b => b.EmpresaId == empresaL.Codigo).ToList();
                // Slips are sent one after another. An exception thrown during one send stops the
                // remaining slips of this company and all later companies.
                boletosDaEmpresa.ForEach(b =>
                {
                    var boletosComNotasDaVez =
                        new Dictionary<int, List<DocumentoOuParcela>>();
                    // All document lists keyed by this slip's code are merged into the single
                    // dictionary entry.
                    var documentosDessesBoletos = boletoComNotas
                        .Where(x => x.Key == b.Codigo)
                        .SelectMany(x => x.Value)
                        .ToList();
                    boletosComNotasDaVez.Add(b.Codigo, documentosDessesBoletos);

                    // The installment message is computed from this slip alone and stored on it
                    // before sending.
                    b.InformacoesParcelas = ObterMensagemInformacaoParcela(new List<BoletoDeCobranca> { b });

                    var excecoesDoEnvio = EnviarBoletosAgrupadosComDanfe(empresaL, parametroCobranca,
                        boletosComNotasDaVez, new List<BoletoDeCobranca>() { b }, progressoArgs,
                        templateEmail, enviarPorWhatsApp);
                    listaDeEnvioDeBoletoExcecao.AddRange(excecoesDoEnvio);
                });
            }

            // The progress counter is not advanced in this loop.
            return listaDeEnvioDeBoletoExcecao;
        }
    }
}
