/*
 * Reconciles stored boletos with data coming from the bank: webhook documents, a batch query
 * through the online registration API, and recurring instant-payment status. The webhook and batch
 * paths both load the contract's stored boletos for a list of identifiers with
 * ObterBoletosIdentificadosProcessoOnline. Each incoming document is then matched to one of them
 * with ObterBoletoIdentificadoDocumentoPor, the collection account is fetched for the boleto's
 * modality, and the pair is handed to a return-processing method. State is shared through instance
 * fields: _integracaoWebHook supplies the webhook documents and the identification type, while
 * _registroOnlineCobranca is configured from the contract and filled by the web service call
 * before its DocumentosDeCobranca are read.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Impressoes;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.WebHook;
using System.Collections.Generic;
using System.Linq;
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Copies the recurring instant-payment status from each webhook document whose Id equals a
        /// client's RecorrenciaId into that client. Afterwards, the whole list, including
        /// any clients the caller had already put in it, is saved with one Atualizar call.
        /// </summary>
        private void AtualizarClientePixRecorrenteSeNecessario(ContratoBancario contrato,
                                                               List<ContratoBancarioIdentificacaoClienteNoBanco> listaDeClientesParaAtualizar,
                                                               List<ContratoBancarioIdentificacaoClienteNoBanco> clientesParaRecorrencias)
        {
            // The projection is deferred, so clientesParaRecorrencias is enumerated again for
            // every webhook document the Where filter tests.
            var idRecorrenciasPixParaAtualizar = clientesParaRecorrencias.Select(c => c.RecorrenciaId);
            foreach (var documentoWebHook in _integracaoWebHook.DocumentosWebHook.Where(d => idRecorrenciasPixParaAtualizar.Contains(d.Id)))
            {
                // When several clients share one RecorrenciaId, only the first is updated; two
                // webhook documents with the same Id update that client twice and add it to the
                // list twice.
                var cliente = clientesParaRecorrencias.FirstOrDefault(c => c.RecorrenciaId == documentoWebHook.Id);
                if (cliente == null)
                {
                    LogDeErroServico?.Invoke($"Nenhum parceiro disponivel para recorrência na consulta ao WebHook para o contrato [{contrato.Codigo} - {contrato.Descricao}]!", null);
                    continue;
                }

                LogDeErroServico?.Invoke($"Atualizando recorrência do parceiro [{cliente.ParceiroCodigo} - {cliente.NomeDoCliente}] " +
                     $"do contrato [{contrato.Codigo} - {contrato.Descricao}], " +
                     $"na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]!", null);

                // The status is applied before the client is queued, so the saved entity carries
                // the new status and any exclusion mark.
                AtualizarRecorrenciaNoCliente(cliente, documentoWebHook);
                listaDeClientesParaAtualizar.Add(cliente);
            }

            // Runs even when no webhook document matched, so entries the caller placed in the list
            // are saved regardless.
            _todosOsContratoBancarioIdentificacaoClienteNoBanco.Atualizar(listaDeClientesParaAtualizar.ToArray());
        }

        /// <summary>
        /// Copies the webhook's recurrence status into both the numeric and enum fields, then
        /// soft-deletes the client only for HistoricoExcluido or Cancelada; for any other status
        /// Excluido and DataDeExclusao are left as they were, so this never clears an earlier
        /// deletion.
        /// </summary>
        private void AtualizarRecorrenciaNoCliente(ContratoBancarioIdentificacaoClienteNoBanco cliente, DocumentoWebHook documentoWebHook)
        {
            var listaDeStatusParaExcluirRecorrencia = new List<StatusRecorrenciaEnum>()
            {
                StatusRecorrenciaEnum.HistoricoExcluido,
                StatusRecorrenciaEnum.Cancelada,
            };

            // The enum's numeric value is stored next to the enum property, and both are set here
            // so they stay in step.
            cliente.RecorrenciaStatus = documentoWebHook.StatusRecorrencia.To<int>();
            cliente.RecorrenciaStatusEnum = documentoWebHook.StatusRecorrencia;
            if (!listaDeStatusParaExcluirRecorrencia.Contains(cliente.RecorrenciaStatusEnum)) return;

            // Deletion is logical: a flag plus a local-time stamp, persisted later by the caller's
            // Atualizar.
            cliente.Excluido = true;
            cliente.DataDeExclusao = DateTime.Now;
        }

        /// <summary>
        /// Processes each webhook document with a non-empty Id against the stored boletos and
        /// returns every boleto loaded for the identifiers, including those no document matched.
        /// boletoOuPixOuLink only feeds the log text.
        /// </summary>
        private List<BoletoDeCobranca> ExecutarConsultaWebHookDeBoletos(IServicoDeRetornoDeCobranca servicoDeRetorno, List<string> listaDeIdentificadores,
                                                                        string boletoOuPixOuLink, ContratoBancario contrato)
        {
            // With simulated data, no document is looked at and an empty list is returned.
            if (_integracaoWebHook.TipoIdentificadoWebHookTituloEnum == TipoIdentificadoWebHookTituloEnum.DadosSimulados)
            {
                return new List<BoletoDeCobranca>();
            }

            // The identification type decides which filter field receives the identifiers; a type
            // the switch does not handle yields no boletos, so every document is then logged as
            // unmatched.
            var boletosIdentificados = ObterBoletosIdentificadosProcessoOnline(contrato, _integracaoWebHook.TipoIdentificadoWebHookTituloEnum, listaDeIdentificadores);
            // Documents with a null or empty Id are skipped here even for types that match by
            // SeuNumero or TxidPix rather than by Id.
            foreach (var documentoWebHook in _integracaoWebHook.DocumentosWebHook.Where(d => !string.IsNullOrEmpty(d.Id)))
            {
                var boleto = ObterBoletoIdentificadoDocumentoPor(boletosIdentificados, documentoWebHook, _integracaoWebHook.TipoIdentificadoWebHookTituloEnum);
                if (boleto == null)
                {
                    // The same error-log delegate also carries progress messages; with no handler
                    // attached, nothing is logged.
                    LogDeErroServico?.Invoke($"Nenhum {boletoOuPixOuLink} disponivel para consulta no WebHook para o contrato [{contrato.Codigo} - {contrato.Descricao}]!", null);
                    continue;
                }
                LogDeErroServico?.Invoke($"Consultando o {boletoOuPixOuLink} [{boleto.DocumentoId}] " +
                     $"do contrato [{contrato.Codigo} - {contrato.Descricao}], " +
                     $"na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]!", null);

                // The account is resolved per boleto because boletos of one contract can have
                // different modalities.
                var contaCorrenteCobranca = _servicoDeContaCorrente.ObterContaCorrente(contrato, boleto.ModalidadeId);
                ProcessarRetornoConsultaWebHook(servicoDeRetorno, documentoWebHook, boleto, boletoOuPixOuLink, contaCorrenteCobranca, contrato, LogDeErroServico);
            }

            return boletosIdentificados;
        }

        /// <summary>
        /// Configures the shared _registroOnlineCobranca from the contract's API settings, asks the
        /// bank for its charges in one batch, then matches each returned document to a stored
        /// boleto and processes it. barraProgresso receives the processed count, the total and a
        /// message.
        /// </summary>
        private void ExecutarConsultaEmLote(ContratoBancario contrato, IServicoDeRetornoDeCobranca servicoDeRetorno,
                                            Action<int, int, string> barraProgresso = null)
        {
            #region Instanciando serviço para registro (Api)

            var listaDeParametrosApi = new List<IParametroApi>();
            // Each contract parameter is copied into a new infrastructure ParametroApi, so the
            // registration object gets its own list rather than the contract's entries.
            contrato.ParametrosApi.ForEach(p =>
            {
                var listaTemporaria = new List<IParametroApi>()
                {
                    new MeldeVel.Infra.Arquivos.ProcessamentoOnline.ParametroApi()
                    {
                        Nome = p.Nome, Valor = p.Valor
                    }
                };
                listaDeParametrosApi.AddRange(listaTemporaria);
            });

            var servicoApi = _servicoApiDeRegistroDeBoletoOnline.ObterPor(contrato.VersaoApi);
            // Every call overwrites these settings from the given contract, so nothing from a
            // previously processed contract remains on the shared object.
            _registroOnlineCobranca.Token = contrato.TokenApi;
            _registroOnlineCobranca.BancoCodigo = contrato.BancoNumero;
            _registroOnlineCobranca.ChaveAutenticacao1 = contrato.ChaveAutenticacao1Api;
            _registroOnlineCobranca.ChaveAutenticacao2 = contrato.ChaveAutenticacao2Api;
            _registroOnlineCobranca.ChaveAutenticacao3 = contrato.ChaveAutenticacao3Api;
            _registroOnlineCobranca.CodigoApi = contrato.VersaoApi;
            _registroOnlineCobranca.ValidadeToken = contrato.ValidadeTokenApi.To<DateTime>();
            _registroOnlineCobranca.WsUriRegistro = contrato.UrlRegistroBoletoApi;
            _registroOnlineCobranca.WsUriToken = contrato.UrlTokenApi;
            _registroOnlineCobranca.TipoDeAmbiente = contrato.TipoAmbienteApiEnum;
            _registroOnlineCobranca.LayoutCodigo = contrato.LayoutDeRemessa;
            _registroOnlineCobranca.GerarQrCodePix = contrato.GerarQrCodePix;
            _registroOnlineCobranca.ParametrosApi = listaDeParametrosApi;
            // Cleared so documents from an earlier call do not mix with this batch, whose results
            // the web service call writes into this collection.
            _registroOnlineCobranca.DocumentosDeCobranca.Clear();

            var simularApi = ConfigurarSimulacaoDeApiSeNecessario(contrato, ExtensoesDeSimulacaoDeApi.SemRetornosSimulados());
            // When API simulation is configured, the certificate step is skipped.
            if (!simularApi) PreencherCertificadoSeNecessario(contrato, servicoApi, _registroOnlineCobranca);

            #endregion Instanciando serviço para registro (Api)

            #region Fazendo operação de consulta (Api)

            var textoIdentificacaoDeBoleto = ObterDescricaoBoletoPixLink(contrato.ModalidadeEnum);
            var tipoProcessoWebService = EnumTipoProcessoWebService.ConsultarBoletoEmLote;

            // The batch query sends an empty document list; the bank's results arrive in
            // DocumentosDeCobranca, not in this list.
            var documentos = new List<IDocumento>();
            _registroOnlineCobranca.ProcessarNoWebService(documentos, tipoProcessoWebService);

            var primeiroDocumento = _registroOnlineCobranca.DocumentosDeCobranca.FirstOrDefault();

            // The identification type is read from the first returned document only and applied to
            // all of them; with no documents, the value 0 is converted to the enum.
            var tipoDeIdentificacaoDoBoletoRetornado = primeiroDocumento == null ? 0.To<TipoIdentificadoWebHookTituloEnum>() : primeiroDocumento.BoletoIdentificadoPor.To<TipoIdentificadoWebHookTituloEnum>();
            // Only NossoNumero uses the NossoNumero field; every other type uses NumeroControle.
            // For example, with IdentificadorTxId the NumeroControle values end up in the TxIdsPix
            // filter.
            var listaDeIdentificadores = tipoDeIdentificacaoDoBoletoRetornado == TipoIdentificadoWebHookTituloEnum.NossoNumero
                                       ? _registroOnlineCobranca.DocumentosDeCobranca.Select(x => x.NossoNumero).ToList()
                                       : _registroOnlineCobranca.DocumentosDeCobranca.Select(x => x.NumeroControle).ToList();
            var boletosIdentificados = ObterBoletosIdentificadosProcessoOnline(contrato, tipoDeIdentificacaoDoBoletoRetornado, listaDeIdentificadores);
            // No match at all aborts the whole batch with an exception before any document is
            // processed.
            if (!boletosIdentificados.Any())
            {
                throw new Exception($"Nenhum {textoIdentificacaoDeBoleto} disponivel para consulta em lote para o contrato [{contrato.Codigo} - {contrato.Descricao}]!");
            }

            var contador = 0;
            // The total counts all returned documents, but contador grows only for matched ones:
            // with 10 returned and 8 matched, the last report is 8 of 10.
            var totalDocumentos = _registroOnlineCobranca.DocumentosDeCobranca.ToList().Count;
            foreach (var documentoDeCobranca in _registroOnlineCobranca.DocumentosDeCobranca)
            {
                var boleto = ObterBoletoIdentificadoDocumentoPor(boletosIdentificados, documentoDeCobranca, tipoDeIdentificacaoDoBoletoRetornado);

                if (boleto != null)
                {
                    contador++;
                    barraProgresso?.Invoke(contador, totalDocumentos,
                        $"Consultando o {textoIdentificacaoDeBoleto} [{documentoDeCobranca.NossoNumero}] " +
                        $"do contrato [{contrato.Codigo} - {contrato.Descricao}], " +
                        $"na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]!");

                    var contaCorrenteCobranca = _servicoDeContaCorrente.ObterContaCorrente(contrato, boleto.ModalidadeId);

                    // Each document gets a fresh, empty exception list, the operation description
                    // taken from the enum, and AlteracaoVencimento as the change type.
                    ProcessarRetornoConsultaOuAlteracaoCobrancaOnlineApi(
                        servicoDeRetorno,
                        new List<BoletoExcecao>(),
                        documentoDeCobranca,
                        boleto,
                        servicoApi,
                        textoIdentificacaoDeBoleto,
                        contaCorrenteCobranca,
                        contrato,
                        barraProgresso,
                        tipoProcessoWebService.GetDescription(),
                        EnumTipoAlteracaoCobrancaOnline.AlteracaoVencimento
                        );
                }
            }
            #endregion Fazendo operação de consulta (Api)
        }

        /// <summary>
        /// Queries boletos of the contract, identified by its Codigo, placing the identifiers in
        /// the field for the type: NossoNumero goes to NossosNumeros, NumeroDeControle and
        /// SeuNumero go to NumerosDeControles, and IdentificadorTxId goes to TxIdsPix. Any other
        /// type returns an empty list without querying.
        /// </summary>
        private List<BoletoDeCobranca> ObterBoletosIdentificadosProcessoOnline(ContratoBancario contratoBancario,
                                                                               TipoIdentificadoWebHookTituloEnum tipoIdentificacao,
                                                                               List<string> listaDeIdentificadores)
        {
            var boletosIdentificados = new List<BoletoDeCobranca>();
            switch (tipoIdentificacao)
            {
                case TipoIdentificadoWebHookTituloEnum.NossoNumero:
                    boletosIdentificados.AddRange(ObterPor(new FiltroBoletoCobranca()
                    {
                        ContratoId = contratoBancario.Codigo,
                        NossosNumeros = listaDeIdentificadores
                    }));
                    break;

                case TipoIdentificadoWebHookTituloEnum.NumeroDeControle:
                case TipoIdentificadoWebHookTituloEnum.SeuNumero:
                    boletosIdentificados.AddRange(ObterPor(new FiltroBoletoCobranca()
                    {
                        ContratoId = contratoBancario.Codigo,
                        NumerosDeControles = listaDeIdentificadores
                    }));
                    break;

                case TipoIdentificadoWebHookTituloEnum.IdentificadorTxId:
                    boletosIdentificados.AddRange(ObterPor(new FiltroBoletoCobranca()
                    {
                        ContratoId = contratoBancario.Codigo,
                        TxIdsPix = listaDeIdentificadores
                    }));
                    break;
            }
            return boletosIdentificados;
        }

        /// <summary>
        /// Returns the first boleto whose field equals the document's value, chosen by type and by
        /// the document's runtime class. With NossoNumero, a webhook document's Id or a cobrança
        /// document's NossoNumero is compared with the boleto's NossoNumero. With NumeroDeControle,
        /// the webhook's SeuNumero or the cobrança document's NumeroControle is compared with the
        /// boleto's SeuNumero. SeuNumero and IdentificadorTxId handle only webhook documents.
        /// Comparison is exact string equality, and any other combination, or no match, returns
        /// null.
        /// </summary>
        private BoletoDeCobranca ObterBoletoIdentificadoDocumentoPor(List<BoletoDeCobranca> boletoIdentificados, IDocumento documentoWebHook, TipoIdentificadoWebHookTituloEnum tipoIdentificadoWebHookTituloEnum)
        {
            switch (tipoIdentificadoWebHookTituloEnum)
            {
                case TipoIdentificadoWebHookTituloEnum.NossoNumero:
                    if (documentoWebHook is DocumentoWebHook documentoNossoNumero)
                        return boletoIdentificados.FirstOrDefault(x => x.NossoNumero == documentoNossoNumero.Id);
                    else if (documentoWebHook is DocumentoCobranca documentoNossoNumeroCobranca)
                        return boletoIdentificados.FirstOrDefault(x => x.NossoNumero == documentoNossoNumeroCobranca.NossoNumero);
                    break;

                case TipoIdentificadoWebHookTituloEnum.NumeroDeControle:
                    if (documentoWebHook is DocumentoWebHook documentoNumeroControleSeuNumero)
                        return boletoIdentificados.FirstOrDefault(x => x.SeuNumero == documentoNumeroControleSeuNumero.SeuNumero);
                    else if (documentoWebHook is DocumentoCobranca documentoNumeroControleSeuNumeroCobranca)
                        return boletoIdentificados.FirstOrDefault(x => x.SeuNumero == documentoNumeroControleSeuNumeroCobranca.NumeroControle);
                    break;

                case TipoIdentificadoWebHookTituloEnum.SeuNumero:
                    if (documentoWebHook is DocumentoWebHook documentoSeuNumero)
                        return boletoIdentificados.FirstOrDefault(x => x.SeuNumero == documentoSeuNumero.SeuNumero);
                    break;

                case TipoIdentificadoWebHookTituloEnum.IdentificadorTxId:
                    if (documentoWebHook is DocumentoWebHook documentoTxId)
                        return boletoIdentificados.FirstOrDefault(x => x.TxidPixDb == documentoTxId.TxidPix);
                    break;
            }
            return null;
        }
    }
}
