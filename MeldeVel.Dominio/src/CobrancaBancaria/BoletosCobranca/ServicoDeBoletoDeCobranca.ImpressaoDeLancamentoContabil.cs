/*
 * Prints boletos for manual accounting entries (LancamentoContabilManual) one at a time and builds
 * maps that tie boletos de cobrança to the documents or installments they belong to. The printing
 * method finds each boleto's company, asks the partner rule whether to print, and sends the stored
 * stream or report image to the printer. It then marks the boleto as printed and writes its
 * history inside one transaction. The shared field _progressoContador advances by one per boleto
 * in that loop, whichever branch is taken. The lookup methods load boletos through
 * ObterBoletosDoContrato and attach installments with ObterBoletosAgrupadosComParcelas before
 * matching them to documents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Impressoes;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// A single ImpressaoParametro instance is reused for every boleto, so each print
        /// overwrites the report, stream list, printer and copy count set by the previous one.
        /// </summary>
        private void ImprimirBoletoDeLancamentoContabil(
            List<EmpresaLocal> empresasLocals,
            ParametroCobranca parametroCobranca,
            List<BoletoDeCobranca> boletosDeCobranca,
            Dictionary<BoletoDeCobranca, MemoryStream> boletosParaImpressao,
            List<RelatorioModeloFatura> relatoriosModeloDeFatura,
            Action<int, string> progressoArgs = null)
        {
            var parametroImpressao = new ImpressaoParametro()
            {
                ImpressaoIndividual = _configuracaoGeral.UsarProcessadorAlternativoImpressaoBoleto
            };

            var boletosLancamento = boletosDeCobranca
                .Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual).ToList();

            // Returns before any progress report, so _progressoContador is untouched when no
            // boleto is a manual accounting entry.
            if (!boletosLancamento.Any())
                return;

            foreach (var boletoDoLancamento in boletosLancamento)
            {
                var gerarImpressao = true;
                // Reports the counter value from before this boleto is counted; the increment
                // happens at whichever exit the iteration takes.
                progressoArgs?.Invoke(
                    _progressoContador,
                    $"[TortaRia] Imprimindo os títulos do documento {boletoDoLancamento.TipoDeDocumentoEnum.GetDescription()} - {boletoDoLancamento.DocumentoId} - Serial {boletoDoLancamento.SerialDaNf}");

                var empresaDoBoleto = empresasLocals.FirstOrDefault(e => e.Codigo == boletoDoLancamento.EmpresaId);
                // A boleto whose EmpresaId matches no loaded company is neither printed nor marked
                // printed, but it still counts toward progress.
                if (empresaDoBoleto == null)
                {
                    _progressoContador += 1;
                    continue;
                }
                    
                // Matching is by Codigo, not by reference. With no match, FirstOrDefault on the
                // dictionary yields a default pair whose Value is null, and relatorioParaImpressao
                // is null.
                var boletoParaImpressao = boletosParaImpressao.FirstOrDefault(b => b.Key.Codigo == boletoDoLancamento.Codigo);
                var relatorioParaImpressao = relatoriosModeloDeFatura.FirstOrDefault(b => b.BoletoDeCobranca.Codigo == boletoDoLancamento.Codigo);
                    
                // Only with this setting enabled can ObterParceiroImprimirBoleto veto the boleto.
                // A veto skips both printing and marking it printed.
                if (_configuracaoGeral.HabilitarCustomizacaoParceiroImprimirBoleto)
                {
                    gerarImpressao = ObterParceiroImprimirBoleto(boletoDoLancamento.ParceiroCodigo, empresaDoBoleto);
                }
                
                if (!gerarImpressao)
                {
                    _progressoContador += 1;
                    continue;
                }

                // Prints when either a boleto stream or a report image exists. Otherwise it goes
                // straight to marking.
                if (boletoParaImpressao.Value != null || relatorioParaImpressao?.RelatorioImagem != null)
                {
                    parametroImpressao.RelatorioImpressao = relatorioParaImpressao?.RelatorioImagem;
                    parametroImpressao.BoletosImagem = new List<MemoryStream>(){ boletoParaImpressao.Value };
                    // The printer set on the billing parameter wins when it is non-empty.
                    // Otherwise the company's printer is used, e.g. ImpressoraDeBoleto "" falls
                    // back to empresaDoBoleto.Impressora.
                    parametroImpressao.Impressora = !string.IsNullOrEmpty(parametroCobranca?.ImpressoraDeBoleto) ? parametroCobranca.ImpressoraDeBoleto : empresaDoBoleto.Impressora;
                    // The fallback copy count applies only when the left side yields null, for
                    // instance when parametroCobranca is null.
                    parametroImpressao.NumeroCopiaBoletos = parametroCobranca?.NumeroCopiaBoleto ?? decimal.One.To<int>();
                    
                    _todasAsImpressaoBoletoOuDanfe.Imprimir(parametroImpressao); 
                }

                // Marking and history run in one scope. Complete is reached only after both calls
                // succeed, and the using block disposes the scope either way.
                using (var controleDeTransacao = _controleDeTransacao.Crie())
                {
                    // Runs even when nothing was sent to the printer because neither stream nor
                    // report existed.
                    _todosOsBoletosDeCobranca.AtualizarBoletoComoImpresso(new List<int>() { boletoDoLancamento.Codigo });
                    GerarHistoricoBoleto(new List<BoletoDeCobranca>() { boletoDoLancamento }, false, "Boleto Impresso");

                    controleDeTransacao.Complete();
                }

                _progressoContador += 1;
            }
        }

        /// <summary>
        /// Fetches every installment for all boletos in one query, then replaces each boleto's
        /// Parcelas in place. Boletos with no rows get an empty list, and the caller's list is
        /// returned.
        /// </summary>
        public List<BoletoDeCobranca> ObterBoletosAgrupadosComParcelas(List<BoletoDeCobranca> boletosDeCobranca)
        {
            var idsDosBoletos = boletosDeCobranca.Select(b => b.Codigo).ToList();

            var parcelasDosBoletos = _todosOsBoletoDeCobrancaParcela.ObterPor(idsDosBoletos);
            boletosDeCobranca.ForEach(b =>
            {
                b.Parcelas = parcelasDosBoletos.Where(p => p.BoletoId == b.Codigo).ToList();
            });

            return boletosDeCobranca;
        }

        /// <summary>
        /// Builds a map from boleto Codigo to the document or installment it belongs to, alongside
        /// the full boleto list.
        /// </summary>
        private Tuple<Dictionary<int, DocumentoOuParcela>, List<BoletoDeCobranca>> ObterBoletosComDocumentosOuParcelas(
            List<DocumentoOuParcela> documentoOuParcelas,
            bool exportacao = false,
            bool envioEmail = false,
            bool exibirParcelas = false)
        {
            VerificaSeExisteDocumentoNaLista(documentoOuParcelas);

            // RemoveParcelasDoDocumento takes the list by ref, so later steps see whatever list it
            // leaves in the local variable.
            if (!exibirParcelas)
                RemoveParcelasDoDocumento(ref documentoOuParcelas);

            var boletosComNota = new Dictionary<int, DocumentoOuParcela>();
            
            // For e-mail sending, boletos already flagged with ErroAoEnviarEmail are dropped
            // before the contract lookup.
            var boletosParaGerarDocumento = envioEmail
                ? ObterBoletosDosDocumentosOuParcelas(documentoOuParcelas).Where(b => !b.ErroAoEnviarEmail).ToList()
                : ObterBoletosDosDocumentosOuParcelas(documentoOuParcelas);
            
            var boletosDasNotas = ObterBoletosDoContrato(boletosParaGerarDocumento, exportacao);

            // Manual accounting-entry documents get no map entries, though their boletos stay in
            // the returned list.
            documentoOuParcelas.Where(d => d.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual).ToList().ForEach(doc =>
            {
                // A boleto matches on DocumentoId and on TipoDoObjetoDoSap equal to the enum's
                // integer value. ParcelaId is compared only when installments are shown.
                var boletosDaNota = boletosDasNotas
                    .Where(b => b.DocumentoId == doc.DocumentoId
                                && b.TipoDoObjetoDoSap == (int) doc.TipoDeDocumentoEnum
                                && (!exibirParcelas || b.ParcelaId == doc.ParcelaId))
                    .ToList();

                boletosDaNota.ForEach(b =>
                {
                    // Dictionary.Add throws if one boleto matches two entries, e.g. two entries
                    // sharing DocumentoId and type while exibirParcelas is false.
                    boletosComNota.Add(b.Codigo, doc);
                });
            });

            return new Tuple<Dictionary<int, DocumentoOuParcela>, List<BoletoDeCobranca>>(boletosComNota, boletosDasNotas);
        }
        
        /// <summary>
        /// Builds the inverse of the method above: each document or installment maps to its boleto
        /// ids. Every document type is included here.
        /// </summary>
        private Tuple<Dictionary<DocumentoOuParcela, List<int>>, List<BoletoDeCobranca>> ObterDocumentosOuParcelasComBoleto(
            List<DocumentoOuParcela> documentoOuParcelas,
            bool exportacao = false,
            bool envioEmail = false,
            bool exibirParcelas = false)
        {
            VerificaSeExisteDocumentoNaLista(documentoOuParcelas);

            if (!exibirParcelas)
                RemoveParcelasDoDocumento(ref documentoOuParcelas);

            var boletosComNota = new Dictionary<DocumentoOuParcela, List<int>>();
            
            var boletosParaGerarDocumento = envioEmail
                ? ObterBoletosDosDocumentosOuParcelas(documentoOuParcelas).Where(b => !b.ErroAoEnviarEmail).ToList()
                : ObterBoletosDosDocumentosOuParcelas(documentoOuParcelas);
            
            var boletosDasNotas = ObterBoletosDoContrato(boletosParaGerarDocumento, exportacao);

            var boletosIdsDasNotas = boletosDasNotas.Select(x => x.Codigo).ToList();
            // Loads installments for all matched boletos once, instead of once per document.
            var parcelasDosBoletos = _todosOsBoletoDeCobrancaParcela.ObterPor(boletosIdsDasNotas);
            
            documentoOuParcelas.ForEach(doc =>
            {
                var boletosDaNota = boletosDasNotas
                    .Where(b => b.DocumentoId == doc.DocumentoId
                                && b.TipoDoObjetoDoSap == (int) doc.TipoDeDocumentoEnum
                                && (!exibirParcelas || b.ParcelaId == doc.ParcelaId))
                    .Select(x => x.Codigo).ToList();
                
                // Adds boleto ids reached through installment rows of the same document and SAP
                // type. An id can then appear twice if the boleto also matched directly.
                var parcelasDoBoleto = parcelasDosBoletos
                    .Where(x => x.DocumentoId == doc.DocumentoId && x.TipoDoObjetoDoSap == (int) doc.TipoDeDocumentoEnum)
                    .Select(x => x.BoletoId);

                boletosDaNota.AddRange(parcelasDoBoleto);
                
                // Add throws if the list holds the same document twice under DocumentoOuParcela's
                // equality.
                boletosComNota.Add(doc, boletosDaNota);
            });

            return new Tuple<Dictionary<DocumentoOuParcela, List<int>>, List<BoletoDeCobranca>>(boletosComNota, boletosDasNotas);
        }

        /// <summary>
        /// Starts from boletos rather than documents and also returns the companies loaded for
        /// them.
        /// </summary>
        private Tuple<Dictionary<int, DocumentoOuParcela>, List<BoletoDeCobranca>, List<EmpresaLocal>>
            ObterBoletosComDocumentosOuParcelas(List<BoletoDeCobranca> boletosCobranca, EmpresaLocal empresaLocal = null, bool exportacao = false,
            TemplateEmail templateEmail = null)
        {
            
            var boletosComNota = new Dictionary<int, DocumentoOuParcela>();

            var boletosDoContrato = ObterBoletosDoContrato(boletosCobranca, exportacao, templateEmail);
            
            // With no boletos from the contract lookup, three new empty collections are returned
            // and no company is loaded.
            if (!boletosDoContrato.Any())
                return new Tuple<Dictionary<int, DocumentoOuParcela>, List<BoletoDeCobranca>, List<EmpresaLocal>>(new Dictionary<int, DocumentoOuParcela>(),
                    new List<BoletoDeCobranca>(), new List<EmpresaLocal>());

            var boletosAgrupadosPorParcelas = ObterBoletosAgrupadosComParcelas(boletosDoContrato);

            var boletosDoTipoLanc = boletosAgrupadosPorParcelas
                .Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual).ToList();
            
            var boletosDoTipoAvulso = boletosAgrupadosPorParcelas
                .Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso).ToList();

            var tipoDeDocumentoParaBusca = new List<TipoDeDocumentoDeBoletoEnum>()
            {
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual,
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso
            };
            
            var boletosAgrupadosPorParcelasRestantes = boletosAgrupadosPorParcelas
                .Where(b => !tipoDeDocumentoParaBusca.Contains(b.TipoDeDocumentoEnum)).ToList();

            // Collects distinct company ids from the boletos, plus the optional extra company.
            var ids = boletosDoContrato.GroupBy(g => g.EmpresaId).Select(n => n.Key).ToList();

            if (empresaLocal != null)
                ids.Add(empresaLocal.Codigo);

            var empresasLocals = _servicoDeEmpresaLocal.ObterPor(ids);

            var boletosDasNotas = new List<BoletoDeCobranca>();

            // Manual-entry and standalone boletos go straight into the result list and never
            // receive a map entry.
            if (boletosDoTipoLanc.Any())
                boletosDasNotas.AddRange(boletosDoTipoLanc);

            if (boletosDoTipoAvulso.Any())
                boletosDasNotas.AddRange(boletosDoTipoAvulso);

            // When only those two types exist, the map returns empty, but the companies are still
            // returned.
            if (!boletosAgrupadosPorParcelasRestantes.Any())
                return new Tuple<Dictionary<int, DocumentoOuParcela>, List<BoletoDeCobranca>, List<EmpresaLocal>>(boletosComNota,
                    boletosDasNotas, empresasLocals);
            
            var boletosComIdsDocumento = ObterBoletosComIdsDocumento(boletosAgrupadosPorParcelasRestantes);
            
            foreach (var empresaAtual in empresasLocals)
            {
                // Excludes only manual entries, so standalone boletos of this company also take
                // part in the document matching below.
                var boletosDaEmpresa = boletosDoContrato
                    .Where(b => b.EmpresaId == empresaAtual.Codigo &&
                                b.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
                    .ToList();
                if (!boletosDaEmpresa.Any())
                    continue;

                var boletosIdsDaEmpresa = boletosDaEmpresa.Select(b => b.Codigo).ToList();

                var docs = boletosComIdsDocumento
                    .Where(b => boletosIdsDaEmpresa.Contains(b.Key)).SelectMany(m => m.Value.ToArray()).ToList();

                // Uses the distinct document types and ids referenced by this company's boletos as
                // the print-document query filter.
                var filtroDocumentoImpressao = new FiltroDocumentoImpressao()
                {
                    Tipos = docs.GroupBy(c => c.TipoDoDocumento).Select(n => n.Key).ToList(),
                    DocumentoIds = docs.GroupBy(c => c.DocumentoId).Select(d => d.Key).ToList()
                };

                var documentoImpressoes = _servicoDeDocumentoImpressao.ObterPor(empresaAtual, filtroDocumentoImpressao);
                var relacaoDeDocumentos = _servicoDeDocumentoImpressao.ObterDocumentosOuParcela(empresaAtual, documentoImpressoes, false);

                relacaoDeDocumentos.ForEach(d =>
                {
                    // Matches on DocumentoId alone, without comparing document type.
                    var boletoIdsDaNota = boletosComIdsDocumento
                        .Where(b => b.Value.Exists(x => x.DocumentoId == d.DocumentoId)).Select(x => x.Key).ToList();

                    var boletoListDaNota = boletosDaEmpresa.Where(b => boletoIdsDaNota.Contains(b.Codigo))
                        .ToList();
                    
                    boletoListDaNota.ForEach(b =>
                    {
                        // The first document matched keeps the map entry, and later matches for
                        // the same boleto are ignored.
                        if (!boletosComNota.ContainsKey(b.Codigo))
                            boletosComNota.Add(b.Codigo, d);
                    });
                    
                    // The list is appended once per matching document, so a boleto matching
                    // several documents appears that many times. A standalone boleto added earlier
                    // can appear again here.
                    boletosDasNotas.AddRange(boletoListDaNota);

                });
            }

            return new Tuple<Dictionary<int, DocumentoOuParcela>, List<BoletoDeCobranca>, List<EmpresaLocal>>(boletosComNota, boletosDasNotas, empresasLocals);
        }
    }
}
