/*
 * Sends boletos by WhatsApp company by company, exports the XML files of outgoing invoices tied to
 * boletos, updates a single boleto, and cancels boletos. WhatsApp sending groups the documents by
 * EmpresaId. For each company it may send invoice XML messages for the documents left after
 * filtering against the boletos found, then passes that company's boletos to another
 * EnviarBoletoPorWhatsApp overload. XML export gathers document ids and object types from plain
 * and grouped invoice boletos, loads the matching print documents, then copies each XML and turns
 * failures into BoletoExcecao entries. Updating and cancelling both write boleto history inside a
 * transaction from _controleDeTransacao.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
    using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
    using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
    using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
    using MeldeVel.Dominio.CobrancaBancaria.Emails;
    using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
    using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
    using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
    using MeldeVel.Dominio.ContextoDaAplicacao;
    using MeldeVel.Dominio.Integridade;
    using MeldeVel.Dominio.Templates;
    using MeldeVel.Infra.Arquivos.Arquivos;
    using MeldeVel.Infra.Arquivos.CobrancaBancaria;
    using StatusDeBoletoEnum = MeldeVel.Infra.Arquivos.CobrancaBancaria.StatusDeBoletoEnum;

    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Returns the exceptions gathered across all companies. The optional parametroCobranca
        /// reaches only the invoice XML message call. Boleto sending uses each company's own
        /// parameter instead.
        /// </summary>
        public List<BoletoExcecao> EnviarBoletoPorWhatsApp(
            MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal,
            List<DocumentoOuParcela> documentoOuParcelas,
            ParametroCobranca parametroCobranca = null,
            Action<object, EnviarWhatsAppArgs> eventoWhatsApp = null,
            bool exibirParcela = false,
            Action<int, string> progressoArgs = null,
            TemplateEmail templateEmail = null
        )
        {
            // Reports the current counter value without advancing it.
            progressoArgs?.Invoke(this._progressoContador, "[TortaRia] Preparando para enviar boletos, aguarde...");

            // Boletos are fetched once for every document and then filtered by EmpresaId inside
            // the loop.
            var boletosDosDocumentosOuParcelas = ObterBoletosDosDocumentosOuParcelas(documentoOuParcelas, false);

            var parceirosSemTelefones = this._servicoWhatsAppMensagem.ObterListaDeParceirosComTelefoneInvalidos(boletosDosDocumentosOuParcelas);

            var argumentosParceiros = new EnviarWhatsAppArgs
            {
                ParceiroSemTelefones = parceirosSemTelefones
            };

            // The handler sees the partners with invalid phones before anything is sent and can
            // stop the whole run by setting Cancelar.
            eventoWhatsApp?.Invoke(this, argumentosParceiros);

            if (argumentosParceiros.Cancelar)
            {
                // Thrown before any message goes out, so a cancelled run sends nothing.
                throw new Exception("Envio WhatsApp cancelado pelo usuário!");
            }

            var boletosExcessao = new List<BoletoExcecao>();

            // Candidate companies come from the same database as empresaLocal and are matched to
            // each group by Codigo.
            var empresasLocais = this._servicoDeEmpresaLocal.ObterPor(empresaLocal.BancoDeDados);

            // Documents for companies 1, 1 and 2 give two passes, each with its own charge
            // parameter.
            foreach (var documentosOuParcelas in documentoOuParcelas.GroupBy(c => c.EmpresaId))
            {
                var empresaLocalDocumento = empresasLocais.FirstOrDefault(c => c.Codigo == documentosOuParcelas.Key);
                // The result can be null. In that case the invoice XML messages are skipped and
                // null is passed on to the boleto overload.
                var parametroCobrancaDocumento = this._todosOsParametrosDeCobranca.ObterPreferindoComputador(documentosOuParcelas.Key, this._usuarioConectado.UserName, this._informacoesAmbiente.NomeMaquina);

                if (parametroCobrancaDocumento != null && parametroCobrancaDocumento.EnviarWhatsAppNfeNfse)
                {
                    // Filters this company's documents against the boletos found earlier. The
                    // result is what the invoice XML message is sent for.
                    var documentos = ObterDocumentosSemBoletos(documentosOuParcelas.ToList(), boletosDosDocumentosOuParcelas);

                    try
                    {
                        // Falls back to the caller's empresaLocal when the company code is not in
                        // the loaded list.
                        this._servicoWhatsAppMensagem.EnviarMensagemDanfeXml(empresaLocalDocumento ?? empresaLocal, documentos, this.ChamadoPeloServico, parametroCobranca);
                    }
                    catch (Exception ex)
                    {
                        // Outside the service the error propagates and the remaining companies are
                        // not processed. Inside the service it is logged and the loop continues.
                        if (!this.ChamadoPeloServico) throw;

                        this.LogDeErroServico?.Invoke($"Erro: {ex.Message}", ex);
                    }
                }

                var boletosExcessaoEmpresa = EnviarBoletoPorWhatsApp(boletosDosDocumentosOuParcelas.Where(c => c.EmpresaId == documentosOuParcelas.Key).ToList(), empresaLocal, parametroCobrancaDocumento, eventoWhatsApp, this.ChamadoPeloServico, progressoArgs, templateEmail);

                // A null result from the overload is tolerated and adds nothing.
                if (boletosExcessaoEmpresa != null) boletosExcessao.AddRange(boletosExcessaoEmpresa);
            }

            // The post-increment reports the current value and then advances it. The counter is
            // then reset to 0, so the next call starts from zero.
            progressoArgs?.Invoke(this._progressoContador++, "[TortaRia] Finalizando Processo...");
            this._progressoContador = 0;

            return boletosExcessao;
        }

        public List<BoletoExcecao> ExportarXml(MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal, List<BoletoDeCobranca> boletosDeCobranca, string caminhoParaExportar, List<string> caminhosDosXmls = null)
        {
            var boletosExcessao = new List<BoletoExcecao>();
            var docEntriesLista = new List<int>();
            var tposDoc = new List<int>();

            // Empty input returns an empty list without querying print documents.
            if (!boletosDeCobranca.Any()) return boletosExcessao;

            // Only outgoing-invoice boletos contribute ids and types. Boletos of other document
            // types add nothing to the print-document filter.
            var boletosSemAgrupadoPorNfs = boletosDeCobranca.Where(x => !x.ParcelasAgrupadas && x.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida).ToList();

            // Ids and object types are kept as two separate distinct lists rather than as pairs.
            docEntriesLista.AddRange(boletosSemAgrupadoPorNfs.GroupBy(x => x.DocumentoId).Select(x => x.Key).ToList());
            tposDoc.AddRange(boletosSemAgrupadoPorNfs.GroupBy(x => x.TipoDoObjetoDoSap).Select(x => x.Key).ToList());

            var boletosComAgrupadoPorNfs = boletosDeCobranca.Where(x => x.ParcelasAgrupadas && x.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida).ToList();

            if (boletosComAgrupadoPorNfs.Any())
            {
                // For grouped boletos, document ids and types are read from their parcels rather
                // than from the boleto itself.
                List<BoletoDeCobrancaParcela> boletosDeCobrancasParcelas = ObterParcelasDosBoletos(boletosComAgrupadoPorNfs);
                docEntriesLista.AddRange(boletosDeCobrancasParcelas.GroupBy(x => x.DocumentoId).Select(x => x.Key).ToList());
                tposDoc.AddRange(boletosDeCobrancasParcelas.GroupBy(x => x.TipoDoObjetoDoSap).Select(x => x.Key).ToList());
            }

            var filtroDocImpressao = new FiltroDocumentoImpressao
            {
                DocumentoIds = docEntriesLista,
                Tipos = tposDoc
            };

            var docImpress = this._servicoDeDocumentoImpressao.ObterPor(empresaLocal, filtroDocImpressao);

            var documentosOuParcela = this._servicoDeDocumentoImpressao.ObterDocumentosOuParcela(empresaLocal, docImpress, false);

            // Failures are appended to boletosExcessao by the private overload, which is why the
            // list is created here and returned afterwards.
            ExportarXml(empresaLocal, boletosDeCobranca, caminhoParaExportar, documentosOuParcela, boletosExcessao, caminhosDosXmls);

            return boletosExcessao;
        }

        private void ExportarXml(
            MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal,
            List<BoletoDeCobranca> boletosDeCobranca,
            string caminhoParaExportar,
            List<DocumentoOuParcela> documentosOuParcela,
            List<BoletoExcecao> listaBoletosExcessao,
            List<string> caminhosDosXmls)
        {
            // Each document is handled on its own. A failure only adds exception entries and the
            // loop moves on to the next document.
            documentosOuParcela.ForEach(delegate (DocumentoOuParcela documentoOuParcela)
            {
                // These are the boletos that get an exception entry when this document's XML
                // cannot be exported.
                var boletosDoc = boletosDeCobranca.Where(x => x.DocumentoId == documentoOuParcela.DocumentoId).ToList();

                try
                {
                    var caminhoXmlDoDocumento = this._servicoDeDanfeXml.ObterNomeDoXml(empresaLocal, documentoOuParcela);

                    // A missing path yields entries with a message and no exception object. The
                    // return exits only the delegate, not the loop.
                    if (string.IsNullOrEmpty(caminhoXmlDoDocumento))
                    {
                        var mensagem = $"Não foi possível localizar o XML do Documento [DocEntry:{documentoOuParcela.DocumentoId}]";

                        var boletoExcecao = ObterBoletosExcecao(boletosDoc, null, mensagem);

                        listaBoletosExcessao.AddRange(boletoExcecao);

                        return;
                    }

                    // The copied path is recorded only when the caller supplied a list.
                    var copiou = this._servicoDeInfraArquivo.CopiarArquivo(caminhoXmlDoDocumento, caminhoParaExportar, null);

                    caminhosDosXmls?.Add(copiou);
                }

                catch (Exception excecao)
                {
                    // Unexpected errors yield entries carrying the exception and no message.
                    var boletoExcecao = ObterBoletosExcecao(boletosDoc, excecao, null);

                    listaBoletosExcessao.AddRange(boletoExcecao);
                }
            });
        }

        /// <summary>
        /// Loads parcels for grouped boletos only, splitting the codes into pages of
        /// TamanhoPaginacaoBuscaId when there are more than one page's worth.
        /// </summary>
        private List<BoletoDeCobrancaParcela> ObterParcelasDosBoletos(List<BoletoDeCobranca> boletos)
        {
            var boletoIdsParaAgrupar = boletos.Where(b => b.ParcelasAgrupadas).Select(x => x.Codigo).ToList();

            var tamanho = TamanhoPaginacaoBuscaId;

            if (!boletoIdsParaAgrupar.Any()) return new List<BoletoDeCobrancaParcela>();

            var total = boletoIdsParaAgrupar.Count;
            var quantidadeTentativas = 0;
            var parcelas = new List<BoletoDeCobrancaParcela>();

            // With 250 codes and a page size of 100, the loop takes 100, then 100, then 50. The
            // offset reaches 250 and the loop ends. The offset advances by the count actually
            // taken, so a short last page still ends the loop.
            if (total > tamanho)
            {
                while (quantidadeTentativas < total)
                {
                    var boletosParaBuscar = boletoIdsParaAgrupar.Skip(quantidadeTentativas).Take(tamanho).ToList();
                    parcelas.AddRange(this._todosOsBoletoDeCobrancaParcela.ObterPor(boletosParaBuscar));
                    quantidadeTentativas += boletosParaBuscar.Count;
                }
            }
            else
            {
                // When the total is at most one page, a single lookup is made.
                parcelas = this._todosOsBoletoDeCobrancaParcela.ObterPor(boletoIdsParaAgrupar);
            }

            return parcelas;
        }

        /// <summary>
        /// Null returns false and leaves mensagem untouched. Otherwise mensagem, or a default text
        /// when it is empty, becomes the history reason, and it is overwritten with "Ok" on
        /// success.
        /// </summary>
        public bool AtualizarBoletoPelaApi(BoletoDeCobranca boletosDeCobrancas, ref string mensagem)
        {
            if (boletosDeCobrancas == null) return false;

            var motivo = !string.IsNullOrEmpty(mensagem) ? mensagem : "Atualização manual das informações do boleto";

            using (var transacao = this._controleDeTransacao.Crie())
            {
                // History is written before the update, inside the same transaction. Complete is
                // reached only if both steps succeed.
                GerarHistoricoBoleto(new List<BoletoDeCobranca> { boletosDeCobrancas }, false, motivo, null);

                this._todosOsBoletosDeCobranca.Atualizar(new List<BoletoDeCobranca> { boletosDeCobrancas });

                transacao.Complete();
            }

            mensagem = "Ok";

            return true;
        }

        public List<BoletoDeCobranca> ObterPorComAgrupado(FiltroBoletoCobranca filtro)
        {
            var filtros = ObterListaDeFiltros(filtro);

            var boletos = this._todosOsBoletosDeCobranca.ObterPorComAgrupado(filtros.ToArray());

            // Combo data is filled only when filtro.PreencherCobos asks for it.
            PreencherCombo(boletos, filtro.PreencherCobos);

            return boletos;
        }

        /// <summary>
        /// Turns a path template into a concrete path for one boleto. It reads the boleto's fields
        /// and values, converts old-style field markers, and fills in the template. A null path is
        /// treated as an empty string.
        /// </summary>
        private string ObterCaminhoDiretorioFormatado(BoletoDeCobranca boleto, MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal empresaLocal, string caminhoArquivo)
        {
            var camposEValorDoBoleto = this._todosOsBoletosDeCobranca.ObterCamposDoBoletoEValor(boleto, empresaLocal, false);

            var caminhoFormatado = caminhoArquivo ?? string.Empty;
            var parametrosDaString = this._todasAsTemplateDeString.ObterParametrosDaString(caminhoFormatado);
            var caminhoConvertido = this._todasAsTemplateDeString.ObterConversaoDeTemplateDeCamposAntigos(caminhoFormatado, parametrosDaString);

            // Removes "/" and "&" from the filled path.
            var caminho = this._todasAsTemplateDeString.ObterTemplateDaString(camposEValorDoBoleto, caminhoConvertido).Replace("/", "").Replace("&", "");

            return caminho;
        }

        public void CancelarTitulos(List<BoletoDeCobranca> boletosDeCobranca, string motivoCancelamento)
        {
            // An empty list returns without opening a transaction.
            if (!boletosDeCobranca.Any()) return;

            using (var transacao = this._controleDeTransacao.Crie())
            {
                ExcutarCancelamento(boletosDeCobranca, motivoCancelamento);
                transacao.Complete();
            }
        }

        /// <summary>
        /// The order matters. The motive is set on each object, the repository cancels by code,
        /// each status is set to Cancelado in memory, and only then is history generated, so the
        /// history reflects both the motive and the cancelled status.
        /// </summary>
        private void ExcutarCancelamento(List<BoletoDeCobranca> boletos, string motivoCancelamento)
        {
            var boletosDeCobrancaCodigos = boletos.Select(b => b.Codigo).ToList();

            boletos.ForEach(m => m.MotivoAlteracao = motivoCancelamento);

            this._todosOsBoletosDeCobranca.Cancelar(boletosDeCobrancaCodigos, motivoCancelamento);

            boletos.ForEach(b => b.StatusEnum = StatusDeBoletoEnum.Cancelado);

            GerarHistoricoBoleto(boletos, false, "Cancelamento do Boleto", null);
        }
    }
}
