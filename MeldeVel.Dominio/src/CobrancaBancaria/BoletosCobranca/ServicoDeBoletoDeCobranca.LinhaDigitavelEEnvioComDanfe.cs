/*
 * Recalculates the LinhaDigitavel of stored boletos against freshly calculated bank documents,
 * looks up a contract's EmpresaLocal, blocks cancellation by status, finds invoices no boleto
 * covers yet, and sends boletos together with their invoices by e-mail or WhatsApp. Recalculation
 * reloads the boletos, groups them by contract, has the contract's conta corrente calculate the
 * documents and copies back each changed line before one bulk update. Sending first hands
 * LancamentoContabilManual and BoletoAvulso boletos to their own senders, then works one invoice
 * at a time, committing sent flags and history in a transaction and turning each failure into
 * error records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using InventApp.Client;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// The caller's list is reloaded by Codigo so the stored records are what get compared and
        /// saved; any of contaCorrente, contrato or documentosCobrancas, when passed, replaces the
        /// lookup for every contract group.
        /// </summary>
        public void RecalcularLinhaDigitavelBoleto(List<BoletoDeCobranca> boletosDeCobrancas, Action<int, string> barraDeProgresso = null, bool atualizarNoBanco = true, 
    bool ehRemessa = false, IContaCorrenteCobranca contaCorrente = null, ContratoBancario contrato = null, bool ehRetorno = false, List<DocumentoCobranca> documentosCobrancas = null)
        {
            var indice = 0;
            var boletosComIds = ObterPor(boletosDeCobrancas.Select(x=> x.Codigo).ToList());

            // Checked before anything is changed, so one OutrosRecebiveis boleto makes the whole
            // call throw with no update.
            if (boletosComIds.Exists(b => b.TipoCobrancaEnum == TipoCobrancaEnum.OutrosRecebiveis))
                throw new Exception("Títulos de Outros Recebíveis não possuem linha digitável para recalcular");
        
            // A non-empty NossoNumero on the caller's copy wins over the stored one, so the
            // documents are calculated with the number the caller holds.
            boletosComIds.ForEach(boleto =>
            {
                var boletoDoBanco = boletosDeCobrancas.FirstOrDefault(b=> b.Codigo == boleto.Codigo);

                if (boletoDoBanco == null)
                    return;

                if (!string.IsNullOrEmpty(boletoDoBanco.NossoNumero) && boletoDoBanco.NossoNumero != boleto.NossoNumero)
                    boleto.NossoNumero = boletoDoBanco.NossoNumero;
            });

            var empresasLocais = new List<EmpresaLocal>();
            // With a contract given only its EmpresaLocal is listed; otherwise the companies of
            // the distinct EmpresaId values are fetched in one call.
            if (contrato == null)
            {
                var empresasId = boletosComIds.GroupBy(b=> b.EmpresaId).Select(b=> b.Key).ToList();
                empresasLocais = _servicoDeEmpresaLocal.ObterPor(empresasId);
            }
            else
            {
                empresasLocais.Add(contrato.EmpresaLocal);
            }

            var boletosParaRecalcular = new List<BoletoDeCobranca>();
            // Each ContratoId group gets its own contract, conta corrente and documents; a passed
            // contract is reused for every group whatever its ContratoId.
            foreach (var boletos in boletosComIds.GroupBy(x => x.ContratoId))
            {
                var contratoDoGrupo = contrato ?? _servicoDeContratoBancario.ObterPor(boletos.Key, true, false);
                var contaCorrenteDocumentoId = contaCorrente ?? ObterContaCorrente(contratoDoGrupo, contratoDoGrupo.ModalidadeId, ehRemessa, null, false);

                var empresaLocal = contrato?.EmpresaLocal ?? ObterEmpresaLocalDoContrato(empresasLocais, contratoDoGrupo);
                // Extra parcel data is requested only when the call is neither for a remessa nor
                // for a retorno.
                var dadosExtrasDaParcela = !ehRemessa && !ehRetorno;

                // A passed documentosCobrancas list is reused unchanged for each group.
                var documentosDeCobrancas = documentosCobrancas ?? ObterDocumentosDeCobranca(contratoDoGrupo, contaCorrenteDocumentoId, boletos.ToList(), empresaLocal, ehRemessa, false, false, dadosExtrasDaParcela, ehRetorno);
            
                // After this call the documents supply the LinhaDigitavel read below.
                contaCorrenteDocumentoId.CalcularBoleto(documentosDeCobrancas);
                
                foreach (var documento in documentosDeCobrancas)
                {
                    // Documents are matched to boletos through NumeroDeControle; documents with no
                    // matching boleto are skipped and do not advance the progress index.
                    var boleto = boletosComIds.FirstOrDefault(x=> x.NumeroDeControle == documento.NumeroControle);

                    if (boleto == null)
                        continue;

                    var info = $"Verificando o boleto de Nosso Número [{boleto.NossoNumero}]";
                    barraDeProgresso?.Invoke(indice, info);
                    // The index counts checked boletos, so three matches report 0, 1 and 2; the
                    // "recalculated" message reuses the next index without advancing it.
                    indice++;

                    // An unchanged line is skipped; a stored null line is always treated as
                    // changed, even when the document's line is null too.
                    if (boleto.LinhaDigitavel != null && boleto.LinhaDigitavel.Equals(documento?.LinhaDigitavel))
                        continue;

                    info = $"Recalculado a linha digitável do boleto de Nosso Número [{boleto.NossoNumero}]";
                    barraDeProgresso?.Invoke(indice, info);

                    boleto.LinhaDigitavel = documento?.LinhaDigitavel;
                    boleto.LinhaDigitavelRecalculada = true;
                    boletosParaRecalcular.Add(boleto);

                    // The caller's copy gets the same values, so the caller sees the new line even
                    // when atualizarNoBanco is false.
                    var boletoNoBanco = boletosDeCobrancas.FirstOrDefault(b => b.Codigo == boleto.Codigo);

                    if (boletoNoBanco == null)
                        continue;

                    boletoNoBanco.LinhaDigitavel = documento?.LinhaDigitavel;
                    boletoNoBanco.LinhaDigitavelRecalculada = true;
                }
            }

            // Only boletos whose line changed are saved; if none changed, an empty list is passed.
            if (atualizarNoBanco)
                _todosOsBoletosDeCobranca.Atualizar(boletosParaRecalcular);
        }
        
        /// <summary>
        /// Looks in the already loaded companies first and queries the company service only on a
        /// miss, throwing when the contract's EmpresaId is not found there either.
        /// </summary>
        private EmpresaLocal ObterEmpresaLocalDoContrato(List<EmpresaLocal> empresasLocais, ContratoBancario contratoBancario)
        {
            var empresa = empresasLocais.FirstOrDefault(f => f.Codigo == contratoBancario.EmpresaId);
            
            if (empresa != null)
                return empresa;

            empresa = _servicoDeEmpresaLocal.ObterPor(contratoBancario.EmpresaId);

            if (empresa == null)
            {
                throw new Exception($"A empresa [{contratoBancario.EmpresaId}] do contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}] não foi encontrada!");
            }

            return empresa;

        }

        /// <summary>
        /// Vencido, Baixado, LancadoCartorio, the negativação and jurídico statuses, Liquidado and
        /// the remessa statuses throw with the status description; Cancelado throws its own
        /// message; any other status returns without effect.
        /// </summary>
        private void ValidaSePodeCancelarBoleto(BoletoDeCobranca boletoDeCobranca)
        {
            switch (boletoDeCobranca.StatusEnum)
            {
                case StatusDeBoletoEnum.Vencido:
                case StatusDeBoletoEnum.Baixado:
                case StatusDeBoletoEnum.LancadoCartorio:
                case StatusDeBoletoEnum.EnviadoParaNegativacao:
                case StatusDeBoletoEnum.EnviadoParaJuridico:
                case StatusDeBoletoEnum.Liquidado:
                case StatusDeBoletoEnum.Remessa:
                case StatusDeBoletoEnum.AguardandoGeracaoDeRemessa:
                case StatusDeBoletoEnum.AguardandoGeracaoDeRemessaRegistro:

                    throw new Exception($"Não é possível cancelar o título [{boletoDeCobranca.Codigo}] com status [{boletoDeCobranca.StatusEnum.GetDescription()}]!");
                case StatusDeBoletoEnum.Cancelado:
                    throw new Exception("Título [{0}] já foi cancelado !".Fmt(boletoDeCobranca.Codigo));
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Returns the documents or parcels no boleto refers to yet, restricted to the NFS-e, NF-e,
        /// Nf21 and Nf22 models from the danfe service.
        /// </summary>
        private List<DocumentoOuParcela> ObterDocumentosSemBoletos(IEnumerable<DocumentoOuParcela> documentoOuParcelas,
            List<BoletoDeCobranca> boletosDeCobranca)
        {
            var modelosPermitidos = new List<string>();
            modelosPermitidos.AddRange(_servicoDeDanfeXml.ModelosNfse);
            modelosPermitidos.AddRange(_servicoDeDanfeXml.ModeloNf22);
            modelosPermitidos.AddRange(_servicoDeDanfeXml.ModeloNf21);
            modelosPermitidos.AddRange(_servicoDeDanfeXml.ModelosNfe);

            // A boleto without ParcelasAgrupadas covers its own DocumentoId and TipoDeDocumento
            // pair.
            var documentosIds =
                boletosDeCobranca
                    .Where(b => !b.ParcelasAgrupadas)
                    .SelectMany(b=> new List<IdDoDocumento>
                    {
                        new IdDoDocumento
                        {
                            DocumentoId = b.DocumentoId,
                            TipoDoDocumento = b.TipoDeDocumento
                        }
                    }).ToList();

            // A boleto with ParcelasAgrupadas covers instead the DocumentoId and TipoDocumento of
            // each of its Parcelas.
            var parcelas = boletosDeCobranca
                .Where(b => b.ParcelasAgrupadas)
                .SelectMany(b => b.Parcelas).SelectMany(p => new List<IdDoDocumento>
                {
                    new IdDoDocumento
                    {
                        DocumentoId = p.DocumentoId,
                        TipoDoDocumento = p.TipoDocumento
                    }
                }).ToList();

            documentosIds.AddRange(parcelas);

            // A document is kept only when no collected pair has both its DocumentoId and its
            // type, it is not LancamentoContabilManual, and its model upper-cased is in the
            // allowed list.
            var boletosSemDocumentos = documentoOuParcelas
                .Where(n => !documentosIds.Any(d => d.DocumentoId == n.DocumentoId &&
                                                  d.TipoDoDocumento == (int) n.TipoDeDocumentoEnum
                                                  ) 
                    && n.TipoDeDocumentoEnum != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual
                    && modelosPermitidos.Contains(n.ModeloDaNota?.ToUpper()))
                .ToList();
            return boletosSemDocumentos;
        }

        /// <summary>
        /// Returns a BoletoExcecao for each boleto that failed to send; in service mode, note
        /// failures are logged and left out of the returned list.
        /// </summary>
        private List<BoletoExcecao> EnviarBoletosBoletoDeLancamentoContabilEComDanfe(EmpresaLocal empresaLocal, ParametroCobranca parametroCobranca,
            Dictionary<int, DocumentoOuParcela> boletosComNota, List<BoletoDeCobranca> boletosDeCobranca, Action<int, string> progressoArgs = null,
            TemplateEmail templateEmail = null, bool enviarPorWhatsApp = false)
        {
            var documentosComExcessao = new List<BoletoExcecao>();
            var boletosDeLancamentoContabil =  boletosDeCobranca.Where(x => !x.ParcelasAgrupadas && x.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual);

            var relatorios = new List<RelatorioModeloFatura>();
            // Fills relatorios and builds the printable boletos once; the same pair is passed to
            // both specific senders and used for the note loop.
            var boletos = ObterBoletosParaImpressao(boletosDeCobranca, relatorios, false, false);

            if (boletosDeLancamentoContabil.Any())
            {
                // Each specific sender receives the whole boleto list, not just the filtered
                // subset.
                documentosComExcessao.AddRange(EnviarBoletosDeLancamentoContabil(empresaLocal, boletosDeCobranca, boletos, relatorios, progressoArgs, templateEmail, enviarPorWhatsApp));
            }
            
            var boletosDeBoletoAvulso =  boletosDeCobranca.Where(x => !x.ParcelasAgrupadas && x.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.BoletoAvulso);

            if (boletosDeBoletoAvulso.Any())
            {
                documentosComExcessao.AddRange(EnviarBoletosDeBoletoAvulso(empresaLocal, boletosDeCobranca, boletos, relatorios, progressoArgs, templateEmail, enviarPorWhatsApp));
            }

            var tipoDeDocumentoParaNaoEnviar = new List<TipoDeDocumentoDeBoletoEnum>
            {
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual, TipoDeDocumentoDeBoletoEnum.BoletoAvulso
            };

            // Everything that is neither LancamentoContabilManual nor BoletoAvulso counts as a
            // note boleto, grouped parcels included; with none, only the earlier exceptions are
            // returned.
            var boletosDeNotas = boletosDeCobranca.Where(b => !tipoDeDocumentoParaNaoEnviar.Contains(b.TipoDeDocumentoEnum)).ToList();

            if (!boletosDeNotas.Any())
                return documentosComExcessao;

            var idsDosDocumentos = boletosComNota.Select(d => new IdDoDocumento
            {
                DocumentoId = d.Value.DocumentoId,
                TipoDoDocumento = (int) d.Value.TipoDeDocumentoEnum
            });

            // Documents are fetched in one call for all the keys in boletosComNota and matched in
            // memory per document below.
            var documentosDoSap = _todosOsDocumentosDoSap.ObterPor(empresaLocal, idsDosDocumentos.ToArray());

            // Distinct DocumentoOuParcela values, so a document shared by several boletos is sent
            // once.
            var notasEBoletos = boletosComNota.GroupBy(g=> g.Value).Select(x=> x.Key).ToList();
            
            foreach (var documentoOuParcela in notasEBoletos)
            {
                progressoArgs?.Invoke(_progressoContador,
                    $"Enviando titulo para o documento {documentoOuParcela.TipoDeDocumentoEnum.GetDescription()} - {documentoOuParcela.DocumentoId} - Serial {documentoOuParcela.SerialDaNota}");
                
                // A ParcelaId of zero or less takes every boleto of the document; otherwise only
                // that parcel's, e.g. ParcelaId 2 excludes boletos mapped to parcel 1 of the same
                // document.
                var boletosIds = boletosComNota
                    .Where(x => x.Value.DocumentoId == documentoOuParcela.DocumentoId && x.Value.TipoDeDocumentoEnum == documentoOuParcela.TipoDeDocumentoEnum 
                     && (documentoOuParcela.ParcelaId <= 0 || x.Value.ParcelaId == documentoOuParcela.ParcelaId)).Select(x => x.Key).ToList();

                var documento = documentosDoSap.FirstOrDefault(d =>
                    d.DocumentoId == documentoOuParcela.DocumentoId && d.DocumentoTipo == (int) documentoOuParcela.TipoDeDocumentoEnum);

                var boletosParaEnvio = boletos.Where(b => boletosIds.Contains(b.Key.Codigo)).ToList();
                var informacoesParcelas = ObterMensagemInformacaoParcela(boletosParaEnvio.Select(b => b.Key).ToList());

                boletosParaEnvio.ForEach(b =>
                {
                    // Each boleto to send carries the document, the parcel summary and the
                    // document's opening and closing notes; those notes are null when no document
                    // was found.
                    b.Key.DocumentoSap = documento;
                    b.Key.InformacoesParcelas = informacoesParcelas;
                    b.Key.ObservacaoAbertura = documento?.ObservacaoAbertura;
                    b.Key.ObservacaoEncerramento = documento?.ObservacaoEncerramento;
                });

                // Selected by DocumentoId and TipoDoObjetoDoSap without the parcel filter; these
                // are the boletos marked with the error when sending fails.
                var boletosDoDocumento =
                    boletosDeNotas.Where(b => b.DocumentoId == documentoOuParcela.DocumentoId && b.TipoDoObjetoDoSap == (int)documentoOuParcela.TipoDeDocumentoEnum).ToList();
                
                try
                {
                    var enviado = false;
                    if (enviarPorWhatsApp)
                    {
                        enviado = _servicoWhatsAppMensagem.EnviarMensagem(empresaLocal, documentoOuParcela, boletosParaEnvio, relatorios,
                            parametroCobranca, ChamadoPeloServico, templateEmail);
                    }
                    else
                    {
                        enviado = _servicoDeEnvioDeEmail.EnviarEmail(empresaLocal, documentoOuParcela, boletosParaEnvio, relatorios,
                            parametroCobranca, ChamadoPeloServico, templateEmail);
                    }


                    // Flags, recurrence date, history and danfe status are written only for a
                    // confirmed send, inside one transaction; a false result marks nothing but
                    // still advances the counter.
                    if (enviado)
                    {
                        var boletosEnviados = ObterPor(boletosIds);

                        using (var ts = _controleDeTransacao.Crie())
                        {
                            _todosOsBoletosDeCobranca.AtualizarBoletoComoEnviadoPorEmail(boletosIds);
                            AtualizarDataDeEnvioRecorrenteCasoNecessario(templateEmail, boletosIds);
                            GerarHistoricoBoleto(boletosEnviados, true, enviarPorWhatsApp ? "Envio do Boleto por WhatsApp" : "Envio do Boleto por e-mail", templateEmail);

                            // The danfe status of the document is updated only when no e-mail
                            // template is in use.
                            if(!UtilizarTemplateEmail(templateEmail))
                                _todosOsDocumentosDoSap.AtualizarStatusDanfeBoletoXml(empresaLocal, documentoOuParcela);
                            
                            ts.Complete();
                        }
                    }

                    // The shared counter advances once per document, on success or failure, so
                    // progress reports keep counting across calls.
                    _progressoContador++;
                }
                catch (Exception e)
                {
                    // Errors from the send or from the transaction block both land here and mark
                    // every boleto of the document with the exception message.
                    _todosOsBoletosDeCobranca.AtualizarBoletoComoErroNoEnvioDoEmail(boletosDoDocumento.Select(x => x.Codigo).ToList(),
                        e.Message);

                    GerarHistoricoErroBoletosEnvioTemplateEmail(boletosDoDocumento, e.Message, templateEmail);

                    _progressoContador++;

                    // When running as a service the error goes to LogDeErroServico and the loop
                    // continues; otherwise the failed boletos are returned to the caller.
                    if (ChamadoPeloServico)
                    {
                        LogDeErroServico?.Invoke(ObterMensagemDeErroNoEnvioDosBoletos(boletosDoDocumento, e), e);
                        continue;
                    }

                    var boletosComErros = ObterBoletosExcecao(boletosDoDocumento, e, null);
                    
                    documentosComExcessao.AddRange(boletosComErros);
                }
            }

            return documentosComExcessao;
        }
    }
}
