/*
 * Builds PDF exports of bank-collection boletos, optionally with the matching DANFEs, and prints
 * them. The public ExportarBoletosLote gathers the boletos of the given documents and their
 * companies, then hands them to the private overload. That overload renders the boletos and builds
 * one export entry per document. It saves a single PDF and, in one transaction, marks the boletos
 * as exported and the DANFEs as printed. ImprimirBoletosLote must set
 * DiretorioOuNomeDoArquivoParaExportacao before exporting, because every export entry reads that
 * shared property; it then prints the file and writes boleto history.
 */
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Impressoes;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        public string ExportarBoletosLote(List<DocumentoOuParcela> documentoOuParcelas, bool danfeComBoleto = false, int nrCopiaBoleto = 1, int nrCopiaDanfe = 1)
        {
            // The result is a pair: Item1 maps each document to the codes of its boletos, and
            // Item2 holds the boleto entities themselves.
            var documentoOuParcelasComBoleto = ObterDocumentosOuParcelasComBoleto(documentoOuParcelas, true, false, false);

            var boletosDasNotas = documentoOuParcelasComBoleto.Item2;

            var notasComBoletos = documentoOuParcelasComBoleto.Item1;

            var empresasCodigos = boletosDasNotas.GroupBy(x => x.EmpresaId).Select(x => x.Key).ToList();
            // Company codes come from both the boletos and the documents, so documents with no
            // boleto still find their company for the DANFE. The list can hold repeated codes,
            // since the two sources are appended without removing duplicates.
            empresasCodigos.AddRange(documentoOuParcelas.GroupBy(x => x.EmpresaId).Select(x => x.Key).ToList());

            var empresasLocals = _servicoDeEmpresaLocal.ObterPor(empresasCodigos);

            return ExportarBoletosLote(boletosDasNotas, notasComBoletos, empresasLocals, danfeComBoleto, nrCopiaBoleto, nrCopiaDanfe);
        }

        public void ImprimirBoletosLote(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentoOuParcelas, ParametroCobranca parametro)
        {
            // The PDF goes to the system temp folder, and its name carries the day and time to the
            // second, for example boletos_05032024_143015.pdf. Two runs within the same second
            // would produce the same name.
            var diretorioBoleto = Path.GetTempPath();
            var arquivoDoBoleto = $"boletos_{DateTime.Today:ddMMyyyy}_{DateTime.Now:HHmmss}.pdf";
            DiretorioOuNomeDoArquivoParaExportacao = _servicoDeInfraArquivo.Combinar(diretorioBoleto, arquivoDoBoleto);
            // With no parameter, DANFEs are left out and both copy counts fall back to one.
            var danfeComBoleto = parametro != null && parametro.ImprimirDanfeJuntoComBoleto;
            var numCopiaDanfe = parametro?.NumeroCopiaDanfe ?? decimal.One.To<int>();
            var numCopiaBoleto = parametro?.NumeroCopiaBoleto ?? decimal.One.To<int>();
            // The private export throws when nothing can be exported, so that exception reaches
            // the caller here, and nothing is printed and no history is written.
            var nomeDoBoleto = ExportarBoletosLote(documentoOuParcelas, danfeComBoleto, numCopiaBoleto, numCopiaDanfe);

            if (string.IsNullOrEmpty(nomeDoBoleto))
                return;

            var imprimirParametro = new ImpressaoParametro();
            imprimirParametro.Arquivos.Add(nomeDoBoleto);
            // Copies were already repeated inside the PDF by the export, so the file itself is
            // printed once and is deleted after printing.
            imprimirParametro.NumeroCopiaArquivos = decimal.One.To<int>();
            imprimirParametro.ApagarArquivos = true;
            // The printer set in the collection parameter wins, and the company's printer is used
            // only when that parameter is null or names no printer.
            imprimirParametro.Impressora = !string.IsNullOrEmpty(parametro?.ImpressoraDeBoleto) ? parametro.ImpressoraDeBoleto : empresaLocal.Impressora;
            _todasAsImpressaoBoletoOuDanfe.ImprimirArquivos(imprimirParametro);
            // When DANFEs are printed with the boletos, every given document is marked, whether or
            // not its DANFE went into the file, and this runs outside the export transaction.
            if (danfeComBoleto)
                _todosOsDocumentosDoSap.AtualizarComoDanfeImpressoEmLote(empresaLocal, documentoOuParcelas.Select(d => new IdDoDocumento() { DocumentoId = d.DocumentoId, TipoDoDocumento = (int)d.TipoDeDocumentoEnum }).ToList());
            // Boletos are fetched again from all given documents, and the partner filter applied
            // during export is applied again to the history entries.
            var boletosDasNotas = ObterBoletosDosDocumentosOuParcelas(documentoOuParcelas, false);
            if (_configuracaoGeral.HabilitarCustomizacaoParceiroImprimirBoleto)
            {
                var parceiroCodigos = _todosOsParceiros.ObterTodosPor(boletosDasNotas.GroupBy(x => x.ParceiroCodigo).Select(p => p.Key).ToList(), null).Where(ObterParceiroImprimirBoleto).Select(p => p.Codigo).ToList();
                boletosDasNotas = boletosDasNotas.Where(x => parceiroCodigos.Contains(x.ParceiroCodigo)).ToList();
            }
            // History is recorded with the text "Boleto Impresso" only after the print call has
            // returned.
            GerarHistoricoBoleto(boletosDasNotas, false, "Boleto Impresso", null);
        }

        public void ExportarBoletos(List<DocumentoOuParcela> documentoOuParcelas, bool exibirParcela = false)
        {
            // Unlike the lot export, Item1 here is keyed by boleto code and maps each boleto to
            // its document. The company list is built only from the boletos.
            var documentoOuParcelasComBoleto = ObterBoletosComDocumentosOuParcelas(documentoOuParcelas, true, false, exibirParcela);
            var boletosDasNotas = documentoOuParcelasComBoleto.Item2;
            var boletosComNota = documentoOuParcelasComBoleto.Item1;

            var empresasCodigos = boletosDasNotas.GroupBy(x => x.EmpresaId).Select(x => x.Key).ToList();
            var empresasLocals = _servicoDeEmpresaLocal.ObterPor(empresasCodigos);

            ExportarBoletos(boletosDasNotas, boletosComNota, empresasLocals);
        }

        private string ExportarBoletosLote(List<BoletoDeCobranca> boletosDasNotas,
                                           Dictionary<DocumentoOuParcela, List<int>> notasComBoletos,
                                           List<EmpresaLocal> empresasLocals,
                                           bool danfeComBoleto,
                                           int nrCopiaBoleto,
                                           int nrCopiaDanfe)
        {
            var relatorios = new List<RelatorioModeloFatura>();

            // One entry per distinct partner code, used to look partners up once each.
            var parceiroCodigos = boletosDasNotas.GroupBy(x => x.ParceiroCodigo).Select(p => p.Key).ToList();

            // When the partner customization is on, boletos whose partner fails
            // ObterParceiroImprimirBoleto are dropped before rendering. Their documents can still
            // yield a DANFE-only entry.
            if (_configuracaoGeral.HabilitarCustomizacaoParceiroImprimirBoleto)
            {
                var parceiros = _todosOsParceiros.ObterTodosPor(parceiroCodigos, null);
                parceiroCodigos = parceiros.Where(ObterParceiroImprimirBoleto).ToList().Select(p => p.Codigo).ToList();
                boletosDasNotas = boletosDasNotas.Where(x => parceiroCodigos.Contains(x.ParceiroCodigo)).ToList();
            }

            // ObterBoletosParaImpressao fills the relatorios list passed in and returns each
            // rendered boleto paired with its image stream. The loop below reads both.
            var boletosImagem = ObterBoletosParaImpressao(boletosDasNotas, relatorios, false, false);

            var exportacaoParametros = new List<ExportacaoParametro>();

            // Collects the documents whose DANFE went into the file, grouped by company, so each
            // company gets one DANFE-printed update.
            var idDoDocumentoPorEmpresaLocal = new Dictionary<EmpresaLocal, List<IdDoDocumento>>();
            foreach (var notasComBoleto in notasComBoletos)
            {
                var empresaLocal = empresasLocals.FirstOrDefault(x => x.Codigo == notasComBoleto.Key.EmpresaId);

                // Documents whose company was not found add nothing to the export and are not
                // marked.
                if (empresaLocal == null)
                    continue;

                // Keeps only this document's boletos. For example, if the document owns codes 10
                // and 11 and images exist for 10, 11 and 12, the entry gets 10 and 11. When images
                // exist, this sequence is not null even if empty, so an entry is added for the
                // document.
                var boletosImagemPorEmpresa = boletosImagem?.Where(x => notasComBoleto.Value.Contains(x.Key.Codigo));

                var relatorios1 = boletosImagemPorEmpresa == null ? null : relatorios.Where(r => boletosImagemPorEmpresa.Select(x => x.Key.Codigo).Contains(r.BoletoDeCobranca.Codigo));

                var nomeDoDanfe = string.Empty;
                // Manual accounting entries have no DANFE, so for them only boletos are exported.
                if (danfeComBoleto && notasComBoleto.Key.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
                {
                    nomeDoDanfe = _servicoDeDanfeXml.ObterNomeDoDanfe(empresaLocal, notasComBoleto.Key);
                    PreencherExportacaoParametro(exportacaoParametros, boletosImagemPorEmpresa, relatorios1, nrCopiaBoleto, nrCopiaDanfe, nomeDoDanfe);
                }
                else
                {
                    PreencherExportacaoParametro(exportacaoParametros, boletosImagemPorEmpresa, relatorios1, nrCopiaBoleto, nrCopiaDanfe);
                }

                // A document is recorded as DANFE-printed only when a DANFE name was actually
                // found for it.
                if (notasComBoleto.Key.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual ||
                   !danfeComBoleto || string.IsNullOrEmpty(nomeDoDanfe))
                    continue;

                var idDoDocumento = new IdDoDocumento()
                {
                    DocumentoId = notasComBoleto.Key.DocumentoId,
                    TipoDoDocumento = (int)notasComBoleto.Key.TipoDeDocumentoEnum
                };

                // Lookup is by company code, not by object reference, so two EmpresaLocal
                // instances with the same code share one list.
                var idDoDocumentoPorEmpresaLocalGeral = idDoDocumentoPorEmpresaLocal.FirstOrDefault(x => x.Key.Codigo == empresaLocal.Codigo);
                if (idDoDocumentoPorEmpresaLocalGeral.Key != null)
                    idDoDocumentoPorEmpresaLocalGeral.Value.Add(idDoDocumento);
                else
                    idDoDocumentoPorEmpresaLocal.Add(empresaLocal, new List<IdDoDocumento>() { idDoDocumento });
            }

            if (!exportacaoParametros.Any())
                throw new Exception("Nenhum boleto ou DANFE encontrado para exportação!");

            // All entries are written into one PDF, and the returned name is what callers print.
            var nomeDoArquivo = _todasAsExportacaoDeBoletoDeCobrancaStream.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(exportacaoParametros);

            var codigoBoletos = boletosImagem?.Select(x => x.Key.Codigo).ToList();
            // When no boleto was rendered, the file is returned as it is, and neither boletos nor
            // DANFEs are marked.
            if (codigoBoletos == null || !codigoBoletos.Any())
                return nomeDoArquivo;

            // Boleto and DANFE status updates are committed together; if any update throws before
            // Complete, none of them are kept.
            using (var unitOfWork = _controleDeTransacao.Crie())
            {
                _todosOsBoletosDeCobranca.AtualizarBoletoComoExportadoEmLote(codigoBoletos);
                foreach (var item in idDoDocumentoPorEmpresaLocal)
                {
                    _todosOsDocumentosDoSap.AtualizarComoDanfeImpressoEmLote(item.Key, item.Value);
                }
                unitOfWork.Complete();
            }
            return nomeDoArquivo;
        }

        private void PreencherExportacaoParametro(List<ExportacaoParametro> exportacaoParametros,
                                                  IEnumerable<KeyValuePair<BoletoDeCobranca, MemoryStream>> boletosImagem,
                                                  IEnumerable<RelatorioModeloFatura> relatoriosImpressao,
                                                  int nrCopiaBoleto,
                                                  int nrCopiaDanfe,
                                                  string nomeDoDanfe = null)
        {
            // An entry needs at least a DANFE name or a boleto sequence; otherwise nothing is
            // added.
            if (string.IsNullOrEmpty(nomeDoDanfe) && boletosImagem == null)
                return;

            // Each entry carries the same target path and copy counts, so every document in the
            // lot is repeated the same number of times.
            exportacaoParametros.Add(new ExportacaoParametro
            {
                NomesDosDanfes = string.IsNullOrEmpty(nomeDoDanfe) ? new List<string>() : new List<string> { nomeDoDanfe },
                BoletosImagem = boletosImagem?.ToList(),
                RelatorioImpressao = relatoriosImpressao?.ToList(),
                DiretorioOuNomeDoArquivo = DiretorioOuNomeDoArquivoParaExportacao,
                NumeroCopiaBoletos = nrCopiaBoleto,
                NumeroCopiaDanfe = nrCopiaDanfe
            });
        }

        private void ExportarBoletos(List<BoletoDeCobranca> boletosDasNotas, Dictionary<int, DocumentoOuParcela> boletosComNota, List<EmpresaLocal> empresasLocals)
        {
            var relatorios = new List<RelatorioModeloFatura>();
            // Boletos are rendered once, and the same images and reports are shared by the three
            // export paths below.
            var boletosImagem = ObterBoletosParaImpressao(boletosDasNotas, relatorios, false, false);
            var boletosComNotaDeLancamentoContabil = boletosDasNotas.Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual).ToList();
            ExportarBoletosDeLancamentoContabil(boletosComNotaDeLancamentoContabil, empresasLocals, boletosImagem, relatorios);

            var boletosAvulsos = boletosDasNotas.Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso).ToList();
            ExportarBoletosDeBoletoAvulso(boletosAvulsos, empresasLocals, boletosImagem, relatorios);

            // The document path receives the whole boleto-to-document map, not only the boletos
            // left after the two type filters above.
            ExportarBoletosDeDocumentos(boletosComNota, empresasLocals, boletosImagem, relatorios);
        }
    }
}
