/*
 * Drives a bank contract's online collection work through the bank integration: it registers new
 * boletos, sends due-date changes and write-off requests, and reads inbound webhook messages. The
 * alteration and registration flows load boletos with a FiltroBoletoCobranca built from the
 * contract code, the contract's linked companies plus its own company, and the statuses tied to
 * its remittance actions. Progress messages and the per-boleto failures returned by the
 * integration go to the shared LogDeErroServico callback. RegistroCobrancaOnlineApiServico and
 * ConsultarWebHook assign that callback. The webhook flow configures the shared _integracaoWebHook
 * object, reads the documents it returns, matches them to boletos, and then creates or updates the
 * contract's client recurrence records.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Selects boletos whose status belongs to a remittance action marked for automatic
        /// processing. Those in Remessa status get a due-date change and those in Cancelado status
        /// get a write-off request, in that order. Boletos in any other selected status are loaded
        /// but sent to neither. Messages go to the LogDeErroServico member, so they reach whichever
        /// callback was last assigned to it.
        /// </summary>
        private void AlteracaoCobrancaOnlineApiServico(ContratoBancario contrato, IServicoDeRetornoDeCobranca servicoDeRetornoDeCobranca, Action<string, object> logDeErroServico)
        {
            var statusDeRemessaSelecionada = contrato.AcoesDaRemessa.Where(x => x.ProcessamentoAutomatico).Select(x => x.Status).ToList();

            // Without an automatic action there is no status to filter on, so no boletos are
            // queried.
            if (!statusDeRemessaSelecionada.Any())
            {
                LogDeErroServico?.Invoke($"Nenhum acão de remessa configurada para processamento automático para alteração para o contrato [{contrato.Codigo} - {contrato.Descricao}]!", null);
                return;
            }

            // When Empresas is null the list stays null and EmpresaId is not added either.
            // Otherwise it holds every linked company plus EmpresaId: for example, linked
            // companies 3 and 7 with EmpresaId 1 give [3, 7, 1].
            var listaDeEmpresasIds = contrato.Empresas?.Select(e => e.EmpresaCodigo).ToList();
            listaDeEmpresasIds?.Add(contrato.EmpresaId);

            var filtroBoletoCobranca = new FiltroBoletoCobranca()
            {
                ContratoId = contrato.Codigo,
                EmpresaIds = listaDeEmpresasIds,
                StatusIds = statusDeRemessaSelecionada,
            };

            var boletosDeCobranca = ObterPor(filtroBoletoCobranca);
            if (!boletosDeCobranca.Any())
            {
                LogDeErroServico?.Invoke($"Nenhum boleto disponivel para alteração para o contrato [{contrato.Codigo} - {contrato.Descricao}]!", null);
                return;
            }

            var boletosAlteracaoCobrancaOnline = boletosDeCobranca.Where(c => c.StatusEnum == StatusDeBoletoEnum.Remessa).ToList();

            // Each of the two calls catches its own exceptions, so a failure while sending
            // due-date changes does not prevent the write-off requests.
            AlteracaoDeVencimentoCobrancaOnlineApiServico(servicoDeRetornoDeCobranca, boletosAlteracaoCobrancaOnline, contrato);

            var boletosParaCancelamento = boletosDeCobranca.Where(c => c.StatusEnum == StatusDeBoletoEnum.Cancelado).ToList();
            AlteracaoCobrancaPedidoDeBaixaOnlineApiServico(servicoDeRetornoDeCobranca, boletosParaCancelamento, contrato);
        }

        /// <summary>
        /// Sends a write-off request for the cancelled boletos through AlteracaoCobrancaOnline,
        /// which returns BoletoExcecao entries for boletos it could not process. Each entry is
        /// logged with its NossoNumero and error message. Any exception is caught and logged
        /// together with the exception object, so it never reaches the caller.
        /// </summary>
        private void AlteracaoCobrancaPedidoDeBaixaOnlineApiServico(IServicoDeRetornoDeCobranca servicoDeRetornoDeCobranca, List<BoletoDeCobranca> boletosParaCancelamento, ContratoBancario contrato)
        {
            try
            {
                var tipoDeAlteracao = EnumTipoAlteracaoCobrancaOnline.PedidoDeBaixa;
                if (!boletosParaCancelamento.Any())
                {
                    LogDeErroServico?.Invoke($"Nenhum boleto disponivel para {tipoDeAlteracao.GetDescription()} para o contrato [{contrato.Codigo} - {contrato.Descricao}]!", null);
                    return;
                }

                LogDeErroServico?.Invoke($"Enviado os {tipoDeAlteracao.GetDescription()} para contrato [{contrato.Codigo} - {contrato.Descricao}], na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]!", null);
                var boletoExcecoesDoBaixa = this.AlteracaoCobrancaOnline(servicoDeRetornoDeCobranca, boletosParaCancelamento, tipoDeAlteracao);
                LogDeErroServico?.Invoke($"Finalizando os {tipoDeAlteracao.GetDescription()} para contrato [{contrato.Codigo} - {contrato.Descricao}], na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]!", null);
                // A null result is skipped, so only returned failures are logged.
                boletoExcecoesDoBaixa?.ForEach(b => LogDeErroServico?.Invoke($"{b.MensagemErro}, Ao tentar realizar {tipoDeAlteracao.GetDescription()} para o boleto [{b.NossoNumero}] para o contrato [{contrato.Codigo} - {contrato.Descricao}], na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]", null));

            }
            catch (Exception ex)
            {
                LogDeErroServico?.Invoke(ex.Message, ex);
            }
        }

        /// <summary>
        /// Follows the same flow as the write-off request, using the due-date change type instead;
        /// only the alteration type and the log wording differ.
        /// </summary>
        private void AlteracaoDeVencimentoCobrancaOnlineApiServico(IServicoDeRetornoDeCobranca servicoDeRetornoDeCobranca, List<BoletoDeCobranca> boletosDeAlteracaoVencimento, ContratoBancario contrato)
        {
            try
            {
                var tipoDeAlteracao = EnumTipoAlteracaoCobrancaOnline.AlteracaoVencimento;
                if (!boletosDeAlteracaoVencimento.Any())
                {
                    LogDeErroServico?.Invoke($"Nenhum boleto disponivel para {tipoDeAlteracao.GetDescription()} para o contrato [{contrato.Codigo} - {contrato.Descricao}]!", null);
                    return;
                }

                LogDeErroServico?.Invoke($"Enviado as {tipoDeAlteracao.GetDescription()} para contrato [{contrato.Codigo} - {contrato.Descricao}], na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]!", null);
                var boletoExcecoesDoBaixa = this.AlteracaoCobrancaOnline(servicoDeRetornoDeCobranca, boletosDeAlteracaoVencimento, tipoDeAlteracao);
                LogDeErroServico?.Invoke($"Finalizando o envio das {tipoDeAlteracao.GetDescription()} para contrato [{contrato.Codigo} - {contrato.Descricao}], na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]!", null);
                boletoExcecoesDoBaixa?.ForEach(b => LogDeErroServico?.Invoke($"{b.MensagemErro}, Ao tentar realizar {tipoDeAlteracao.GetDescription()} para o boleto [{b.NossoNumero}] para o contrato [{contrato.Codigo} - {contrato.Descricao}], na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]", null));

            }
            catch (Exception ex)
            {
                LogDeErroServico?.Invoke(ex.Message, ex);
            }
        }

        /// <summary>
        /// Registers new boletos online. It keeps the statuses of remittance actions whose
        /// occurrence code is the boleto entry or the Pix entry, and it searches only boletos
        /// issued from a start date. Assigning LogDeErroServico first makes this callback receive
        /// every later message until another assignment replaces it.
        /// </summary>
        private void RegistroCobrancaOnlineApiServico(ContratoBancario contratoBancario, Action<string, object> logDeErroServico)
        {
            try
            {
                LogDeErroServico = logDeErroServico;
                // The argument is used only for its Codigo; actions, companies and the local
                // company come from the contract loaded here.
                var contrato = _servicoDeContratoBancario.ObterPor(contratoBancario.Codigo, true, false);
                var boletoOuPixOuLink = ObterDescricaoBoletoPixLink(contrato.ModalidadeEnum);
                var statusDeRemessaSelecionada = contrato.AcoesDaRemessa.Where(x => x.OcorrenciaCodigo == AcaoRemessaEntrada || x.OcorrenciaCodigo == AcaoEntradaPix).Select(x => x.Status).ToList();

                var listaDeEmpresasIds = contrato.Empresas?.Select(e => e.EmpresaCodigo).ToList();
                listaDeEmpresasIds?.Add(contrato.EmpresaId);

                // EmissaoInicio goes back DiaBuscaDocumento days from today: a value of 5 gives
                // today minus 5 days, and 0 or no local company gives today. A negative value is
                // negated as well, so -3 gives today plus 3 days.
                var filtroBoletoCobranca = new FiltroBoletoCobranca()
                {
                    ContratoId = contrato.Codigo,
                    EmpresaIds = listaDeEmpresasIds,
                    StatusIds = statusDeRemessaSelecionada,
                    EmissaoInicio = System.Math.Abs(contrato.EmpresaLocal?.DiaBuscaDocumento ?? 0) > 0
                        ? DateTime.Today.AddDays(-contrato.EmpresaLocal?.DiaBuscaDocumento ?? 0m.To<int>())
                        : DateTime.Today
                };

                var boletosDeCobrancas = this.ObterPor(filtroBoletoCobranca);

                // An empty result is only logged; the flow continues and calls
                // RegistrarCobrancaOnline with the empty list.
                if (!boletosDeCobrancas.Any())
                    LogDeErroServico?.Invoke($"Nenhum {boletoOuPixOuLink} disponivel para registro para o contrato [{contrato.Codigo} - {contrato.Descricao}]!", null);

                LogDeErroServico?.Invoke($"Registrando os {boletoOuPixOuLink}(s) do contrato [{contrato.Codigo} - {contrato.Descricao}], na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]!", null);
                // Each returned BoletoExcecao is logged with its NossoNumero. Exceptions thrown
                // anywhere in this flow are caught below and logged instead of propagating.
                List<BoletoExcecao> boletoExcecoes = RegistrarCobrancaOnline(boletosDeCobrancas);
                boletoExcecoes?.ForEach(b => LogDeErroServico?.Invoke($"{b.MensagemErro}, Ao tentar registrar o {boletoOuPixOuLink} [{b.NossoNumero}] para o contrato [{contrato.Codigo} - {contrato.Descricao}], na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]", null));

            }
            catch (Exception ex)
            {
                LogDeErroServico?.Invoke(ex.Message, ex);
            }
        }

        /// <summary>
        /// Reads inbound webhook messages for a contract and applies them. Identifiers found in the
        /// messages select boletos for the return service, and recurrence identifiers then update
        /// or create client recurrence records. Unlike the other flows this method has no
        /// try/catch, so exceptions propagate to the caller.
        /// </summary>
        public void ConsultarWebHook(ContratoBancario contratoBancario, IServicoDeRetornoDeCobranca servicoDeRetorno, Action<string, object> logDeErroServico = null)
        {
            LogDeErroServico = logDeErroServico;
            var listaDeParametrosApi = new List<IParametroApi>();
            var contrato = _servicoDeContratoBancario.ObterPor(contratoBancario.Codigo, true, false);
            // Each API parameter is copied into a new ParametroApi with the same Nome and Valor,
            // so the integration receives its own list rather than the contract's entries.
            contrato.ParametrosApi.ForEach(p => listaDeParametrosApi.AddRange(new List<IParametroApi> { new ParametroApi { Nome = p.Nome, Valor = p.Valor } }));
            var boletoPixLink = ObterDescricaoBoletoPixLink(contrato.ModalidadeEnum);
            var tipoProcessoWebService = EnumTipoProcessoWebService.ConsultarWebHook;
            var documentos = new List<IDocumento>();
            // _integracaoWebHook is a shared instance, so all its settings are overwritten here.
            // DocumentosWebHook is cleared before processing so that messages read for an earlier
            // contract are not mixed into this one. The call receives an empty document list, and
            // the code afterwards reads the results from DocumentosWebHook.
            _integracaoWebHook.CodigoApi = contrato.VersaoWebHook;
            _integracaoWebHook.BancoCodigo = contrato.BancoId.ToString();
            _integracaoWebHook.ParametrosApi = listaDeParametrosApi;
            _integracaoWebHook.TipoAmbienteApi = contrato.TipoAmbienteApi;
            _integracaoWebHook.DocumentosWebHook.Clear();
            _integracaoWebHook.TipoWebHookEnum = TipoWebHookEnum.Inbound;
            _integracaoWebHook.ProcessarNoWebService(documentos, tipoProcessoWebService);

            // Finding no messages is only logged; the identifier check below then ends the call
            // because the identifier list is empty.
            if (!_integracaoWebHook.DocumentosWebHook.Any())
                LogDeErroServico?.Invoke($"Nenhuma mensagem encontrada no WebHook para o contrato [{contrato.Codigo} - {contrato.Descricao}] ou o Id WebHook inserido é inválido!", null);

            // Messages whose Id is null or empty are skipped.
            var listaDeIdentificadoresIds = _integracaoWebHook.DocumentosWebHook.Where(d => !string.IsNullOrEmpty(d.Id ?? string.Empty))
                .Select(x => x.Id)
                .ToList();
            
            // Returning here also skips the recurrence step, even when some messages carry a
            // RecorrenciaId.
            if (!listaDeIdentificadoresIds.Any())
            {
                LogDeErroServico?.Invoke($"Nenhum Identificador retornado para identificação dos titulos no WebHook para o contrato [{contrato.Codigo} - {contrato.Descricao}] ou o Id WebHook inserido é inválido!", null);
                return;
            }

            var boletosIdentificados = ExecutarConsultaWebHookDeBoletos(servicoDeRetorno, listaDeIdentificadoresIds, boletoPixLink, contrato);

            // Recurrence identifiers are gathered from all messages, including those whose boleto
            // was not identified.
            var listaDeIdentificadoresRecorrenciaIds = _integracaoWebHook.DocumentosWebHook.Where(d => !string.IsNullOrEmpty(d.RecorrenciaId ?? string.Empty))
                .Select(x => x.RecorrenciaId)
                .ToList();
            
            ExecutarConsultaWebHookDeRecorrencia(listaDeIdentificadoresRecorrenciaIds, contrato, boletosIdentificados);
        }

        /// <summary>
        /// Applies recurrence data only when the integration reports one of the two recurrence
        /// identification types; any other type returns before any query. Existing client records
        /// are loaded once, for the contract and the given recurrence identifiers, and are then
        /// passed to either the Pix-recurrence update or the create-or-update path.
        /// </summary>
        private void ExecutarConsultaWebHookDeRecorrencia(List<string> listaDeIdentificadores, ContratoBancario contrato, List<BoletoDeCobranca> boletosIdentificados)
        {
            var listaDeIdentificacoesParaRecorrencias = new List<TipoIdentificadoWebHookTituloEnum>()
            {
                TipoIdentificadoWebHookTituloEnum.RecorrenciaPixId,
                TipoIdentificadoWebHookTituloEnum.IdentificadorRecorrencia
            };

            if (!listaDeIdentificacoesParaRecorrencias.Contains(_integracaoWebHook.TipoIdentificadoWebHookTituloEnum))
                return;

            var clientesParaAtualizar = new List<ContratoBancarioIdentificacaoClienteNoBanco>();
            var listaDeIdentificacoesParaRecorrenciasExistentes = _todosOsContratoBancarioIdentificacaoClienteNoBanco.ObterPorContratoRecorrencia(contrato.Codigo, listaDeIdentificadores);
            
            switch (_integracaoWebHook.TipoIdentificadoWebHookTituloEnum)
            {
                case TipoIdentificadoWebHookTituloEnum.RecorrenciaPixId:
                    AtualizarClientePixRecorrenteSeNecessario(contrato, clientesParaAtualizar, listaDeIdentificacoesParaRecorrenciasExistentes);
                    break;
                case TipoIdentificadoWebHookTituloEnum.IdentificadorRecorrencia:
                    CriarRecorrenciaClienteSeNecessario(contrato, listaDeIdentificacoesParaRecorrenciasExistentes, boletosIdentificados);
                    break;
            }
        }

        /// <summary>
        /// For each message with a RecorrenciaId, updates the client record already holding that
        /// RecorrenciaId. When no such record exists, it creates one from the partner of the
        /// matching boleto. Updates are saved before inclusions, and both calls run even when their
        /// arrays are empty.
        /// </summary>
        private void CriarRecorrenciaClienteSeNecessario(ContratoBancario contrato, List<ContratoBancarioIdentificacaoClienteNoBanco> clientesParaRecorrencias, List<BoletoDeCobranca> boletosIdentificados)
        {
            var clientesParaIncluir = new List<ContratoBancarioIdentificacaoClienteNoBanco>();
            var clientesParaAtualizar = new List<ContratoBancarioIdentificacaoClienteNoBanco>();
            
            foreach (var documentoWebHook in _integracaoWebHook.DocumentosWebHook.Where(d => !string.IsNullOrEmpty(d.RecorrenciaId)))
            {
                // FirstOrDefault takes the first record when several share the RecorrenciaId. New
                // records are not added to clientesParaRecorrencias, so two messages with the same
                // new RecorrenciaId each produce a record. Two messages with an existing
                // RecorrenciaId add the same record to the update list twice.
                var identificadorCliente =
                    clientesParaRecorrencias.FirstOrDefault(c => c.RecorrenciaId == documentoWebHook.RecorrenciaId);
                
                // The boleto is looked up before the existence check but is only read when a new
                // record is created; if no boleto matches, no record is created for that message.
                var boletoIdentificado = ObterBoletoIdentificadoDocumentoPor(boletosIdentificados, documentoWebHook, _integracaoWebHook.TipoIdentificadoWebHookTituloEnum);

                if (identificadorCliente is null)
                {
                    if (boletoIdentificado is null)
                        continue;

                    // The partner code fills both ParceiroCodigo and ClienteNaEmpresa, while the
                    // bank-side client id comes from the message's ClienteRecorrenciaId.
                    var cliente = new ContratoBancarioIdentificacaoClienteNoBanco
                    {
                        ContratoId = contrato.Codigo,
                        ParceiroCodigo = boletoIdentificado.ParceiroCodigo,
                        ClienteNaEmpresa = boletoIdentificado.ParceiroCodigo,
                        NomeDoCliente = boletoIdentificado.ParceiroNome,
                        ClienteNoBanco = documentoWebHook.ClienteRecorrenciaId,
                        DataDeInclusao = DateTime.Now,
                        Excluido = false,
                        RecorrenciaId = documentoWebHook.RecorrenciaId,
                        RecorrenciaStatusEnum = documentoWebHook.StatusRecorrencia
                    };
                    clientesParaIncluir.Add(cliente);
                }
                else
                {
                    AtualizarRecorrenciaNoCliente(identificadorCliente, documentoWebHook);
                    clientesParaAtualizar.Add(identificadorCliente);
                }
            }

            _todosOsContratoBancarioIdentificacaoClienteNoBanco.Atualizar(clientesParaAtualizar.ToArray());
            _todosOsContratoBancarioIdentificacaoClienteNoBanco.Incluir(clientesParaIncluir.ToArray());
        }
    }
}
