/*
 * Applies online bank-API changes (a due-date change or a write-off request) to stored collection
 * slips, and sends slips over WhatsApp. The public AlteracaoCobrancaOnline overloads reload the
 * slips and group them by company and contract, then by modality. Slips that cannot go to the API
 * become BoletoExcecao entries, and the rest are built into collection documents for
 * ExecutarAlteracaoCobrancaOnline to send one by one. That method configures the shared
 * _registroOnlineCobranca field (environment, certificate, token) before its loop and may save a
 * refreshed token afterwards. _progressoContador is shared state that each run resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using System.Transactions;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Reports the outcome through the return value and the ref message: "Ok" with true on
        /// success, otherwise false with an explanatory text.
        /// </summary>
        public bool AtualizarVencimentoBoletoPelaApi(int boletoId, DateTime dataVencimento, ref string mensagem)
        {
            // Any exception from loading or updating is turned into false plus the exception
            // message instead of propagating to the caller.
            try
            {
                var boleto = ObterPor(boletoId);
                if (boleto == null)
                {
                    mensagem = $"Boleto [{boletoId}] nao encontrado!";
                    return false;
                }

                // The new date is set on the loaded instance first, because
                // AtualizarVencimentoBoleto receives that instance as a one-element list together
                // with a fixed reason text.
                boleto.DataVencimento = dataVencimento;
                AtualizarVencimentoBoleto(new List<BoletoDeCobranca> { boleto }, "Solicitação de Alteração de vencimento pela API");
                mensagem = "Ok";
                return true;
            }
            catch (Exception e)
            {
                mensagem = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns only the slips that were rejected or failed; slips sent successfully do not
        /// appear in the result.
        /// </summary>
        public List<BoletoExcecao> AlteracaoCobrancaOnline(IServicoDeRetornoDeCobranca servicoRetorno,
            List<BoletoDeCobranca> boletosDeCobranca, EnumTipoAlteracaoCobrancaOnline tipoAlteracao,
            Action<int, int, string> barraProgresso = null)
        {
            // Slips are reloaded by Codigo so status, company and contract come from stored data
            // rather than from the caller's objects.
            var boletosDeCobrancaBase = ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());
            var boletosComExcessao = new List<BoletoExcecao>();

            // One group per company/contract pair; e.g. three slips for company 1/contract 10 and
            // two for company 1/contract 11 give two groups, and company 1 appears twice in
            // idsUniqueEmpresas.
            var uniqueEmpresaContratos = boletosDeCobrancaBase.GroupBy(x => new { x.EmpresaId, x.ContratoId }).ToList();
            var idsUniqueEmpresas = uniqueEmpresaContratos.Select(x => x.Key.EmpresaId).ToList();
            var empresas = _servicoDeEmpresaLocal.ObterPor(idsUniqueEmpresas);

            // A write-off request only accepts slips in AguardandoCancelamento; every other change
            // type only accepts slips in AguardandoAlteracaoVencimento.
            var statusActions = tipoAlteracao == EnumTipoAlteracaoCobrancaOnline.PedidoDeBaixa
                ? new List<StatusDeBoletoEnum> { StatusDeBoletoEnum.AguardandoCancelamento }
                : new List<StatusDeBoletoEnum> { StatusDeBoletoEnum.AguardandoAlteracaoVencimento };

            #region contrato
            var idsUniqueContrato = uniqueEmpresaContratos.Select(x => x.Key.ContratoId).ToList();

            var contratos = _servicoDeContratoBancario.ObterPor(idsUniqueContrato, false, true);
            // Bank client identifications are loaded once for all contracts and filtered per
            // contract inside the loop.
            var todosContratoBancarioIdentificacaoClienteNoBanco = _todosOsContratoBancarioIdentificacaoClienteNoBanco.ObterParaRecorrencia(idsUniqueContrato);
            #endregion


            foreach (var empresaComContrato in uniqueEmpresaContratos)
            {
                var empresa = empresas.FirstOrDefault(x => x.Codigo == empresaComContrato.Key.EmpresaId);
                var contrato = contratos.FirstOrDefault(c => c.Codigo == empresaComContrato.Key.ContratoId);
                var contratoBancarioIdentificacaoClienteNoBanco = todosContratoBancarioIdentificacaoClienteNoBanco.Where(c => c.ContratoId == contrato?.Codigo).ToList();

                var descricaoBoletoPixLink = ObterDescricaoBoletoPixLink(contrato.ModalidadeEnum);
                // When the contract is not set for online API registration, every slip of that
                // company/contract group becomes an exception with a single message and the group
                // is skipped.
                if (contrato.RegistrarBoletoOnlineApi == false)
                {
                    var boletosExcecao = ObterBoletosExcecao(empresaComContrato.ToList(), null, $"Contrato [{contrato.Codigo} - {contrato.Descricao}] não configurado para registro online de {descricaoBoletoPixLink}");
                    boletosComExcessao.AddRange(boletosExcecao);
                    continue;
                }

                // Slips in a non-accepted status are recorded as exceptions, but the remaining
                // slips of the same group still proceed.
                var boletosNaoDisponivelApi = empresaComContrato
                    .Where(x => !statusActions.Contains(x.StatusEnum))
                    .ToList();

                var boletosExcecaoComStatus = ObterBoletosExcecao(boletosNaoDisponivelApi, null, descricaoBoletoPixLink + " com Status não disponivel para " + tipoAlteracao.GetDescription() + " online pela API");
                boletosComExcessao.AddRange(boletosExcecaoComStatus);

                // Eligible slips are split by modality because the current account is resolved per
                // modality below.
                var boletosQueAssenções = empresaComContrato
                    .Where(x => statusActions.Contains(x.StatusEnum))
                    .GroupBy(m => m.ModalidadeEnum).ToList();

                foreach (var boletosDaModalidade in boletosQueAssenções)
                {
                    var boletos = boletosDaModalidade.ToList();
                    #region contaCorrente

                    var contaCorrente = _servicoDeContaCorrente.ObterContaCorrente(contrato, boletosDaModalidade.Key.To<int>());

                    var documentosDeCobranca = ObterDocumentosDeCobranca(contrato, contaCorrente, boletos, empresa, true, false, false, false, false, contratoBancarioIdentificacaoClienteNoBanco);

                    // Slip calculation runs for every change type except a due-date change.
                    if (tipoAlteracao != EnumTipoAlteracaoCobrancaOnline.AlteracaoVencimento)
                        contaCorrente.CalcularBoleto(documentosDeCobranca);

                    ExecutarAlteracaoCobrancaOnline(servicoRetorno, boletosComExcessao, contaCorrente, documentosDeCobranca, contrato, boletosDaModalidade, barraProgresso,
                        tipoAlteracao);
                    #endregion
                }
            }

            return boletosComExcessao;
        }

        /// <summary>
        /// Resolves the slips behind the given documents or installments and delegates to the
        /// slip-based overload; throws when none are found.
        /// </summary>
        public List<BoletoExcecao> AlteracaoCobrancaOnline(IServicoDeRetornoDeCobranca servicoRetorno,
            List<DocumentoOuParcela> documentoOuParcelas, EnumTipoAlteracaoCobrancaOnline tipoAlteracao,
            Action<int, int, string> barraProgresso = null)
        {
            var boletosDeCobranca = ObterBoletosDosDocumentosOuParcelas(documentoOuParcelas);

            if (!boletosDeCobranca.Any())
                throw new Exception($"Nenhuma cobrança encontrado para {tipoAlteracao.GetDescription()} de cobrança online por API!");

            return AlteracaoCobrancaOnline(servicoRetorno, boletosDeCobranca, tipoAlteracao, barraProgresso);
        }

        private void ExecutarAlteracaoCobrancaOnline(IServicoDeRetornoDeCobranca servicoRetorno,
            List<BoletoExcecao> boletosComExcessao,
            IContaCorrenteCobranca contaCorrente,
            List<DocumentoCobranca> documentosDeCobranca,
            ContratoBancario contrato,
            IGrouping<ModalidadeDeBoletoEnum, BoletoDeCobranca> boletosDaModalidade,
            Action<int, int, string> barraProgresso,
            EnumTipoAlteracaoCobrancaOnline tipoAlteracao)
        {
            // The API process chosen by the contract's API version decides, through
            // HabilitaCertificado and ExibirGravarValidadeToken, whether a certificate is loaded
            // and whether a new token is saved.
            var processoOnline = _servicoApiDeRegistroDeBoletoOnline.ObterPor(contrato.VersaoApi);
            ConfigurarRegistroOnlineCobranca(contrato, contaCorrente);

            // In simulation mode no certificate is filled or loaded and no API response is
            // processed; a history is generated after the loop instead.
            var possuiConfiguracaoDeSimulacaoDeEnvio = ConfigurarSimulacaoDeEnvioSeNecessario(contrato);

            var simulatedSentBoletos = new List<BoletoDeCobranca>();

            if (!possuiConfiguracaoDeSimulacaoDeEnvio)
                PreencherCertificadoSeNecessario(contrato, processoOnline, _registroOnlineCobranca);

            // A missing, expired (DataDeExpiracao earlier than now) or unloadable certificate
            // throws, which ends the whole run since nothing here catches it.
            if (processoOnline.HabilitaCertificado && !possuiConfiguracaoDeSimulacaoDeEnvio)
            {
                var certificado = _servicoCertificado.ObterPor(contrato.CertificadoApi);
                if (certificado == null)
                {
                    throw new Exception($"O Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado!");
                }

                if (certificado.DataDeExpiracao < DateTime.Now)
                {
                    throw new Exception($"O Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado, está vencido!");
                }

                _registroOnlineCobranca.Certificado = _servicoCertificado.CarregarX509Certificado(certificado);
                if (_registroOnlineCobranca.Certificado == null)
                {
                    throw new Exception($"Erro: Não foi possivel carregar o Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado!");
                }
            }

            // The counter restarts for each modality group and is reported against that group's
            // size, e.g. 1/4 through 4/4 for four slips.
            _progressoContador = 0;
            foreach (var documentoCobranca in documentosDeCobranca)
            {
                _progressoContador++;
                // CajuTrustPix slips are labelled with AcaoEntradaPix, Link slips with "Link", and
                // all others with "Boleto".
                var descricaoBoletoPixLink = documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.CajuTrustPix
                    ? AcaoEntradaPix
                    : documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Link ? "Link" : "Boleto";

                barraProgresso?.Invoke(boletosDaModalidade.Count(), _progressoContador, $"Aguarde....{tipoAlteracao.GetDescription()} o {descricaoBoletoPixLink} [{documentoCobranca.NossoNumero}] do contrato [{contrato.Codigo} - {contrato.Descricao}]");

                // Each document is matched back to its slip by control number; an unmatched
                // document is skipped, though the progress counter has already advanced.
                var boleto = boletosDaModalidade.FirstOrDefault(f => f.NumeroDeControle == documentoCobranca.NumeroControle);
                if (boleto == null) continue;

                boleto.TipoDeAmbiente = _registroOnlineCobranca.TipoDeAmbiente;

                // The shared document list is emptied before each send so documents from earlier
                // iterations are not left in it.
                _registroOnlineCobranca.DocumentosDeCobranca.Clear();

                var tipoDePesquisa = tipoAlteracao == EnumTipoAlteracaoCobrancaOnline.PedidoDeBaixa
                    ? EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca
                    : EnumTipoProcessoWebService.AlteracaoCobrancaVencimento;

                LogDeErroServico?.Invoke($"Enviado {tipoAlteracao.GetDescription()} para título [{documentoCobranca.NossoNumero}] para contrato [{contrato.Codigo} - {contrato.Descricao}], na empresa [{contrato.EmpresaLocal?.Codigo} - {contrato.EmpresaLocal?.NomeDaEmpresa}]!", null);

                ProcessarEnvioNoWebService(documentoCobranca, tipoDePesquisa);

                // A simulated send only prepares the slip for the history written after the loop
                // and skips response handling.
                if (possuiConfiguracaoDeSimulacaoDeEnvio)
                {
                    simulatedSentBoletos.Add(PrepararBoletoDoEnvioSimulado(boleto, documentoCobranca));
                    continue;
                }

                ProcessarRetornoConsultaOuAlteracaoCobrancaOnlineApi(servicoRetorno,
                    boletosComExcessao,
                    documentoCobranca,
                    boleto,
                    processoOnline,
                    descricaoBoletoPixLink,
                    contaCorrente,
                    contrato,
                    barraProgresso,
                    tipoAlteracao.GetDescription(),
                    tipoAlteracao);
            }

            if (possuiConfiguracaoDeSimulacaoDeEnvio)
            {
                GerarHistoricoDoEnvioSimulado(simulatedSentBoletos, tipoAlteracao.GetDescription());
            }
            else
            {

                // A token is saved only when the process allows it, the token is non-empty and it
                // differs from the one stored on the contract.
                if (processoOnline.ExibirGravarValidadeToken == false) return;
                if (contrato.TokenApi != null && contrato.TokenApi.Equals(_registroOnlineCobranca.Token)) return;
                if (string.IsNullOrEmpty(_registroOnlineCobranca.Token)) return;

                contrato.TokenApi = _registroOnlineCobranca.Token;
                contrato.ValidadeTokenApi = _registroOnlineCobranca.ValidadeToken;
                // The third authentication key is stored encrypted, and only when it is non-empty
                // and differs from the contract's current value.
                if (!string.IsNullOrEmpty(_registroOnlineCobranca.ChaveAutenticacao3) && _registroOnlineCobranca.ChaveAutenticacao3 != contrato.ChaveAutenticacao3Api)
                    contrato.ChaveAutenticacao3Api = _registroOnlineCobranca.ChaveAutenticacao3.EncryptString();

                // Persists the updated token, validity and key data on the contract.
                _servicoDeContratoBancario.AtualizarDadosApi(contrato);
            }
        }

        /// <summary>
        /// Builds a test slip for the company's first contract and sends it over WhatsApp.
        /// </summary>
        public void EnviarBoletoTestePorWhatsApp(EmpresaLocal empresaLocal)
        {
            var contrato = _servicoDeContratoBancario.ObterTodosPor(empresaLocal).FirstOrDefault();

            // The contract is reloaded by code, falling back to code 0 when the company has none;
            // a null result throws.
            contrato = _servicoDeContratoBancario.ObterPor(contrato?.Codigo ?? decimal.Zero.To<int>(), true, false);
            if (contrato == null) throw new Exception("Nenhum contrato configurado para a empresa selecionada!");

            var licenca = contrato.Licencas.FirstOrDefault();
            var boletoDeCobranca = ObterBoletoParaTeste(empresaLocal);

            boletoDeCobranca.ContratoId = contrato.Codigo;
            boletoDeCobranca.EmpresaId = empresaLocal.Codigo;
            // The modality comes from the contract's first licence, falling back to Normal when
            // there is no licence.
            boletoDeCobranca.ModalidadeId = licenca?.ModalidadeId ?? ModalidadeDeBoletoEnum.Normal.To<int>();
            // The test slip is sent with an empty NossoNumero.
            boletoDeCobranca.NossoNumero = "";

            var relatorios = new List<RelatorioModeloFatura>();
            // The same relatorios list is passed to ObterBoletosParaImpressao and then to the
            // WhatsApp sender.
            var boletosParaImpressao = ObterBoletosParaImpressao(new List<BoletoDeCobranca> { boletoDeCobranca }, relatorios);

            _servicoWhatsAppMensagem.EnviarMensagem(empresaLocal, boletosParaImpressao.ToList(), relatorios);
        }

        /// <summary>
        /// Sends the given slips over WhatsApp and returns the accumulated exceptions; an empty
        /// reload returns an empty list without sending anything.
        /// </summary>
        public List<BoletoExcecao> EnviarBoletoPorWhatsApp(List<BoletoDeCobranca> boletosDeCobranca,
            EmpresaLocal empresaLocal = null,
            ParametroCobranca parametroCobranca = null,
            Action<object, EnviarWhatsAppArgs> eventoWhatsApp = null,
            bool chamadoPeloServico = false,
            Action<int, string> progressoArgs = null,
            TemplateEmail templateEmail = null)
        {
            // Stored on the instance, so the flag also affects later calls on this service.
            this.ChamadoPeloServico = chamadoPeloServico;
            var boletosDeCobrancaBase = ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());

            var boletosComExcessao = new List<BoletoExcecao>();
            if (!boletosDeCobrancaBase.Any()) return boletosComExcessao;

            // The non-grouped and grouped paths both receive the full reloaded list and the same
            // exception list; their own return values are not used, and the shared list is what
            // this method returns.
            var boletosComExcessaoUnicos = EnviarBoletosNaoAgrupados(boletosDeCobrancaBase, empresaLocal, parametroCobranca, null, boletosComExcessao, progressoArgs, templateEmail, enviarPorWhatsApp: true, eventoWhatsApp: eventoWhatsApp);
            var boletosComExcessaoAgrupados = EnviarBoletosAgrupados(boletosDeCobrancaBase, empresaLocal, parametroCobranca, null, boletosComExcessao, progressoArgs, templateEmail, enviarPorWhatsApp: true, eventoWhatsApp: eventoWhatsApp);

            // The progress counter is reset after both paths so the next run starts from zero.
            _progressoContador = 0;
            return boletosComExcessao;
        }
    }
}
