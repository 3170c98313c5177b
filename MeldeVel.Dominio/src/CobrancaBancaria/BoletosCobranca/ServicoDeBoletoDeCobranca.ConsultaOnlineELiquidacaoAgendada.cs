/*
 * Runs an online API query for each collection document of one contract's modality group, and
 * turns a bank's scheduled-settlement answer into a boleto status. The query method loads the
 * contract's credentials, URLs, environment, layout and API parameters into the shared
 * _registroOnlineCobranca field. It then sends each document alone to the web service and passes
 * the answer to ProcessarRetornoConsultaOuAlteracaoCobrancaOnlineApi. In simulation, prepared
 * boletos go into one history at the end; otherwise a renewed token is saved back to the contract.
 * The settlement method keeps an already-paid status, or moves the boleto to LiquidacaoAgendada
 * and saves it.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using IContratoBancario = MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.IServicoDeContratoBancario;

#pragma warning disable S3776 // Cognitive Complexity of methods should not be too high

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {

        private void ExecutarConsultaCobrancaOnline(IServicoDeRetornoDeCobranca servicoRetorno, List<BoletoExcecao> boletosComExcessao, IContaCorrenteCobranca contaCorrente, List<DocumentoCobranca> documentosDeCobranca, ContratoBancario contrato, System.Linq.IGrouping<ModalidadeDeBoletoEnum, BoletoDeCobranca> boletosDaModalidade, List<string> retornosSimulados, Action<int, int, string> barraProgresso)
        {
            var listaDeParametrosApi = new List<IParametroApi>();
            // Each contract parameter is copied into a new ParametroApi with the same name and
            // value, so the registration object gets its own list of parameter objects.
            contrato.ParametrosApi.ForEach(p =>
            {
                var parametroDaLista = new List<IParametroApi>() { new ParametroApi() { Nome = p.Nome, Valor = p.Valor } };
                listaDeParametrosApi.AddRange(parametroDaLista);
            });
            // The API implementation is picked by the contract's VersaoApi and is used later for
            // the certificate, for return processing and for deciding whether a renewed token is
            // saved.
            var apiCobranca = _servicoApiDeRegistroDeBoletoOnline.ObterPor(contrato.VersaoApi);

            // _registroOnlineCobranca is a field reused between calls, so every setting is
            // overwritten here before any web-service call. Token and validity start from the
            // contract's stored values and may be replaced during the calls below.
            _registroOnlineCobranca.Token = contrato.TokenApi;
            _registroOnlineCobranca.BancoCodigo = contaCorrente.BancoNumero;
            _registroOnlineCobranca.ChaveAutenticacao1 = contrato.ChaveAutenticacao1Api;
            _registroOnlineCobranca.ChaveAutenticacao2 = contrato.ChaveAutenticacao2Api;
            _registroOnlineCobranca.ChaveAutenticacao3 = contrato.ChaveAutenticacao3Api;
            _registroOnlineCobranca.CodigoApi = contrato.VersaoApi;
            _registroOnlineCobranca.ValidadeToken = contrato.ValidadeTokenApi.To<DateTime>();
            _registroOnlineCobranca.WsUriRegistro = contrato.UrlRegistroBoletoApi;
            _registroOnlineCobranca.WsUriToken = contrato.UrlTokenApi;
            _registroOnlineCobranca.TipoDeAmbiente = contrato.TipoAmbienteApiEnum;
            _registroOnlineCobranca.LayoutCodigo = contrato.LayoutDeRemessa;
            _registroOnlineCobranca.ContaCorrenteCobranca = contaCorrente;
            _registroOnlineCobranca.GerarQrCodePix = contrato.GerarQrCodePix;
            _registroOnlineCobranca.ParametrosApi = listaDeParametrosApi;

            // When ConfigurarSimulacaoDeApiSeNecessario reports a simulated run, no certificate is
            // filled in.
            var enviadoSimulacao = ConfigurarSimulacaoDeApiSeNecessario(contrato, retornosSimulados);
            if (!enviadoSimulacao)
                PreencherCertificadoSeNecessario(contrato, apiCobranca, _registroOnlineCobranca);

            var boletosDoHistoricoSimulado = new List<BoletoDeCobranca>();
            // The counter restarts for each group and counts every document, including skipped
            // ones. The total shown is the group's boleto count: with 3 documents and 3 boletos
            // the bar reports 1/3, 2/3, 3/3.
            _progressoContador = 0;
            foreach (var documentoCobranca in documentosDeCobranca)
            {
                _progressoContador = _progressoContador + 1;
                var acaoDePix = documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Pix
                    ? AcaoEntradaPix
                    : documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Link
                        ? "Link"
                        : "Boleto";
                barraProgresso?.Invoke(boletosDaModalidade.Count(), _progressoContador, $"Aguarde....Consultando o {acaoDePix} [{documentoCobranca.NossoNumero}] do contrato [{contrato.Codigo} - {contrato.Descricao}]");
                // A document whose control number matches no boleto in this group is skipped
                // before any web-service call.
                var boleto = boletosDaModalidade.FirstOrDefault(f => f.NumeroDeControle == documentoCobranca.NumeroControle);
                if (boleto == null) continue;
                boleto.TipoDeAmbiente = _registroOnlineCobranca.TipoDeAmbiente;

                // Documents left from the previous iteration are cleared, so each call sends only
                // the current document.
                _registroOnlineCobranca.DocumentosDeCobranca.Clear();
                // Pix maps to ConsultarPixCobranca, Link to ConsultarLink, and any other modality
                // to ConsultarBoleto, matching the label chosen above.
                var tipoProcessoWebService = documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Pix
                    ? EnumTipoProcessoWebService.ConsultarPixCobranca
                    : documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Link
                        ? EnumTipoProcessoWebService.ConsultarLink
                        : EnumTipoProcessoWebService.ConsultarBoleto;
                _registroOnlineCobranca.ProcessarNoWebService(new List<IDocumento>() { documentoCobranca }, tipoProcessoWebService);

                ProcessarRetornoConsultaOuAlteracaoCobrancaOnlineApi(servicoRetorno, boletosComExcessao, documentoCobranca, boleto, apiCobranca, acaoDePix, contaCorrente, contrato, barraProgresso, "Consulta", EnumTipoAlteracaoCobrancaOnline.Consulta);

                // In simulation the prepared boletos are collected so that one history covers the
                // whole group after the loop.
                if (enviadoSimulacao) boletosDoHistoricoSimulado.Add(PrepararBoletoDoEnvioSimulado(boleto, documentoCobranca));
            }
            if (enviadoSimulacao)
                GerarHistoricoDaConsultaSimulada(boletosDoHistoricoSimulado);
            else
            {
                // The token is saved only when the API shows token validity, the token differs
                // from the contract's stored one and is not empty. For example, stored "A" and
                // current "B" saves "B", while "A" again returns without saving.
                if (!apiCobranca.ExibirGravarValidadeToken) return;
                if (contrato.TokenApi != null && contrato.TokenApi.Equals(_registroOnlineCobranca.Token)) return;
                if (string.IsNullOrEmpty(_registroOnlineCobranca.Token)) return;

                contrato.TokenApi = _registroOnlineCobranca.Token;
                contrato.ValidadeTokenApi = _registroOnlineCobranca.ValidadeToken;
                // Authentication key 3 is written back to the contract encrypted with
                // EncryptString, together with the new token and validity.
                contrato.ChaveAutenticacao3Api = _registroOnlineCobranca.ChaveAutenticacao3.EncryptString();
                _servicoDeContratoBancario.AtualizarDadosApi(contrato);
            }
        }

        private void ProcessarRetornoLiquidacaoAgendada(DocumentoCobranca documentoCobranca, BoletoDeCobranca boleto, IRegistroOnlineCobrancaApi apiCobranca, string boletoOuPix, string processoRetorno)
        {
            // These statuses count as paid or awaiting compensation and are never replaced by
            // LiquidacaoAgendada.
            var listaStatusPagosOuPago = new List<StatusDeBoletoEnum>() { StatusDeBoletoEnum.Compensado, StatusDeBoletoEnum.ConciliacaoPendente,
                                                                              StatusDeBoletoEnum.PagoParcialmente, StatusDeBoletoEnum.PagamentoPendente, StatusDeBoletoEnum.Liquidado };
            var boletosDoHistorico = new List<BoletoDeCobranca>() { boleto };

            // Boleto data is filled from the document when needed before its status is checked.
            PreencherDadosBoletoCasoNecessario(documentoCobranca, boleto, apiCobranca);

            // For an already-paid status only a history entry is written; the boleto is not passed
            // to Atualizar here.
            if (listaStatusPagosOuPago.Contains(boleto.StatusEnum))
                GerarHistoricoBoleto(boletosDoHistorico, false, $"{boletoOuPix} pago no banco e aguardando compensação, status [{boleto.StatusEnum.GetDescription()}] mantido pela {processoRetorno} Online da API", null);
            else
            {
                // Otherwise the online processing error is cleared, the status becomes
                // LiquidacaoAgendada, and the boleto gets a history entry and is saved.
                boleto.ErroProcessamentoOnLine = string.Empty;
                boleto.StatusEnum = StatusDeBoletoEnum.LiquidacaoAgendada;
                GerarHistoricoBoleto(boletosDoHistorico, false, $"{boletoOuPix} pago no banco com liquidação agendada pela {processoRetorno} Online da API", null);
                Atualizar(boletosDoHistorico);
            }
        }
    }
}
