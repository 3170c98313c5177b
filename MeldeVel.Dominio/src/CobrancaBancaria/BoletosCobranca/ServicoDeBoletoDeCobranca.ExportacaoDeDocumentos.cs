/*
 * Writes boleto PDFs that have already been rendered to disk, along with their invoice-model
 * reports where they apply. It then records, inside a transaction, that those boletos and their
 * source documents were saved. ExportarBoletosAgrupados builds one map from boleto to PDF stream
 * and one report list, and hands both in turn to the manual-accounting-entry, standalone-boleto
 * and document exporters. The document and accounting-entry exporters either write each boleto as
 * its own file or pass all of a document's boletos in one call, depending on
 * ExportarBoletosAgrupadosPorDocumento. File writes happen before and outside each transaction
 * scope.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// boletosComNota maps a boleto Codigo to its document or installment, and
        /// boletosParaImpressao maps each boleto to its PDF stream. A per-document pass runs first.
        /// A second pass then handles every printable boleto flagged ParcelasAgrupadas.
        /// </summary>
        private void ExportarBoletosDeDocumentos(Dictionary<int, DocumentoOuParcela> boletosComNota, List<EmpresaLocal> empresasLocals, Dictionary<BoletoDeCobranca, MemoryStream> boletosParaImpressao, List<RelatorioModeloFatura> relatoriosParaImpressao)
        {
            // Returns only when both inputs are empty. If either one has entries, both passes
            // still run, so the ParcelasAgrupadas pass works even with no document mapping.
            if (!boletosComNota.Any() && !boletosParaImpressao.Any())
                return;

            // Distinct documents come from grouping by the DocumentoOuParcela value, so how
            // repeats collapse depends on that type's equality. For example, three boletos of one
            // equal document value yield a single entry.
            var documentosComBoletos = boletosComNota.GroupBy(g => g.Value).Select(x => x.Key).ToList();

            // Contracts are loaded once for every printable boleto, so the per-boleto checks below
            // only search this list.
            var contratosParaExportarIntegracaoERelatorioModeloDeFatura = _servicoDeContratoBancario.ObterPor(boletosParaImpressao.Select(b => b.Key.ContratoId).ToList(), false, false);

            foreach (var documentoOuParcela in documentosComBoletos)
            {
                // Matches DocumentoId and TipoDeDocumentoEnum together, which keeps equal ids
                // under different document types apart. The query is deferred, so it is evaluated
                // again each time boletosIds is enumerated.
                var boletosIds = boletosComNota.Where(x => x.Value.DocumentoId == documentoOuParcela.DocumentoId && x.Value.TipoDeDocumentoEnum == documentoOuParcela.TipoDeDocumentoEnum).Select(x => x.Key);
                // Only boletos that also have a PDF stream are written. Ids without a stream are
                // still marked as saved in the transaction below.
                var boletosImpressaoDaNota = boletosParaImpressao.Where(b => boletosIds.Contains(b.Key.Codigo)).ToList();

                // The company is taken from the first printable boleto of the document.
                var empresaLocal = empresasLocals.FirstOrDefault(e => e.Codigo == boletosImpressaoDaNota.FirstOrDefault().Key.EmpresaId);

                // A document whose company is not found is skipped; later documents and the
                // installment-group pass below still run.
                if (empresaLocal is null)
                    continue;

                // With no folder given, this document's company DiretorioParaBoleto is used.
                var diretorioParaExportacao = !string.IsNullOrEmpty(DiretorioOuNomeDoArquivoParaExportacao) ? DiretorioOuNomeDoArquivoParaExportacao : empresaLocal.DiretorioParaBoleto;

                // Ungrouped mode writes one file per boleto and may add its invoice-model report.
                // Grouped mode hands all of the document's boletos to a single call with no report
                // argument.
                if (!_configuracaoGeral.ExportarBoletosAgrupadosPorDocumento)
                {
                    foreach (var boletoImpressao in boletosImpressaoDaNota)
                    {
                        // The company is resolved again per boleto, so a boleto of another company
                        // is written under that company while the folder chosen above stays the
                        // same.
                        empresaLocal = empresasLocals.FirstOrDefault(x => x.Codigo == boletoImpressao.Key.EmpresaId);

                        _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletoImpressao, empresaLocal, diretorioParaExportacao);

                        var contratoParaExportarComModeloFatura = contratosParaExportarIntegracaoERelatorioModeloDeFatura.FirstOrDefault(f => f.Codigo == boletoImpressao.Key.ContratoId);

                        // A report is written only when the contract exists, has
                        // ImprimirModeloFaturaComBoleto set and carries a non-empty
                        // RelatorioModeloFaturaStream. When this check fails, only the report is
                        // skipped, because the boleto file is already saved.
                        if (!(contratoParaExportarComModeloFatura != null && contratoParaExportarComModeloFatura.ImprimirModeloFaturaComBoleto && contratoParaExportarComModeloFatura.RelatorioModeloFaturaStream.Length > 0))
                            continue;

                        var relatorioModeloFaturaParaExportar = relatoriosParaImpressao.FirstOrDefault(f => f.BoletoDeCobranca.Codigo == boletoImpressao.Key.Codigo);

                        if (relatorioModeloFaturaParaExportar != null)
                            _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorioModeloFaturaParaExportar, empresaLocal, diretorioParaExportacao);
                    }
                }
                else
                {
                    _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletosImpressaoDaNota, empresaLocal, diretorioParaExportacao, null);
                }

                // Both status updates run in one transaction that is completed only after both
                // calls return. In ungrouped mode, empresaLocal here is the last company resolved
                // inside the loop.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    _todosOsBoletosDeCobranca.AtualizarBoletoComoSalvoNoDisco(boletosIds.ToList());
                    var documentos = new List<IdDoDocumento> { new IdDoDocumento { DocumentoId = documentoOuParcela.DocumentoId, TipoDoDocumento = (int)documentoOuParcela.TipoDeDocumentoEnum } };
                    _todosOsDocumentosDoSap.AtualizarNotaComoBoletoSalvoNoDisco(empresaLocal, documentos);

                    transacao.Complete();
                }
            }

            // Boletos flagged ParcelasAgrupadas are exported again per company, one file each,
            // whatever the grouping setting.
            var boletosQueJaForamGeradosPorParcelamento = boletosParaImpressao.Where(c => c.Key.ParcelasAgrupadas);
            var gruposEmpresa = boletosQueJaForamGeradosPorParcelamento.GroupBy(x => x.Key.EmpresaId);

            foreach (var grupoEmpresa in gruposEmpresa)
            {
                var empresaLocal = empresasLocals.FirstOrDefault(e => e.Codigo == grupoEmpresa.Key);
                if (empresaLocal is null)
                    continue;

                var diretorioParaExportacao = !string.IsNullOrEmpty(DiretorioOuNomeDoArquivoParaExportacao) ? DiretorioOuNomeDoArquivoParaExportacao : empresaLocal.DiretorioParaBoleto;

                foreach (var boletoImpressao in grupoEmpresa.ToList())
                {
                    _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletoImpressao, empresaLocal, diretorioParaExportacao);

                    // Unlike the document pass, this report is written without any contract check
                    // whenever one exists for the boleto.
                    var relatorioModeloFaturaParaExportar = relatoriosParaImpressao.FirstOrDefault(f => f.BoletoDeCobranca.Codigo == boletoImpressao.Key.Codigo);
                    if (relatorioModeloFaturaParaExportar != null)
                    {
                        _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorioModeloFaturaParaExportar, empresaLocal, diretorioParaExportacao);
                    }

                    // The boleto's installment rows give the documents it covers. Grouping by type
                    // and id turns, for example, three rows over two invoices into two
                    // IdDoDocumento entries.
                    var boletosParcerias = _todosOsBoletoDeCobrancaParcela.ObterPor(boletoImpressao.Key.Codigo);

                    var documentosDosBoletosParcelas = boletosParcerias.GroupBy(x => new { x.TipoDocumento, x.DocumentoId }).Select(x => new { x.Key.DocumentoId, x.Key.TipoDocumento }).ToList()
                                                                      .Select(x => new IdDoDocumento { DocumentoId = x.DocumentoId, TipoDoDocumento = x.TipoDocumento }).ToList();

                    using (var transacao = _controleDeTransacao.Crie())
                    {
                        _todosOsBoletosDeCobranca.AtualizarBoletoComoSalvoNoDisco(new List<int> { boletoImpressao.Key.Codigo });

                        // When the boleto has no installment rows, the document update is skipped
                        // but the boleto is still marked as saved.
                        if (documentosDosBoletosParcelas.Any())
                            _todosOsDocumentosDoSap.AtualizarNotaComoBoletoSalvoNoDisco(empresaLocal, documentosDosBoletosParcelas);

                        transacao.Complete();
                    }
                }
            }
        }
        /// <summary>
        /// Exports manual accounting-entry boletos grouped by company and DocumentoId, always into
        /// DiretorioOuNomeDoArquivoParaExportacao with no fallback to the company folder. It marks
        /// only the boletos as saved, never a document.
        /// </summary>
        private void ExportarBoletosDeLancamentoContabil(List<BoletoDeCobranca> boletoDeLancamentoContabil, List<EmpresaLocal> empresasLocals, Dictionary<BoletoDeCobranca, MemoryStream> boletosParaImpressao, List<RelatorioModeloFatura> relatoriosParaImpressao)
        {
            if (!boletoDeLancamentoContabil.Any())
                return;
            var contratosParaExportarIntegracaoERelatorioModeloDeFatura = _servicoDeContratoBancario.ObterPor(boletoDeLancamentoContabil.Select(b => b.ContratoId).ToList(), false, false);

            foreach (var grupoDeLancamento in boletoDeLancamentoContabil.GroupBy(b => new { b.EmpresaId, b.DocumentoId }))
            {
                // Keeps only the group's boletos that have a PDF stream in the shared map.
                var boletosImpressaoDaNota = boletosParaImpressao.Where(b => grupoDeLancamento.Any(g => g.Codigo == b.Key.Codigo)).ToList();
                var codigoBoletosImpressaoDaNota = boletosImpressaoDaNota.Select(b => b.Key.Codigo);

                var empresaLocal = empresasLocals.FirstOrDefault(e => e.Codigo == boletosImpressaoDaNota.FirstOrDefault().Key.EmpresaId);

                if (empresaLocal is null)
                    continue;

                // A null _configuracaoGeral sends the flow into the grouped branch here.
                if (_configuracaoGeral != null && !_configuracaoGeral.ExportarBoletosAgrupadosPorDocumento)
                {
                    foreach (var boletoImpressao in boletosImpressaoDaNota)
                    {
                        empresaLocal = empresasLocals.FirstOrDefault(x => x.Codigo == boletoImpressao.Key.EmpresaId);

                        _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletoImpressao, empresaLocal, DiretorioOuNomeDoArquivoParaExportacao);

                        var contratoParaExportarComModeloFatura = contratosParaExportarIntegracaoERelatorioModeloDeFatura.FirstOrDefault(f => f.Codigo == boletoImpressao.Key.ContratoId);

                        if (!(contratoParaExportarComModeloFatura != null && contratoParaExportarComModeloFatura.ImprimirModeloFaturaComBoleto && contratoParaExportarComModeloFatura.RelatorioModeloFaturaStream.Length > 0))
                            continue;

                        var relatorioModeloFaturaParaExportar = relatoriosParaImpressao.FirstOrDefault(f => f.BoletoDeCobranca.Codigo == boletoImpressao.Key.Codigo);

                        if (relatorioModeloFaturaParaExportar != null)
                            _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoRelatorioModeloDeFatura(relatorioModeloFaturaParaExportar, empresaLocal, DiretorioOuNomeDoArquivoParaExportacao);
                    }
                }
                else
                {
                    _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletosImpressaoDaNota, empresaLocal, DiretorioOuNomeDoArquivoParaExportacao, null);
                }

                using (var transacao = _controleDeTransacao.Crie())
                {
                    // Only codes that had a PDF stream are marked as saved; in the document pass,
                    // every matched id is marked.
                    _todosOsBoletosDeCobranca.AtualizarBoletoComoSalvoNoDisco(codigoBoletosImpressaoDaNota.ToList());
                    transacao.Complete();
                }
            }
        }
        /// <summary>
        /// Builds the shared PDF map and report list once, then exports in a fixed order: manual
        /// accounting entries, standalone boletos, then documents.
        /// </summary>
        private void ExportarBoletosAgrupados(List<BoletoDeCobranca> boletosDasNotas, Dictionary<int, List<DocumentoOuParcela>> boletosComNota, List<EmpresaLocal> empresasLocals)
        {
            var relatoriosParaImpressao = new List<RelatorioModeloFatura>();
            // The report list starts empty and is passed to ObterBoletosParaImpressao. Every
            // exporter below then reads this same list and stream map.
            var boletosParaImpressao = ObterBoletosParaImpressao(boletosDasNotas, relatoriosParaImpressao, false, false);

            var boletoDeLancamentoContabil = boletosDasNotas.Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual).ToList();

            ExportarBoletosDeLancamentoContabil(boletoDeLancamentoContabil, empresasLocals, boletosParaImpressao, relatoriosParaImpressao);

            var boletoDeBoletoAvulso = boletosDasNotas.Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso).ToList();

            ExportarBoletosDeBoletoAvulso(boletoDeBoletoAvulso, empresasLocals, boletosParaImpressao, relatoriosParaImpressao);

            ExportarBoletosAgrupadosDeDocumentos(boletosComNota, empresasLocals, boletosParaImpressao, relatoriosParaImpressao);
        }
    }
}
