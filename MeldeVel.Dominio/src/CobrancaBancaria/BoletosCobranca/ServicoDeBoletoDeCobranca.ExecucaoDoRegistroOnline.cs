/*
 * Registers billing documents one at a time through an online bank API and writes each outcome
 * back to the matching boleto, the contract and related records. ExecutarRegistrosCobrancaOnline
 * drives the flow in a fixed order. It loads the contract and account settings into the shared
 * _registroOnlineCobranca object, decides whether the run is simulated, and attaches the
 * contract's certificate only for real runs. It then sends each document and branches on the
 * returned status: confirmed items get their bank data, credential and recurrence records and are
 * saved, while rejected and other outcomes go to history and to the caller's exception list.
 * Simulated runs keep only the generated JSON and one history entry, and real runs may finally
 * persist a renewed token on the contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.CredenciamentosExterno;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Must run before the certificate step, because it replaces ParametrosApi with a new list
        /// that the certificate parameters are then appended to; calling it afterwards would
        /// discard them.
        /// </summary>
        private void ConfigurarRegistroOnlineCobranca(ContratoBancario contrato, IContaCorrenteCobranca contaCorrente)
        {
            // Each parameter is copied into a new ParametroApi, so appending to this list later
            // leaves the contract's own parameter objects untouched.
            _registroOnlineCobranca.ParametrosApi = contrato.ParametrosApi.Select(p => (IParametroApi)new ParametroApi()
            {
                Nome = p.Nome,
                Valor = p.Valor
            }).ToList();

            _registroOnlineCobranca.Token = contrato.TokenApi;
            // The bank code comes from the checking account rather than the contract, and the
            // whole account object is also handed to the registration object below.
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
        }

        /// <summary>
        /// Returns the flag produced by ExtensoesDeSimulacaoDeApi.ConfigurarSimulacaoDeApi. That
        /// call receives the registration object, the contract's environment type, the ambient
        /// information, the list of simulated returns and a simulation folder derived from the
        /// contract's return directory.
        /// </summary>
        private bool ConfigurarSimulacaoDeApiSeNecessario(ContratoBancario contrato, List<string> retornosSimulados)
        {
            return ExtensoesDeSimulacaoDeApi.ConfigurarSimulacaoDeApi(_registroOnlineCobranca, contrato.TipoAmbienteApiEnum, _informacoesAmbiente, retornosSimulados, PastaDeSimulacaoDeApi.Obter(contrato.DiretorioParaRetorno));
        }

        /// <summary>
        /// The request JSON is taken from the simulation's last recorded request when there is one,
        /// falling back to the JSON on the document. The response JSON always comes from the
        /// document, and the boleto's status is left unchanged.
        /// </summary>
        private BoletoDeCobranca PrepararBoletoDoEnvioSimulado(BoletoDeCobranca boleto, DocumentoCobranca documentoCobranca)
        {
            boleto.JsonEnviadoNaApi = _registroOnlineCobranca.Simulacao.RetirarUltimaRequisicaoEnviada() ?? documentoCobranca.JsonEnviadoNaApi;
            boleto.JsonRetornoApi = documentoCobranca.JsonRetornoApi;
            return boleto;
        }

        /// <summary>
        /// Writes a single history entry covering every boleto in the list, and nothing when the
        /// list is empty.
        /// </summary>
        private void GerarHistoricoDaConsultaSimulada(List<BoletoDeCobranca> boletosDaConsultaSimulada)
        {
            if (!boletosDaConsultaSimulada.Any()) return;

            GerarHistoricoBoleto(boletosDaConsultaSimulada, false, "Simulação de API: consulta processada com JSON de retorno simulado, sem comunicação com o banco. Alterações desta consulta vieram do retorno simulado.");
        }

        /// <summary>
        /// The process name is embedded in the message, so "registro online" yields "Simulação de
        /// API: registro online não enviado ao banco...".
        /// </summary>
        private void GerarHistoricoDoEnvioSimulado(List<BoletoDeCobranca> boletosDoEnvioSimulado, string processo)
        {
            if (!boletosDoEnvioSimulado.Any()) return;

            //Simulação de API: o envio não foi comunicado ao banco, portanto o status e os campos de resposta não são alterados.
            GerarHistoricoBoleto(boletosDoEnvioSimulado, false, "Simulação de API: " + processo + " não enviado ao banco. JSON gerado registrado e status não alterado.");
        }

        /// <summary>
        /// Does nothing when the API description does not enable certificates or the contract's
        /// certificate code is 0. Otherwise it throws when the certificate is not found, when it
        /// has expired, or when it cannot be loaded as X509, which stops the whole registration
        /// before any document is sent.
        /// </summary>
        private void PreencherCertificadoSeNecessario(ContratoBancario contrato, IRegistroOnlineCobrancaApi apiRegistro, IRegistroOnlineCobranca pagamentoOnline)
        {
            if (!apiRegistro.HabilitaCertificado || contrato.CertificadoApi == 0) return;

            var certificado = _servicoCertificado.ObterPor(contrato.CertificadoApi);
            if (certificado == null)
            {
                throw new Exception($"O Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado!");
            }

            // Expiry is compared against the current local time, so a certificate whose expiry
            // moment has already passed today is refused.
            if (certificado.DataDeExpiracao < DateTime.Now)
            {
                throw new Exception($"O Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}], está vencido!");
            }

            // The certificate file travels as Base64 text under CERTIFICADO, with its password
            // under CERTIFICADOSENHA, next to the parameters copied from the contract.
            var parametrosApiCertificado = new List<IParametroApi>
            {
                new ParametroApi { Nome = "CERTIFICADO", Valor = Convert.ToBase64String(certificado.Arquivo.Conteudo) },
                new ParametroApi { Nome = "CERTIFICADOSENHA", Valor = certificado.SenhaCertificado }
            };

            pagamentoOnline.ParametrosApi.AddRange(parametrosApiCertificado);

            // The parameters are appended before this load, so when loading fails they are already
            // on the list even though the method then throws.
            pagamentoOnline.Certificado = _servicoCertificado.CarregarX509Certificado(certificado);

            if (pagamentoOnline.Certificado is null)
            {
                throw new Exception($"Erro: Não foi possivel carregar o Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado!");
            }
        }

        /// <summary>
        /// Processes the documents of one modality group against one contract. Confirmed boletos
        /// are updated and saved here, while rejected and unrecognised results are added to
        /// boletosComExcessao for the caller. barraProgresso may be null.
        /// </summary>
        private void ExecutarRegistrosCobrancaOnline(List<BoletoExcecao> boletosComExcessao, IContaCorrenteCobranca contaCorrente,
                                                       List<DocumentoCobranca> documentosDeCobranca, ContratoBancario contrato, IGrouping<ModalidadeDeBoletoEnum, BoletoDeCobranca> boletosDaModalidade, List<ContratoBancarioIdentificacaoClienteNoBanco> clientesDoContrato, Action<int, int, string> barraProgresso)
        {
            // The API description chosen by the contract's VersaoApi decides three things: whether
            // a certificate is needed, whether the digitable line is overwritten on confirmation,
            // and whether a renewed token is saved at the end.
            var pagamentoOnlineApi = this._servicoApiDeRegistroDeBoletoOnline.ObterPor(contrato.VersaoApi);

            ConfigurarRegistroOnlineCobranca(contrato, contaCorrente);

            var simulacaoRegistroOnlineCobranca = ConfigurarSimulacaoDeEnvioSeNecessario(contrato);

            var boletosSucesso = new List<BoletoDeCobranca>();

            // Simulated runs skip the certificate completely, so a missing or expired certificate
            // does not block a simulation.
            if (!simulacaoRegistroOnlineCobranca)
                PreencherCertificadoSeNecessario(contrato, pagamentoOnlineApi, _registroOnlineCobranca);

            this._progressoContador = 0;

            foreach (var documentoCobranca in documentosDeCobranca)
            {
                // The counter advances before the boleto lookup, so documents without a matching
                // boleto still move the progress bar. The total shown is the number of boletos in
                // the modality group, not the number of documents.
                _progressoContador++;
                // Used only for messages. A Pix document gives AcaoEntradaPix, a Link document
                // gives "Link", and every other modality gives "Boleto".
                var tipoDeProcessoAtual = documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Pix ? AcaoEntradaPix : documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Link ? "Link" : "Boleto";

                barraProgresso?.Invoke(boletosDaModalidade.Count(), _progressoContador, $"Aguarde....Registrando o {tipoDeProcessoAtual} [{documentoCobranca.NossoNumero}] do contrato [{contrato.Codigo} - {contrato.Descricao}]");

                var boleto = boletosDaModalidade.FirstOrDefault(f => f.NumeroDeControle == documentoCobranca.NumeroControle);
                // A document with no boleto of the same control number is skipped silently, with
                // no history entry and no exception record.
                if (boleto == null) continue;

                boleto.TipoDeAmbiente = _registroOnlineCobranca.TipoDeAmbiente;
                // Chooses the web-service operation from the modality, with the same three-way
                // split as the label above.
                var tipoDeProcesso = documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Pix ? EnumTipoProcessoWebService.RegistroPixCobranca : documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Link ? EnumTipoProcessoWebService.RegistroLink : EnumTipoProcessoWebService.RegistroBoleto;

                // Clearing before each send keeps index 0 of DocumentosDeCobranca tied to this
                // document's result rather than an earlier document's.
                _registroOnlineCobranca.DocumentosDeCobranca.Clear();
                ProcessarEnvioNoWebService(documentoCobranca, tipoDeProcesso);

                //Simulação de API: evita alterar status do boleto/pix e guarda o JSON da requisição para conferência nos logs/histórico.
                if (simulacaoRegistroOnlineCobranca)
                {
                    // In simulation the boleto keeps its status and is only collected for the
                    // single history entry written after the loop.
                    boletosSucesso.Add(PrepararBoletoDoEnvioSimulado(boleto, documentoCobranca));
                    continue;
                }

                var itemRegistroOnline = _registroOnlineCobranca.DocumentosDeCobranca[0];
                switch (itemRegistroOnline.StatusRegistro)
                {
                    case StatusDeBoletoEnum.Confirmado:
                        // On confirmation the due date comes from the sent document, while the
                        // bank's number, Pix data and status come from the returned item.
                        boleto.DataVencimento = documentoCobranca.DataVencimento;
                        boleto.StatusEnum = itemRegistroOnline.StatusRegistro;
                        boleto.NossoNumero = itemRegistroOnline.NossoNumero;
                        boleto.QrCodePix = itemRegistroOnline.QrCodePix;
                        boleto.LinkUrlPix = itemRegistroOnline.LinkUrlPix;
                        boleto.TxIdPix = itemRegistroOnline.TxIdPix;
                        boleto.ChaveBoletoApi = documentoCobranca.ChaveBoletoApi;
                        // The digitable line is replaced only when the API description allows it;
                        // otherwise the boleto keeps its existing line.
                        if (pagamentoOnlineApi.HabilitaAtualizarCodigoDeBarras)
                        {
                            boleto.LinhaDigitavel = itemRegistroOnline.LinhaDigitavel;
                        }
                        // The JSON fields are overwritten only with non-empty values, so an empty
                        // returned item keeps whatever JSON the boleto already had.
                        if (!string.IsNullOrEmpty(itemRegistroOnline.JsonEnviadoNaApi)) boleto.JsonEnviadoNaApi = itemRegistroOnline.JsonEnviadoNaApi;
                        if (!string.IsNullOrEmpty(itemRegistroOnline.JsonRetornoApi)) boleto.JsonRetornoApi = itemRegistroOnline.JsonRetornoApi;

                        // When the registration object holds a non-empty third key that differs
                        // from the contract's, the contract stores it through EncryptString and is
                        // saved at once, in the middle of the loop.
                        if (!string.IsNullOrEmpty(_registroOnlineCobranca.ChaveAutenticacao3) && _registroOnlineCobranca.ChaveAutenticacao3 != contrato.ChaveAutenticacao3Api)
                        {
                            contrato.ChaveAutenticacao3Api = _registroOnlineCobranca.ChaveAutenticacao3.EncryptString();
                            _servicoDeContratoBancario.AtualizarDadosApi(contrato);
                        }
                        PreencherIdCredenciamentoSacadoCedente(contrato, documentoCobranca, boleto);

                        PreencherDadosDeRecorrencia(contrato, documentoCobranca, boleto, clientesDoContrato);

                        // Order matters for the confirmed path: history first, then the status
                        // update, then Atualizar persists the boleto with all fields set above.
                        GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, tipoDeProcessoAtual + $" Registrado Online pela API");
                        AtualizarStatusBoleto(new List<BoletoDeCobranca> { boleto }, boleto.StatusEnum, false, "Atualização manual do Status da Cobrança");
                        Atualizar(new List<BoletoDeCobranca> { boleto });
                        break;

                    case StatusDeBoletoEnum.Rejeitado:
                        // A rejection changes the status, but unlike confirmation the JSON comes
                        // from the document itself and Atualizar is not called.
                        boleto.StatusEnum = itemRegistroOnline.StatusRegistro;
                        boleto.JsonEnviadoNaApi = documentoCobranca.JsonEnviadoNaApi;
                        boleto.JsonRetornoApi = documentoCobranca.JsonRetornoApi;
                        // Errors are joined with commas. For example, errors "A" and "B" on a
                        // Boleto give "Erro: [A,B] no registro online do Boleto", passed through
                        // MaxLength(400) before it is used in history and the exception record.
                        var erroDetectado = string.Join(",", itemRegistroOnline.ErrosRegistro.Select(x => $"{x}"));
                        var mensagemErro = ("Erro: [" + erroDetectado + "] no registro online do " + tipoDeProcessoAtual).MaxLength(400);
                        PreencherIdCredenciamentoSacadoCedente(contrato, documentoCobranca, boleto);
                        GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, mensagemErro);
                        AtualizarStatusBoleto(new List<BoletoDeCobranca> { boleto }, boleto.StatusEnum, false, "Atualização manual do Status da Cobrança");
                        var boletosExcecaoErro = ObterBoletosExcecao(new List<BoletoDeCobranca> { boleto }, mensagemErro: mensagemErro);
                        boletosComExcessao.AddRange(boletosExcecaoErro);
                        break;

                    // Any status other than Confirmado or Rejeitado leaves the boleto's status
                    // untouched. It only records the JSON, credentials, a history entry and an
                    // exception entry.
                    default:
                        var erroLog = string.Join(",", itemRegistroOnline.ErrosRegistro.Select(x => $"{x}"));
                        boleto.JsonEnviadoNaApi = documentoCobranca.JsonEnviadoNaApi;
                        boleto.JsonRetornoApi = documentoCobranca.JsonRetornoApi;
                        var msgLog = ("Erro: [" + erroLog + "] no registro online do " + tipoDeProcessoAtual).MaxLength(400);
                        PreencherIdCredenciamentoSacadoCedente(contrato, documentoCobranca, boleto);
                        GerarHistoricoBoleto(new List<BoletoDeCobranca> { boleto }, false, msgLog);
                        var boletosExcecao = ObterBoletosExcecao(new List<BoletoDeCobranca> { boleto }, mensagemErro: msgLog);
                        boletosComExcessao.AddRange(boletosExcecao);
                        break;
                }
            }

            // Simulated runs end here, so the token and contract data are never written back from
            // a simulation.
            if (simulacaoRegistroOnlineCobranca)
            {
                GerarHistoricoDoEnvioSimulado(boletosSucesso, "registro online");
                return;
            }

            // The token is saved only when the API description allows it, when the token differs
            // from the contract's current one, and when it is not empty.
            if (!pagamentoOnlineApi.ExibirGravarValidadeToken) return;
            if (contrato.TokenApi is not null && contrato.TokenApi.Equals(_registroOnlineCobranca.Token)) return;
            if (string.IsNullOrEmpty(_registroOnlineCobranca.Token)) return;

            contrato.TokenApi = _registroOnlineCobranca.Token;
            contrato.ValidadeTokenApi = _registroOnlineCobranca.ValidadeToken;
            // The third key is saved encrypted together with the token and its validity, in a
            // single AtualizarDadosApi call.
            contrato.ChaveAutenticacao3Api = _registroOnlineCobranca.ChaveAutenticacao3.EncryptString();
            _servicoDeContratoBancario.AtualizarDadosApi(contrato);
        }

        /// <summary>
        /// Applies only to CartaoDeCredito and RecorrenteCartao boletos whose document carries a
        /// non-empty RecorrenciaId.
        /// </summary>
        private void PreencherDadosDeRecorrencia(ContratoBancario contrato, DocumentoCobranca documentoCobranca, BoletoDeCobranca boleto, List<ContratoBancarioIdentificacaoClienteNoBanco> clientesDoContrato)
        {
            List<TipoCobrancaEnum> tipos = new List<TipoCobrancaEnum> { TipoCobrancaEnum.CartaoDeCredito, TipoCobrancaEnum.RecorrenteCartao };

            if (!tipos.Contains(boleto.TipoCobrancaEnum) || string.IsNullOrEmpty(documentoCobranca.RecorrenciaId)) return;

            // The client is matched by partner code, and the first match wins when several records
            // share it.
            var clienteRecorrencia = clientesDoContrato.FirstOrDefault(x => x.ParceiroCodigo == boleto.ParceiroCodigo);

            // At most one of the two helpers acts. The first returns when no client was found, and
            // the second returns when one was.
            PreencherDadosRecorrenciaParaClienteJaCadastrado(clienteRecorrencia, documentoCobranca);

            PreencherDadosRecorrenciaParaClienteNaoCadastrado(clienteRecorrencia, documentoCobranca, contrato, boleto);
        }

        /// <summary>
        /// Inserts a client-identification record for a partner the contract did not yet know. The
        /// partner code fills ParceiroCodigo, ClienteNaEmpresa and ClienteNoBanco, and the
        /// recurrence starts as Criada with numeric status 1.
        /// </summary>
        private void PreencherDadosRecorrenciaParaClienteNaoCadastrado(ContratoBancarioIdentificacaoClienteNoBanco clienteRecorrencia, DocumentoCobranca documentoCobranca, ContratoBancario contrato, BoletoDeCobranca boleto)
        {
            if (clienteRecorrencia != null) return;

            var clienteSemIdentificacao = new ContratoBancarioIdentificacaoClienteNoBanco
            {
                ContratoId = contrato.Codigo,
                ParceiroCodigo = boleto.ParceiroCodigo,
                ClienteNaEmpresa = boleto.ParceiroCodigo,
                NomeDoCliente = boleto.ParceiroNome,
                ClienteNoBanco = boleto.ParceiroCodigo,
                DataDeInclusao = DateTime.Now,
                Excluido = false,
                Uf = documentoCobranca.Sacado.Uf,
                RecorrenciaId = documentoCobranca.RecorrenciaId,
                RecorrenciaStatus = 1,
                RecorrenciaStatusEnum = StatusRecorrenciaEnum.Criada
            };

            _todosOsContratoBancarioIdentificacaoClienteNoBanco.Incluir(new[] { clienteSemIdentificacao });
        }

        private void PreencherDadosRecorrenciaParaClienteJaCadastrado(ContratoBancarioIdentificacaoClienteNoBanco clienteRecorrencia, DocumentoCobranca documentoCobranca)
        {
            // An existing client is written only when its recurrence id actually changes, which
            // avoids a redundant update.
            if (clienteRecorrencia == null || clienteRecorrencia.RecorrenciaId == documentoCobranca.RecorrenciaId) return;

            clienteRecorrencia.RecorrenciaId = documentoCobranca.RecorrenciaId;
            _todosOsContratoBancarioIdentificacaoClienteNoBanco.AtualizarDadosRecorrencia(clienteRecorrencia);
        }

        /// <summary>
        /// Creates an external-credential record for the payer and for the beneficiary when the
        /// document carries an IdCredenciamento that is not stored yet. Existing ids are left as
        /// they are. Both records take ItemExterno from the contract's VersaoApi and EmpresaId from
        /// the contract.
        /// </summary>
        private void PreencherIdCredenciamentoSacadoCedente(ContratoBancario contrato, DocumentoCobranca documentoCobranca, BoletoDeCobranca boleto)
        {
            if (documentoCobranca.Sacado != null && !string.IsNullOrEmpty(documentoCobranca.Sacado.IdCredenciamento))
            {
                // The lookup is by external id alone, so an id already stored for any partner
                // suppresses the insert.
                var credenciamentoSacado = _todosOsCredenciamentoExterno.ObterPorIdExterno(documentoCobranca.Sacado.IdCredenciamento);
                if (credenciamentoSacado == null)
                {
                    var credenciamentoExterno = new CredenciamentoExterno
                    {
                        CodigoParceiro = boleto.ParceiroCodigo,
                        NomeParceiro = boleto.ParceiroNome,
                        IdExterno = documentoCobranca.Sacado.IdCredenciamento,
                        ItemExterno = contrato.VersaoApi,
                        EmpresaId = contrato.EmpresaId
                    };
                    _todosOsCredenciamentoExterno.Incluir(new List<CredenciamentoExterno> { credenciamentoExterno });
                }
            }

            if (documentoCobranca.Cedente != null && !string.IsNullOrEmpty(documentoCobranca.Cedente.IdCredenciamento))
            {
                var credenciamentoCedente = _todosOsCredenciamentoExterno.ObterPorIdExterno(documentoCobranca.Cedente.IdCredenciamento);
                if (credenciamentoCedente == null)
                {
                    // The beneficiary record describes the local company of the boleto's
                    // EmpresaId, with its numeric code turned into text.
                    var empresa = _servicoDeEmpresaLocal.ObterPor(boleto.EmpresaId);
                    var credenciamentoExterno = new CredenciamentoExterno
                    {
                        CodigoParceiro = empresa.Codigo.ToString(),
                        NomeParceiro = empresa.NomeDaEmpresa,
                        IdExterno = documentoCobranca.Cedente.IdCredenciamento,
                        ItemExterno = contrato.VersaoApi,
                        EmpresaId = contrato.EmpresaId
                    };
                    _todosOsCredenciamentoExterno.Incluir(new List<CredenciamentoExterno> { credenciamentoExterno });
                }
            }
        }
    }
}
