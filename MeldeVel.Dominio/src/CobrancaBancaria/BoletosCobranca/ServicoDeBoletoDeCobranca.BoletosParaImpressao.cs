/*
 * Finds the payment slips for SAP documents or installments, turns them into printable PDF
 * streams, and decides whether a slip's due date is chosen when it is generated. Documents are
 * resolved to stored slips through composable filters plus the installment-to-slip links. The
 * slips are reloaded, then grouped by company, bank contract and modality, and each group is
 * rendered through the contract's current account. Slips of the other-receivables modality get
 * their invoice template report as their PDF instead. Extra invoice-template reports are appended
 * to a list the caller passes in, while the slip-to-stream dictionary is the return value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca {
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Returns an empty list when there are no documents or when any document is a standalone
        /// slip. Otherwise it loads the SAP installments of every document except manual journal
        /// entries.
        /// </summary>
        private List<ParcelaDoDocumentoDoSap> ObterParcelasDosDocumentosDoSap(
            List<DocumentoOuParcela> documentosOuParcela,
            EmpresaLocal empresaLocal)
        {
            var primeiroDocumento = documentosOuParcela.FirstOrDefault(d => d.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso);
            if (!documentosOuParcela.Any() || primeiroDocumento != null) return new List<ParcelaDoDocumentoDoSap>();

            var idsDosDocumentos = documentosOuParcela
                .Where(x => x.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
                .Select(x => new IdDoDocumento { DocumentoId = x.DocumentoId, TipoDoDocumento = (int)x.TipoDeDocumentoEnum })
                .ToList();
            var parcelasDosDocumentos = ObterParcelasDoDocumento(empresaLocal, null, idsDosDocumentos);
            return parcelasDosDocumentos;
        }

        /// <summary>
        /// The contract named by contratoId wins outright: if it exists, the answer is whether it
        /// has slip interest enabled and its due-date source mode decides at generation. Only when
        /// it does not exist are contracts resolved per document.
        /// </summary>
        public bool VencimentoManualHabilitado(
            List<DocumentoOuParcela> documentosOuParcela,
            EmpresaLocal empresaLocal,
            int contratoId)
        {
            var decideNaGeracao = false;
            var contrato = _servicoDeContratoBancario.ObterPor(contratoId);
            if (contrato != null)
                return contrato != null
                       && contrato.JurosBoletoAtivado
                       && contrato.ModoOrigemVencimentoEnum.DecidirNaGeracaoDoBoleto();

            // These lookups run once for the whole list so the loop below only searches in memory.
            // The companies, billing parameters, payment forms, contract links and contracts are
            // computed in this order because each one feeds the next.
            var parcelasDosDocumentos = ObterParcelasDosDocumentosDoSap(documentosOuParcela, empresaLocal);
            var empresasDoDocumento = ObterEmpresasDosDocumentos(documentosOuParcela, empresaLocal);
            var parametroDeCobrancaDasEmpresas = _servicoDeParametroDeCobranca.ObterPor(empresasDoDocumento.Select(x => x.Codigo).ToList(), _usuarioConectado.UserName);
            var empresasIds = empresasDoDocumento.Select(x => x.Codigo).ToList();
            var formasDePagamentoDosDocumentos = ObterFormasDePagamentoDosDocumentos(documentosOuParcela, parcelasDosDocumentos, empresasDoDocumento, parametroDeCobrancaDasEmpresas);
            var vinculosContratoBancario = _servicoDeContratoBancario.ObterVinculosPor(empresasIds, formasDePagamentoDosDocumentos);
            var contratosDasFormasDePagamento = ObterContratosDasFormasDePagamento(empresasIds, formasDePagamentoDosDocumentos, vinculosContratoBancario);

            foreach (var documentoOuParcela in documentosOuParcela)
            {
                // The contract lookup above returned null to reach this point, so this starts as
                // null and is filled only from the document's payment form.
                var contratoDoDocumento = contrato;
                // Documents are matched to a company by branch code. A document whose branch
                // matches no company is skipped and adds nothing to the result.
                var empresaDoDocumento = empresasDoDocumento.FirstOrDefault(x => x.CodigoDaFilial == documentoOuParcela.FilialId);
                if (empresaDoDocumento == null) continue;
                var parametroDeCobrancaDaEmpresa = parametroDeCobrancaDasEmpresas.FirstOrDefault(x => x.EmpresaId == empresaDoDocumento.Codigo);
                // Called before ObterFormaDePagamento, so the payment-form lookup for this
                // document comes after the company's billing parameter has been applied to it.
                AtribuirFormaDePagamento(empresaDoDocumento, documentoOuParcela, parametroDeCobrancaDaEmpresa);

                var lancamentoContabilManual = documentoOuParcela.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual;
                var formaDePagamento = ObterFormaDePagamento(contratosDasFormasDePagamento, vinculosContratoBancario, parcelasDosDocumentos, documentoOuParcela, empresaDoDocumento, lancamentoContabilManual);
                // A null payment form skips the document. An empty string passes this check, but
                // the condition below then leaves the contract null, so that document counts as
                // false.
                if (formaDePagamento == null) continue;

                // The last argument is false only for manual journal entries.
                if (contratoDoDocumento == null && !string.IsNullOrEmpty(formaDePagamento))
                    contratoDoDocumento = ObterContratoDaFormaDePagamentoOuExcecao(contratosDasFormasDePagamento, vinculosContratoBancario, empresaDoDocumento, formaDePagamento, !lancamentoContabilManual);

                // Any document that reaches this line with a qualifying contract makes the result
                // true; documents skipped by a continue leave the previous value in place.
                decideNaGeracao |= contratoDoDocumento != null
                    && contratoDoDocumento.JurosBoletoAtivado
                    && contratoDoDocumento.ModoOrigemVencimentoEnum.DecidirNaGeracaoDoBoleto();
            }

            return decideNaGeracao;
        }

        public Dictionary<BoletoDeCobranca, MemoryStream> ObterBoletosParaImpressao(
            List<BoletoDeCobranca> boletosDeCobranca,
            List<RelatorioModeloFatura> relatoriosModeloDeFatura,
            bool ehTeste = false, bool ehCarne = false)
        {
            // An empty input returns at once, before any company or contract query.
            if (!boletosDeCobranca.Any()) return new Dictionary<BoletoDeCobranca, MemoryStream>();

            // In test mode the slips passed in are used as they are. Otherwise they are reloaded
            // by code so stored fields such as the contract, modality and protest date are
            // current.
            var boletosDoBanco = ehTeste ? boletosDeCobranca : ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());
            var boletosPorEmpresa = boletosDoBanco.GroupBy(x => x.EmpresaId).ToList();
            var empresasDosDocumentosIds = boletosPorEmpresa.Select(x => x.Key).ToList();
            var empresasDosDocumentos = _servicoDeEmpresaLocal.ObterPor(empresasDosDocumentosIds);
            var titulosPdfsParaImpressao = new Dictionary<BoletoDeCobranca, MemoryStream>();
            // Grouping by the contract id and keeping each key yields the distinct contract ids,
            // so each contract is fetched once, with its licences and lines.
            var contratosIds = boletosDoBanco.Select(x => x.ContratoId).GroupBy(x => x).Select(x => x.Key).ToList();
            var filtroContrato = new FiltroContratoBancario { Codigos = contratosIds, ComLicencas = true, ComLinhas = true};
            var contratosBancarios = _servicoDeContratoBancario.ObterPor(filtroContrato);

            foreach (var empresaEBoletos in boletosPorEmpresa)
            {
                var boletos = empresaEBoletos.ToList();

                // May be null when no company has this code; it is passed on as is.
                var empresaLocal = empresasDosDocumentos.FirstOrDefault(x => x.Codigo == empresaEBoletos.Key);

                var boletosPorContrato = boletos.GroupBy(g => g.ContratoId);

                foreach (var contratoEBoletos in boletosPorContrato)
                {
                    var contrato = contratosBancarios.FirstOrDefault(x => x.Codigo == contratoEBoletos.Key);
                    // Slips whose contract was not found are left out of the result without error.
                    if (contrato == null) continue;

                    var boletosDoContrato = contratoEBoletos.ToList();
                    var boletosPorModalidade = boletosDoContrato.GroupBy(b => b.ModalidadeId);

                    foreach (var modalidade in boletosPorModalidade)
                    {
                        // Other-receivables slips get no bank slip rendering. Their invoice
                        // template report becomes their PDF, and the next modality is processed.
                        if (modalidade.Key == (int)ModalidadeDeBoletoEnum.OutrosRecebiveis)
                        {
                            AdicionarModeloDeFaturaDosTitulosDeOutrosRecebiveis(
                                modalidade.ToList(), contrato, empresaLocal, titulosPdfsParaImpressao);
                            continue;
                        }

                        var contaCorrente = ObterContaCorrente(contrato, modalidade.Key);
                        // This sets a flag on the account object returned for the contract, so
                        // carnê printing applies to every document rendered through it in this
                        // call.
                        contaCorrente.EhImpressaoCarne = ehCarne;

                        var boletosDaModalidade = modalidade.ToList();
                        var documentos = ObterDocumentosDeCobranca(contrato, contaCorrente, boletosDaModalidade, empresaLocal,
                            ehTeste: ehTeste);

                        // Documents are sorted by control number before rendering, so the
                        // generated output follows that order.
                        documentos = documentos
                            .OrderBy(x => x.NumeroControle)
                            .ToList();

                        var boletosParaImpressao = contaCorrente.ObterBoletoParaImpressao(documentos);

                        foreach (var documentoEStream in boletosParaImpressao)
                        {
                            // Each rendered document is matched back to its slip by control
                            // number. A document with no matching slip in this modality is
                            // dropped.
                            var boleto = boletosDaModalidade.FirstOrDefault(b => b.NumeroDeControle == documentoEStream.Key.NumeroControle);
                            if (boleto == null) continue;
                            // The dictionary is keyed by slip object, so a second instance with
                            // the same code is skipped by comparing codes. This keeps the first
                            // rendering for a slip.
                            if (titulosPdfsParaImpressao.Keys.Any(x => x.Codigo == boleto.Codigo)) continue;
                            // The document's protest date is copied only when the slip has none
                            // and the document has one. For example, a slip with MinValue and a
                            // document with a set date takes the document's date.
                            if (boleto.DataProtesto == DateTime.MinValue)
                                if (documentoEStream.Key.DataProtesto != DateTime.MinValue)
                                    boleto.DataProtesto = documentoEStream.Key.DataProtesto;

                            titulosPdfsParaImpressao.Add(boleto, documentoEStream.Value);
                            // The invoice template is added only when the contract asks to print
                            // it with the slip and actually holds a non-empty template.
                            if (!contrato.ImprimirModeloFaturaComBoleto || (contrato.RelatorioModeloFatura?.Length ?? 0) == 0)
                                continue;

                           // Template reports go into the caller's list, not the returned
                           // dictionary. A null report is ignored here, whereas the
                           // other-receivables path throws.
                           var relatorioModeloDeFatura = _todosOsRelatorioModeloDeFaturamento.ObterRelatorioPdf(contrato, boleto, empresaLocal);
                           if(relatorioModeloDeFatura != null)
                              relatoriosModeloDeFatura.Add(relatorioModeloDeFatura);
                        }
                    }
                }
            }
            return titulosPdfsParaImpressao;
        }

        private void AdicionarModeloDeFaturaDosTitulosDeOutrosRecebiveis(
            List<BoletoDeCobranca> titulos, ContratoBancario contrato, EmpresaLocal empresaLocal,
            Dictionary<BoletoDeCobranca, MemoryStream> titulosPdfsParaImpressao)
        {
            // Without a template these slips have no printable form at all, so a missing template
            // raises an error rather than leaving them out.
            if ((contrato.RelatorioModeloFatura?.Length ?? 0) <= 0)
                throw new Exception($"Contrato [{contrato.Codigo}] de Outros Recebíveis sem modelo de fatura configurado.");

            foreach (var titulo in titulos)
            {
                // Slips whose code is already in the result are skipped, the same rule as the bank
                // slip path.
                if (titulosPdfsParaImpressao.Keys.Any(x => x.Codigo == titulo.Codigo)) continue;
                var relatorio = _todosOsRelatorioModeloDeFaturamento.ObterRelatorioPdf(contrato, titulo, empresaLocal);
                // Throws when the template returns no report or no image, naming the slip's
                // control number.
                if (relatorio?.RelatorioImagem == null)
                    throw new Exception($"Modelo de fatura do título de Outros Recebíveis [{titulo.NumeroDeControle}] não retornou dados. Verifique a query do modelo de fatura do contrato.");

                titulosPdfsParaImpressao.Add(titulo, relatorio.RelatorioImagem);
            }
        }

        public Dictionary<BoletoDeCobranca, MemoryStream> ObterBoletosParaImpressao(
            List<DocumentoOuParcela> documentoOuParcelas,
            List<RelatorioModeloFatura> relatoriosModeloDeFatura,
            bool exibirParcela,
            bool ehCarne = false)
        {
            // Validation runs first, before the list is possibly replaced by
            // RemoveParcelasDoDocumento through ref.
            VerificaSeExisteDocumentoNaLista(documentoOuParcelas);

            if (!exibirParcela)
                RemoveParcelasDoDocumento(ref documentoOuParcelas);

            var boletos = ObterBoletosDosDocumentosOuParcelas(documentoOuParcelas, exibirParcela);

            // ehTeste keeps its default of false, so the found slips are reloaded from the store
            // before printing.
            return ObterBoletosParaImpressao(boletos, relatoriosModeloDeFatura, ehCarne: ehCarne);
        }

        public List<BoletoDeCobranca> ObterBoletosDosDocumentosOuParcelas(
            List<DocumentoOuParcela> documentoOuParcelas, bool exibirParcela = false)
        {
            var filtros = new List<IFiltraBoletoCobranca>();

            var idsDosDocumentos = documentoOuParcelas
                .Select(d => new IdDoDocumento { TipoDoDocumento = (int)d.TipoDeDocumentoEnum, DocumentoId = d.DocumentoId })
                .ToList();

            // The database name is taken from the first document only. Companies are loaded for
            // that database, so all documents are treated as belonging to it.
            var baseDeDados = documentoOuParcelas.Select(x => x.BancoDeDados).FirstOrDefault();
            var empresas = _servicoDeEmpresaLocal.ObterPor(new FiltroEmpresaLocal { BancoDeDados = baseDeDados });
            var empresasIds = empresas.Select(x => x.Codigo).ToList();

            // Printed slips are excluded from the lookup, so only slips in the remaining statuses
            // are found (a slip the bank confirmed, by its return or its online registration, too).
            var statusNaoPermitidos = new List<StatusDeBoletoEnum>
            {
                StatusDeBoletoEnum.Impresso
            };

            var statusDeBoleto = ObterTodosOsStatusDeBoletoDeCobranca();
            // Every status except the ones listed above, as integer ids for the status filter.
            var statusIds = statusDeBoleto.Where(status => !statusNaoPermitidos.Contains(status)).Select(x => (int)x).ToList();

            // -1 marks a document entry without an installment. The remaining installment ids are
            // de-duplicated.
            var parcelasIds = documentoOuParcelas.Where(p => p.ParcelaId != -1).GroupBy(p => p.ParcelaId)
                .Select(p => p.Key).ToList();

            // The installment filter is used only when installment ids exist. Otherwise the lookup
            // is not narrowed by installment.
            if (parcelasIds.Any())
            {
                // The filter objects are fields whose properties are overwritten on every call.
                // Their current values are what the query below reads.
                _filtraBoletoCobrancaPorParcela.ParcelaIds = parcelasIds;
                filtros.Add(_filtraBoletoCobrancaPorParcela);
            }
            _filtraBoletoCobrancaPorEmpressaId.EmpresaIds = empresasIds;
            filtros.Add(_filtraBoletoCobrancaPorEmpressaId);

            _filtraBoletoCobrancaPorIdDocumento.IdsDoDocumento = idsDosDocumentos;
            filtros.Add(_filtraBoletoCobrancaPorIdDocumento);

            _filtraBoletoCobrancaPorStatus.StatusIds = statusIds;
            filtros.Add(_filtraBoletoCobrancaPorStatus);

            var boletosDeCobranca = new List<BoletoDeCobranca>();

            var boletosNaoAgrupados = _todosOsBoletosDeCobranca.ObterPor(filtros.ToArray());

            // With installments shown, the result follows the input order: one slip per document
            // and installment pair, first match wins, and pairs without a slip are dropped. For
            // example, input (doc 10, inst 2), (doc 10, inst 1) yields the inst 2 slip, then the
            // inst 1 slip.
            if (exibirParcela && boletosNaoAgrupados.Any())
            {
                var boletos = documentoOuParcelas
                    .Select(d => boletosNaoAgrupados.FirstOrDefault(x => x.DocumentoId == d.DocumentoId && x.ParcelaId == d.ParcelaId))
                    .Where(boleto => boleto != null).ToList();
                boletosNaoAgrupados = boletos;
            }

            boletosDeCobranca.AddRange(boletosNaoAgrupados);

            // Slips that group several installments are reached through their installment links,
            // using the same company, document, status and installment criteria.
            var boletosParcelas = _todosOsBoletoDeCobrancaParcela.ObterTodosPor(empresasIds, idsDosDocumentos, statusIds, parcelasIds);

            List<int> boletoIds = boletosParcelas.GroupBy(p => p.BoletoId)
                .Select(p => p.Key).ToList();

            var boletosAgrupados = _todosOsBoletosDeCobranca.ObterPor(boletoIds);

            // The links are reloaded for the found slips, so each grouped slip receives all its
            // installments, not only the ones that matched the criteria.
            boletosParcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(boletosAgrupados.Select(x => x.Codigo).ToList());

            boletosAgrupados.ForEach(b => b.Parcelas = boletosParcelas.Where(p => p.BoletoId == b.Codigo).ToList());

            // The result lists the directly found slips first, followed by the grouped slips.
            boletosDeCobranca.AddRange(boletosAgrupados);

            return boletosDeCobranca;
        }
    }
}
