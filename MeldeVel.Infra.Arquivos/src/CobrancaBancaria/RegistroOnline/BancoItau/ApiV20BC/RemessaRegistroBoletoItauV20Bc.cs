/*
 * Registers, queries, writes off and re-dates bank-collection slips (boletos), and queries Pix
 * charges, through a REST API. Each DocumentoCobranca in RegistroOnlineCobranca is updated with
 * status, identifiers, payment data and the sent and returned JSON. ProcessarNoWebService is the
 * entry point: it first secures a token, then for each document builds a JSON body, points the
 * shared ComunicadorWebService at the right address with credentials, sends the request, and maps
 * the HTTP reply to a success or error object that sets the document's new state. The communicator
 * is mutable state shared by every step, so token acquisition, PreencherDadosParaComunicacao and
 * the Pix query each overwrite its address before use. In registration, alteration and Pix
 * queries, a 401 reply clears the token and resends the same request.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20BC.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Deserializers;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System;
using SimpleJson;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixV20.Retornos;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20BC
{

    /// <summary>
    /// Implements both the processing hooks of BaseRegistroOnlineCobranca and
    /// IVisualizacaoDeJsonCobranca, so the same body builders serve sending and previewing. The
    /// ProcessoWebService value held by the base decides which path runs in both.
    /// </summary>
    public class RemessaRegistroBoletoItauV20Bc : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Fixed base addresses. The Pix one is set directly in ConsultarPixOuQrCode. The
        /// boleto-query one is chosen by PreencherDadosParaComunicacao for ConsultarBoleto. The
        /// third is that method's fallback for every other non-registration process, including
        /// write-off and due-date change. Registration and token requests use addresses held in
        /// RegistroOnlineCobranca instead.
        /// </summary>
        private readonly string urlConsultaPix = "https://secure.gateway.api.itau/pix_recebimentos/v2";
        private readonly string urlConsultaBoleCode = "https://secure.api.cloud.itau.com.br/boletoscash/v2/boletos";
        private readonly string urlAlteracaoBoleCode = "https://api.gateway.itau.com.br/cash_management/v2/boletos";
        /// <summary>
        /// Species table read by ObterEspecieTitulo. Only the keys are ever read, so the padded
        /// description text is never sent, and a TipoDocumento missing from the keys falls back to
        /// 99.
        /// </summary>
        private readonly Dictionary<string, string> _listaEspecieTitulo = new Dictionary<string, string>
        {
            { "01", "DM Duplicata Mercantil                                                           " },
            { "02", "NP Nota Promissoria                                                              " },
            { "03", "NS Nota de Seguro                                                                " },
            { "04", "ME Mensalidade Escolar                                                           " },
            { "05", "RC Recibo                                                                        " },
            { "06", "CT Contrato                                                                      " },
            { "07", "Cosseguros                                                                       " },
            { "08", "DS Duplicata de Serviço                                                          " },
            { "09", "LC Letra de Câmbio                                                               " },
            { "13", "Nota de débitos                                                                  " },
            { "15", "DD Documento de Dívida                                                           " },
            { "16", "EC Encargos condominiais                                                         " },
            { "17", "Prestação de Serviços                                                            " },
            { "18", "BDP Boleto proposta                                                              " },
            { "88", "CBI Cedula de credito Bancario por Indicacao                                     " },
            { "89", "CC Contrato de Cambio                                                            " },
            { "90", "CCB Cedula de Credito Bancario                                                   " },
            { "91", "CD Confissao de Divida apenas para falencia uma declaracao do devedor            " },
            { "92", "CH Cheque 93 - CM Contrato de Mutuo                                              " },
            { "94", "CPS Conta de Prestacao de Servicos de prof. liberal ou declaracao do profissional" },
            { "95", "DMI Duplicata de venda Mercantil por Indicacao                                   " },
            { "96", "DSI Duplicata de prestacao de Servicos por Indicacao de comprovante              " },
            { "97", "RA Recibo de Aluguel para pessoa juridica (contrato aluguel e recibo)            " },
            { "98", "TA Termo de Acordo - Ex. acao trabalhista \t                                   " },
            { "99", "Diversos\t                                                                       " }
        };




        /// <summary>
        /// Installs the communicator and the API descriptor used by the base class. Every request
        /// below goes through this one ComunicadorWebService instance, whose address and
        /// credentials are rewritten before each call.
        /// </summary>
        public RemessaRegistroBoletoItauV20Bc()
        {
            ComunicadorWebService = new RegistroBoletoOnlineItauComunicadorV20Bc();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineItauApiV20Bc();
        }

        /// <summary>
        /// Builds the body that would be sent for the current process without calling the bank, so
        /// a preview matches what ProcessarNoWebService sends. Write-off and due-date change share
        /// one builder, which yields an empty JSON object for write-off. Queries have no
        /// previewable body and fall to the default, which throws.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto: return ObterJsonCorpoApi(documento);
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    return ObterJsonCorpoApiAlteracao(documento);
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
            }
        }

        /// <summary>
        /// Dispatches on ProcessoWebService. Every branch first ensures a valid token; if that
        /// fails, the token error text is appended to every document and the list is returned
        /// without any send. Otherwise documents are processed one at a time in list order, each
        /// updated in place, and the same list instance is returned. Any other process throws.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    // Token acquisition repoints the communicator at the token address, which is
                    // why PreencherDadosParaComunicacao runs for each document afterwards and
                    // before each send.
                    var erroToken = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroToken))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroToken));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }
                    foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        // The body is built before PreencherDadosParaComunicacao. The builder
                        // reads only the document and RegistroOnlineCobranca, so this order does
                        // not depend on the communicator's state.
                        object objCorpo = ObterJsonCorpoApi(documentoCobranca);
                        PreencherDadosParaComunicacao(documentoCobranca);
                        RegistrarBoleto(objCorpo, documentoCobranca);

                    }
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                // Boleto and Pix queries share this loop, and ConsultarBoleto picks the route from
                // ProcessoWebService.
                case EnumTipoProcessoWebService.ConsultarBoleto:
                case EnumTipoProcessoWebService.ConsultarPixCobranca:

                    var erroTokenConsulta = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroTokenConsulta))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenConsulta));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        // For a Pix query this first sets the fallback alteration address.
                        // ConsultarPixOuQrCode then replaces the address and identifier, so this
                        // call must stay before ConsultarBoleto.
                        PreencherDadosParaComunicacao(documentoCobranca);
                        ConsultarBoleto(documentoCobranca);
                    }
                    return RegistroOnlineCobranca.DocumentosDeCobranca;


                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    var erroTokenAlteracao = ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(erroTokenAlteracao))
                    {
                        RegistroOnlineCobranca.DocumentosDeCobranca.ForEach(d => d.ErrosRegistro.Add(erroTokenAlteracao));
                        return RegistroOnlineCobranca.DocumentosDeCobranca;
                    }

                    foreach (var documentoCobranca in RegistroOnlineCobranca.DocumentosDeCobranca)
                    {
                        object objCorpo = ObterJsonCorpoApiAlteracao(documentoCobranca);
                        // The sent body is recorded before the request, so it is kept even if the
                        // send fails. For a write-off it is the ToString text of an empty JSON
                        // object.
                        documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();
                        PreencherDadosParaComunicacao(documentoCobranca);
                        AlteracaoBoleto(objCorpo, documentoCobranca);

                    }
                    return RegistroOnlineCobranca.DocumentosDeCobranca;
                default:
                    // Unsupported processes throw with the process description instead of adding
                    // an error to each document.
                    throw new Exception($@"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Sends a PATCH for write-off or due-date change. The relative path is the title reference
        /// from ObterNumeroTituloCliente followed by /baixa or /data_vencimento. Any other process
        /// leaves the suffix empty, but ProcessarNoWebService reaches this method only for those
        /// two processes.
        /// </summary>
        private void AlteracaoBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var tipoAlteracao = "";
            Method metodo = Method.PATCH;
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    tipoAlteracao = "/baixa";
                    break;
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    tipoAlteracao = "/data_vencimento";
                    break;
            }
            var url = $"/{ObterNumeroTituloCliente(documentoCobranca)}{tipoAlteracao}";
            // The raw response body is stored before it is interpreted, so the document keeps what
            // the bank returned even when the reply is an error.
            var retorno = ComunicadorWebService.ExecutarRequisicao(metodo, objCorpo, url);
            var json = (retorno as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = json;
            PreencherDadosDaRespostaAlteracao(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Builds the bank's title reference from agency (4), account plus digit (8 when the digit
        /// is one character), carteira (3) and nosso número (8). Each part is zero-padded on the
        /// left and then cut to its leading characters, so longer input is truncated, not rejected.
        /// Example: agency 1234-5, account 12345 with digit 6, carteira 9 and nosso número 123 give
        /// 1234 + 00123456 + 009 + 00000123 = 12340012345600900000123.
        /// </summary>
        private string ObterNumeroTituloCliente(DocumentoCobranca documentoCobranca)
        {
            var carteira = documentoCobranca.Carteira.PadLeft(3, '0').Substring(0, 3);
            // A null nosso número yields null here, which the interpolation below renders as empty
            // text, so the reference is then only 15 characters long.
            var nossoNumero = documentoCobranca.NossoNumero?
                .RemovaSimbolos()
                .PadLeft(8, '0')
                .Substring(0, 8);
            // Only the part before the first hyphen is kept, which drops any check digit written
            // into the agency number.
            var agencia = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia.Split(new[] { '-' })[0].PadLeft(4, '0').Substring(0, 4);
            var conta = ObterContaBancaria(documentoCobranca);
            var numeroref = $"{agencia}{conta}{carteira}{nossoNumero}";
            return numeroref;
        }

        /// <summary>
        /// Returns the 7-digit account number followed by the cedente's account digit. The linked
        /// account saved from an earlier reply replaces the cedente account only when all three
        /// conditions hold: the slip has the Vinculado modality, the process is a write-off, and
        /// the linked account is non-empty. The digit always comes from the cedente account, even
        /// when the linked account is used.
        /// </summary>
        private string ObterContaBancaria(DocumentoCobranca documentoCobranca)
        {
            var eVinculado = documentoCobranca.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.Vinculado;
            var baixaCobranca = ProcessoWebService == EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca;
            var possuiContaVinculada = !string.IsNullOrEmpty(documentoCobranca.ContaVinculadaRetorno);
            var numeroDaConta = eVinculado && baixaCobranca && possuiContaVinculada
                ? documentoCobranca.ContaVinculadaRetorno
                : documentoCobranca.ContaCorrenteCedente.NumeroDaConta;

            // Example: 12345-6 becomes 0012345, and an account longer than seven digits keeps only
            // its first seven.
            var conta = numeroDaConta.Split(new[] { '-' })[0].PadLeft(7, '0').Substring(0, 7);
            conta += documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta;
            return conta;
        }

        /// <summary>
        /// Interprets a write-off or due-date-change reply. On success it sets the status and
        /// appends a timestamped note to ErrosRegistro, which here serves as the document's message
        /// log, not only as an error list. A non-token error appends the bank code and message plus
        /// one line per rejected field, and leaves StatusRegistro as it was. Most outcomes also
        /// write the sent body back to JsonEnviadoNaApi.
        /// </summary>
        private void PreencherDadosDaRespostaAlteracao(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta(retorno);

            switch (resposta)
            {
                case RetornoSucessoItauApiV20Bc sucesso:
                    switch (ProcessoWebService)
                    {
                        case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                            // A successful write-off maps to Cancelado. Baixado is set only by the
                            // query paths, for slips reported as paid.
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Cancelado;
                            documentoCobranca.ErrosRegistro.Add($"Cobrança baixada/cancelada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            return;
                        case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                            documentoCobranca.ErrosRegistro.Add($"Cobrança alterada no Banco em [{DateTime.Now:HH:mm:ss}] pelo processo {ProcessoWebService.GetDescription()} Online por API");
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                            return;
                        default:
                            // ProcessarNoWebService calls this method only for the two processes
                            // above, so any other value here throws the shared not-configured
                            // exception.
                            throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
                    }
                case RetornoErroItauApiV20Bc erro:
                    // A 401 reply triggers one token renewal and a resend of the same body. If
                    // renewal succeeds and the bank keeps answering 401, this recursion has no
                    // bound because a fresh token is obtained each time.
                    if (erro.ErroToken)
                    {
                        // Clearing the token forces ObterEPreencherTokenSeNecessario to request a
                        // new one, even if ValidadeToken is still in the future.
                        RegistroOnlineCobranca.Token = null;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            // The token request repointed the communicator, so the address and the
                            // new token must be copied back before the resend.
                            PreencherDadosParaComunicacao(documentoCobranca);
                            AlteracaoBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        }
                        return;
                    }
                    // Each line is a code and a message joined by a hyphen. When campos is absent,
                    // only the main line is added.
                    documentoCobranca.ErrosRegistro.Add(erro.codigo + "-" + erro.mensagem);
                    erro.campos?.ForEach(campo =>
                    {
                        documentoCobranca.ErrosRegistro.Add(campo.campo + "-" + campo.mensagem);
                    });
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    return;
                default:
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());
                    documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    return;
            }
        }

        /// <summary>
        /// Builds the shared exception but does not throw it. Callers write throw in front of the
        /// call, so each switch branch visibly ends.
        /// </summary>
        private Exception ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao()
        {
            return new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para alteraçao de cobrança nesse banco/Layout");
        }

        /// <summary>
        /// Write-off sends an empty JSON object. Due-date change sends only the new due date,
        /// formatted as yyyy-MM-dd.
        /// </summary>
        private object ObterJsonCorpoApiAlteracao(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject();
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.AlteracaoCobrancaVencimento:
                    objCorpo.Add("data_vencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd"));
                    return objCorpo;
                case EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca:
                    return objCorpo;
                default:
                    throw ExcessaoSeNecessarioParaProcessoNaoConfiguradoParaAlteracao();
            }
        }

        /// <summary>
        /// Routes by process: a Pix query goes to the Pix endpoint, and anything else that reaches
        /// here goes to the boleto query. This is also the retry target after a Pix token renewal.
        /// </summary>
        private void ConsultarBoleto(DocumentoCobranca documentoCobranca)
        {
            if (ProcessoWebService == EnumTipoProcessoWebService.ConsultarPixCobranca)
            {
                ConsultarPixOuQrCode(documentoCobranca);
            }
            else
                ConsultarCobranca(documentoCobranca);
        }

        /// <summary>
        /// Queries a boleto by beneficiary id, carteira and nosso número, passed as query-string
        /// parameters, with an empty object as the body. The carteira is sent as stored, without
        /// the zero padding used at registration. The nosso número is cut to its first eight
        /// characters, so it needs at least eight or Substring throws; a null nosso número sends an
        /// empty value.
        /// </summary>
        private void ConsultarCobranca(DocumentoCobranca documentoCobranca)
        {

            var idBeneficiario = ObterIdBeneficiario(documentoCobranca);
            var numeroTituloCliente = documentoCobranca.NossoNumero?.Substring(0, 8);
            var codigoEmpresa = documentoCobranca.Carteira;
            // Example: beneficiary 123400123456, carteira 109 and nosso número 12345678 give
            // ?id_beneficiario=123400123456&codigo_carteira=109&nosso_numero=12345678.
            var parametros = $"?id_beneficiario={idBeneficiario}&codigo_carteira={codigoEmpresa}&nosso_numero={numeroTituloCliente}";

            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, new object(), parametros);
            var json = (retorno as IRestResponse)?.Content ?? string.Empty;

            // Line breaks are stripped so the stored reply is a single line. The error branch of
            // PreencherDadosDaRespostaConsulta later replaces this with the response object's
            // ToString text.
            documentoCobranca.JsonRetornoApi = json.Replace("\n", string.Empty).Replace("\r", string.Empty);
            PreencherDadosDaRespostaConsulta(documentoCobranca, retorno);
        }

        /// <summary>
        /// Queries a Pix charge by its txid under /cobv. The base address and identifier are
        /// overwritten here after PreencherDadosParaComunicacao has set them, so this method must
        /// run after that call. While QrCodePix is empty the charge itself is read; once it holds a
        /// value, the /qrcode sub-resource is read instead.
        /// </summary>
        private void ConsultarPixOuQrCode(DocumentoCobranca documentoCobranca)
        {

            ComunicadorWebService.WsBaseUri = urlConsultaPix;
            ComunicadorWebService.Identificador = EnumTipoProcessoWebService.ConsultarPixCobranca.To<int>()
                .ToString();
            // A full charge body is built even though the request is a GET. It is passed to the
            // request, and the error paths later store it in JsonEnviadoNaApi.
            var objCorpo = ObterJsonCorpoApiConsultaPix(documentoCobranca);

            var parametros = string.IsNullOrEmpty(documentoCobranca.QrCodePix)
                ? $"/cobv/{documentoCobranca.TxIdPix}"
                : $"/cobv/{documentoCobranca.TxIdPix}/qrcode";

            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, objCorpo, parametros);
            var json = (retorno as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = json;
            PreencherDadosDaRespostaConsultaPix(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Maps a boleto query reply onto the document. Only the first data entry and its first
        /// individual-slip record are read; later entries are ignored. The status comes from
        /// situacao_geral_boleto, refined by whether the write-off reason says the slip was
        /// liquidated. A Baixado status then fills a payment occurrence, and a Confirmado status
        /// refreshes the typeable line and the barcode.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoConsultaEmResposta(retorno);
            switch (resposta)
            {
                case RetornoSucessoConsultaItauApiV20BC sucesso:
                    var primeiroDado = sucesso.data?.FirstOrDefault();
                    var dadosBoleto = primeiroDado?.dado_boleto?.dados_individuais_boleto?.FirstOrDefault();
                    var complementoStatus = primeiroDado?.dado_boleto?.baixa?.motivo_baixa ?? string.Empty;
                    // Occurrence date: the first payment's inclusion date wins; failing that, a
                    // matching history entry is used, and failing that, the due date. The credit
                    // date uses its own history search, with the due date as fallback. All dates
                    // are dd/MM/yyyy strings.
                    var dataDeInclusao = ObterDataDeInclusaoSeNecessario(primeiroDado);
                    var dataVencimento = dadosBoleto?.data_vencimento.ConverteStringParaData("yyyy-MM-dd")
                        .ConverteDataParaString("dd/MM/yyyy");
                    var dataOcorrencia = string.IsNullOrEmpty(dataDeInclusao)
                        ? (ObterDataOcorrencia(primeiroDado) ?? dataVencimento)
                        : dataDeInclusao;
                    var dataLiquidacao = (ObterDataCredito(primeiroDado) ?? dataVencimento);
                    // A slip reported as Baixada counts as paid only when this write-off reason
                    // matches; otherwise ObterStatusRetornoBoleto turns it into Cancelado.
                    bool ehBaixaPorPix = VerificarBaixaPorPix(complementoStatus);
                    documentoCobranca.StatusRegistro = ObterStatusRetornoBoleto(dadosBoleto?.situacao_geral_boleto, ehBaixaPorPix);

                    // Cancelled and unrecognised statuses get a note carrying the bank's raw
                    // status text.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Cancelado ||
                        documentoCobranca.StatusRegistro == StatusDeBoletoEnum.NaoAlterar)
                    {
                        documentoCobranca.ErrosRegistro.Add($"Status do boleto: {dadosBoleto?.situacao_geral_boleto}");
                    }

                    // A non-null dadosBoleto was reached through primeiroDado and its dado_boleto,
                    // so both are non-null inside this block even though the access below is
                    // unguarded.
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado && dadosBoleto != null)
                    {
                        var pagamentosCobranca = primeiroDado.dado_boleto.pagamentos_cobranca ??
                                                 new List<PagamentoCobranca>();
                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        documentoCobranca.OcorrenciaCobranca.DataCredito = dataLiquidacao;
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = dataOcorrencia;
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        documentoCobranca.OcorrenciaCobranca.ValorPago = dadosBoleto.valor_titulo;
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = dadosBoleto.numero_nosso_numero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                        // ValorCredito is the sum of every payment's total. With no payments this
                        // is zero, and the Pix branch then substitutes the title value.
                        documentoCobranca.OcorrenciaCobranca.ValorCredito = pagamentosCobranca.Sum(p => p.valor_pago_total_cobranca);
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "Liquidação PIX";
                        // For a Pix liquidation, discount, interest and fine come from the slip's
                        // configured instructions. Otherwise each is summed over the reported
                        // payments.
                        if (ehBaixaPorPix)
                        {
                            PreencherBaixaPorPix(primeiroDado, documentoCobranca, pagamentosCobranca, dadosBoleto);
                        }
                        else
                        {
                            documentoCobranca.OcorrenciaCobranca.ValorDesconto =
                                pagamentosCobranca.Sum(p => p.valor_pago_desconto_cobranca);
                            documentoCobranca.OcorrenciaCobranca.ValorJurosPago =
                                pagamentosCobranca.Sum(p => p.valor_pago_juro_cobranca);
                            documentoCobranca.OcorrenciaCobranca.ValorMultaPaga =
                                pagamentosCobranca.Sum(p => p.valor_pago_multa_cobranca);
                            documentoCobranca.OcorrenciaCobranca.ValorAbatimento =
                                pagamentosCobranca.Sum(p => p.valor_pago_abatimento_cobranca);
                        }
                    }

                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Confirmado && dadosBoleto != null)
                    {
                        // Only non-empty values that differ are copied, so a reply missing these
                        // fields never blanks the stored ones. A barcode that starts with < is not
                        // taken.
                        if (documentoCobranca.LinhaDigitavel != dadosBoleto.numero_linha_digitavel &&
                            !string.IsNullOrEmpty(dadosBoleto.numero_linha_digitavel))
                            documentoCobranca.LinhaDigitavel = dadosBoleto.numero_linha_digitavel;
                        if (documentoCobranca.CodigoDeBarras != dadosBoleto.codigo_barras &&
                            !string.IsNullOrEmpty(dadosBoleto.codigo_barras) &&
                            !dadosBoleto.codigo_barras.StartsWith("<"))
                            documentoCobranca.CodigoDeBarras = dadosBoleto.codigo_barras;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    }

                    return;
                // A query error marks the document Rejeitado. The ErroToken flag set for a 401 is
                // not checked here, so an expired token is recorded like any other error and is
                // not retried.
                case RetornoErroItauApiV20Bc erro:
                    var mensagem = erro.codigo + " - " + erro.mensagem + "]";
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documentoCobranca.ErrosRegistro.Add(mensagem);
                    // Replaces the JSON stored by ConsultarCobranca with the ToString text of the
                    // response object itself.
                    documentoCobranca.JsonRetornoApi = retorno.ToString();
                    return;
            }
        }

        /// <summary>
        /// Returns the first payment's inclusion date as dd/MM/yyyy, or empty when there is no
        /// payment or the text does not parse. TryParse uses the current culture, so the accepted
        /// input shapes follow the server's settings.
        /// </summary>
        private string ObterDataDeInclusaoSeNecessario(Datum primeiroDado)
        {
            var dataDeInclusao = primeiroDado?.dado_boleto?.pagamentos_cobranca?.FirstOrDefault()?.data_inclusao_pagamento;
            return DateTime.TryParse(dataDeInclusao, out var retorno) ? 
                retorno.ToString("dd/MM/yyyy") : string.Empty;
        }

        /// <summary>
        /// Fills the amounts for a slip written off by Pix liquidation from the slip's own
        /// instruction blocks rather than from payment records. The discount is the sum of the
        /// configured discounts, or zero if there are none. When status_vencimento is exactly "A
        /// vencer", interest and fine are not set and keep whatever OcorrenciaCobranca already
        /// held.
        /// </summary>
        private void PreencherBaixaPorPix(Datum primeiroDado, DocumentoCobranca documentoCobranca, List<PagamentoCobranca> pagamentosCobranca, DadosIndividuaisBoleto dadosBoleto)
        {
            var desconto = primeiroDado.dado_boleto?.desconto;
            var juros = primeiroDado.dado_boleto?.juros;
            var multa = primeiroDado.dado_boleto?.multa;
            documentoCobranca.OcorrenciaCobranca.ValorDesconto = desconto?.descontos?.Sum(d => d.valor_desconto) ?? decimal.Zero;
            PreencherValorDeCreditoBaixaPorPix(pagamentosCobranca, dadosBoleto, documentoCobranca);
            if (dadosBoleto.status_vencimento == "A vencer")
                return;
            documentoCobranca.OcorrenciaCobranca.ValorJurosPago = juros?.valor_juros ?? decimal.Zero;
            documentoCobranca.OcorrenciaCobranca.ValorMultaPaga = multa?.valor_multa ?? decimal.Zero;
        }

        /// <summary>
        /// Keeps the summed payment credit when any payment was reported. Only an empty list falls
        /// back to the title value.
        /// </summary>
        private void PreencherValorDeCreditoBaixaPorPix(List<PagamentoCobranca> pagamentosCobranca, DadosIndividuaisBoleto dadosBoleto,
            DocumentoCobranca documentoCobranca)
        {
            if (pagamentosCobranca.Any()) return;
            documentoCobranca.OcorrenciaCobranca.ValorCredito = dadosBoleto.valor_titulo;
        }

        /// <summary>
        /// Normalises history text for matching: upper-cased with the invariant culture, with
        /// accents and symbols removed. Null gives an empty string, so the Contains calls on the
        /// result never meet null.
        /// </summary>
        private string LimparTexto(string texto)
        {
            var caracterDigitavelUpper = texto?.ToUpperInvariant().RemoverAcentos().RemovaSimbolos() ?? string.Empty;
            return caracterDigitavelUpper;
        }

        /// <summary>
        /// Searches the history in phrase priority, not list order: an entry containing the first
        /// phrase wins even if an entry with a later phrase comes earlier in the list. A null or
        /// empty history, or no match, returns null, so the caller falls back to the due date. The
        /// entry's yyyy-MM-dd date is returned as dd/MM/yyyy, and a null date gives null.
        /// </summary>
        private string ObterDataOcorrencia(Datum primeiroDado)
        {
            if (primeiroDado?.dado_boleto?.historico == null || !primeiroDado.dado_boleto.historico.Any()) return null;
            var itemHistoricoPagamentoRecebido = primeiroDado.dado_boleto.historico
                                                     .FirstOrDefault(x => LimparTexto(x.operacao)
                                                     .Contains("PAGAMENTO RECEBIDO AGUARDANDO CONFIRMACAO"))
                                                 ?? primeiroDado.dado_boleto.historico
                                                     .FirstOrDefault(x => LimparTexto(x.operacao)
                                                     .Contains("TITULO LIQUIDADO"))
                                                 ?? primeiroDado.dado_boleto.historico
                                                     .FirstOrDefault(x => LimparTexto(x.operacao)
                                                     .Contains("BAIXAR E DEVOLVER"));
            if (itemHistoricoPagamentoRecebido == null)
                return null;

            var novaData = itemHistoricoPagamentoRecebido.data?
                .ConverteStringParaData("yyyy-MM-dd")
                .ConverteDataParaString("dd/MM/yyyy");
            return novaData;
        }

        /// <summary>
        /// Same search shape as ObterDataOcorrencia, here for the credit date, in the order TITULO
        /// LIQUIDADO, LIQUIDADO, BAIXAR E DEVOLVER. The second phrase also matches any entry
        /// containing the first, so the first search changes the result only when another entry
        /// containing LIQUIDADO comes earlier in the list.
        /// </summary>
        private string ObterDataCredito(Datum primeiroDado)
        {
            if (primeiroDado?.dado_boleto?.historico == null || !primeiroDado.dado_boleto.historico.Any()) return null;

            var itemHistoricoPagamentoRecebido = primeiroDado.dado_boleto.historico
                                                     .FirstOrDefault(x => LimparTexto(x.operacao)
                                                         .Contains("TITULO LIQUIDADO"))
                                                 ?? primeiroDado.dado_boleto.historico
                                                     .FirstOrDefault(x => LimparTexto(x.operacao).Contains("LIQUIDADO"))
                                                 ?? primeiroDado.dado_boleto.historico
                                                     .FirstOrDefault(x => LimparTexto(x.operacao)
                                                         .Contains("BAIXAR E DEVOLVER"));

            if (itemHistoricoPagamentoRecebido == null)
                return null;

            var novaData = itemHistoricoPagamentoRecebido.data?
                .ConverteStringParaData("yyyy-MM-dd")
                .ConverteDataParaString("dd/MM/yyyy");
            return novaData;
        }

        /// <summary>
        /// Builds a Pix charge body with calendario, devedor, recebedor, valor, chave and an
        /// optional solicitacaoPagador. It is used only by the Pix query.
        /// </summary>
        private object ObterJsonCorpoApiConsultaPix(DocumentoCobranca documentoCobranca)
        {
            var objCorpo = new JsonObject();
            PreencherCalendario(objCorpo, documentoCobranca);
            PreencherDevedor(objCorpo, documentoCobranca);
            PreencherRecebedor(objCorpo, documentoCobranca);
            PreencherValor(objCorpo, documentoCobranca);
            var chavePix = documentoCobranca.ChavePix;
            // Key types 1 and 3 have symbols removed before sending; every other key type is sent
            // as stored.
            if (documentoCobranca.TipoChavePix == 1 || documentoCobranca.TipoChavePix == 3)
            {
                chavePix = chavePix.RemovaSimbolos();
            }

            objCorpo.Add("chave", chavePix);
            // The payer request text comes from Demonstrativo with HTML tags and line breaks
            // removed, upper-cased and cut to 140 characters. It is omitted when Demonstrativo is
            // empty.
            if (!string.IsNullOrEmpty(documentoCobranca.Demonstrativo))
            {
                objCorpo.Add("solicitacaoPagador", documentoCobranca.Demonstrativo
                    .RemoverTagHtml()
                    .Replace("\n", " ")
                    .Replace("\r", "").RemovaSimbolos().RemovaQuebraDeLinha()
                    .EmMaiusculo()
                    .MaxLength(140));
            }
            return objCorpo;
        }

        /// <summary>
        /// validadeAposVencimento carries DiaLimitePagamento unchanged. The boleto body uses the
        /// same count, added to the due date, for data_limite_pagamento.
        /// </summary>
        private void PreencherCalendario(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var objCalendario = new JsonObject {
                {"dataDeVencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd")},
                {
                    "validadeAposVencimento",
                    documentoCobranca.DiaLimitePagamento
                }
            };
            objCorpo.Add("calendario", objCalendario);
        }

        /// <summary>
        /// The payer's key is cpf only for the Cpf inscription type; every other type is labelled
        /// cnpj. The name is cut to 200 characters, and the address comes from ObterEnderecoSacado.
        /// </summary>
        private void PreencherDevedor(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var tipoInscricao = (int)documentoCobranca.Sacado.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ? "cpf" : "cnpj";

            var objDevedor = new JsonObject
            {
                {
                    tipoInscricao ?? "",
                    ObterInscricaoPagador(documentoCobranca)
                },
                {
                    "nome", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos()
                        .MaxLength(200) 
                },
                {
                    "logradouro", ObterEnderecoSacado(documentoCobranca).EmMaiusculo()
                },
                {
                    "cidade",
                    documentoCobranca.Sacado.Cidade.RemoverAcentos().RemovaSimbolos().EmMaiusculo()
                },
                {
                    "cep", documentoCobranca.Sacado.Cep.RemovaSimbolos()
                },
                {
                    "uf", documentoCobranca.Sacado.Uf.RemovaSimbolos().EmMaiusculo()
                }
            };
            objCorpo.Add("devedor", objDevedor);
        }

        /// <summary>
        /// Mirrors PreencherDevedor for the cedente, except that the address is also cut to 200
        /// characters.
        /// </summary>
        private void PreencherRecebedor(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var tipoInscricao = (int)documentoCobranca.Cedente.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ? "cpf" : "cnpj";

            var objRecebedor = new JsonObject
            {
                {
                    tipoInscricao ?? "",
                    ObterInscricaoRecebedor(documentoCobranca)
                },
                {
                    "nome", documentoCobranca.Cedente.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(200)
                },
                {
                    "logradouro", ObterEnderecoCedente(documentoCobranca).EmMaiusculo().MaxLength(200)
                },
                {
                    "cidade",
                    documentoCobranca.Cedente.Cidade.RemoverAcentos().RemovaSimbolos().EmMaiusculo()
                },
                {
                    "cep", documentoCobranca.Cedente.Cep.RemovaSimbolos()
                },
                {
                    "uf", documentoCobranca.Cedente.Uf.RemovaSimbolos().EmMaiusculo()
                }
            };
            objCorpo.Add("recebedor", objRecebedor);
        }

        /// <summary>
        /// Maps a Pix query reply. Success refreshes the QR code, link and status. A status that
        /// maps to Baixado then fills a paid occurrence from the first Pix payment entry, using its
        /// amount as both paid and credited value and its payment date as both credit and
        /// occurrence date. Errors set NaoAlterar so the stored state is kept, except that a 401
        /// retries after a token renewal.
        /// </summary>
        private void PreencherDadosDaRespostaConsultaPix(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoPixEmResposta(retorno);

            switch (resposta)
            {
                case RetornoSucessoItauPixV20 sucesso:
                    documentoCobranca.QrCodePix = sucesso.Emv;
                    documentoCobranca.LinkUrlPix = sucesso.Pix_link;
                    documentoCobranca.StatusRegistro = ObterStatusRetornoPix(sucesso);
                    if (documentoCobranca.StatusRegistro == StatusDeBoletoEnum.Baixado)
                    {
                        documentoCobranca.OcorrenciaCobranca.Banco = RegistroOnlineCobranca.BancoCodigo;
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Baixado;
                        documentoCobranca.OcorrenciaCobranca.Pagamento = true;
                        // With no Pix entries, both dates become null and both values become zero.
                        documentoCobranca.OcorrenciaCobranca.DataCredito = sucesso.Pix?.FirstOrDefault()?.DataPagamento
                            .ToString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.DataOcorrencia = sucesso.Pix?.FirstOrDefault()?.DataPagamento
                            .ToString("dd/MM/yyyy");
                        documentoCobranca.OcorrenciaCobranca.OcorrenciaCodigo = "00";
                        documentoCobranca.OcorrenciaCobranca.ValorPago =
                            sucesso.Pix?.FirstOrDefault()?.Valor ?? decimal.Zero;
                        documentoCobranca.OcorrenciaCobranca.ModalidadeId = (int)documentoCobranca.ModalidadeDeBoleto;
                        documentoCobranca.OcorrenciaCobranca.NossoNumero = documentoCobranca.NossoNumero;
                        documentoCobranca.OcorrenciaCobranca.NumeroControle = documentoCobranca.NumeroControle;
                        documentoCobranca.OcorrenciaCobranca.LinkUrlPix = documentoCobranca.LinkUrlPix;
                        documentoCobranca.OcorrenciaCobranca.QrCodePix = documentoCobranca.QrCodePix;
                        documentoCobranca.OcorrenciaCobranca.TxIdPix = documentoCobranca.TxIdPix;
                        documentoCobranca.OcorrenciaCobranca.ValorCredito =
                            sucesso.Pix?.FirstOrDefault()?.Valor ?? decimal.Zero;
                        documentoCobranca.OcorrenciaCobranca.NumeroDocumento = documentoCobranca.NumeroDocumento;
                        documentoCobranca.OcorrenciaCobranca.HistoricoDiario = "Liquidação PIX " + documentoCobranca.TxIdPix;
                    }
                    return;
                case RetornoErroItauPixV20 erro:
                    if (erro.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = null;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            // ConsultarBoleto re-enters ConsultarPixOuQrCode because
                            // ProcessoWebService is still the Pix query. That call restores the
                            // Pix address that PreencherDadosParaComunicacao just overwrote.
                            ConsultarBoleto(documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        }
                    }
                    else if (erro.Erros.Any())
                    {
                        erro.Erros.ForEach(erroPix =>
                        {
                            var mensagemErro = $"{erroPix.Codigo} - {erroPix.Mensagem}";
                            documentoCobranca.ErrosRegistro.Add(mensagemErro);
                            documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                            documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                        });
                    }
                    else
                    {
                        var mensagem = erro.codigo + " - " + erro.mensagem + "[" + erro.parametro + "]";
                        documentoCobranca.ErrosRegistro.Add(mensagem);
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                        documentoCobranca.JsonEnviadoNaApi = objCorpo.ToString();
                    }
                    return;
            }
        }

        /// <summary>
        /// Translates the Pix charge status. Active or processing maps to Confirmado, concluded
        /// maps to Baixado, and the removal, return and not-performed states map to Cancelado.
        /// Anything else, including null, maps to NaoAlterar.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoPix(RetornoSucessoItauPixV20 sucesso)
        {

            switch (sucesso.Status)
            {
                case "ATIVA":
                case "EM_PROCESSAMENTO":
                    return StatusDeBoletoEnum.Confirmado;
                case "CONCLUIDA":
                    return StatusDeBoletoEnum.Baixado;
                case "REMOVIDA_PELO_USUARIO_RECEBEDOR":
                case "REMOVIDA_PELO_PSP":
                case "DEVOLVIDO":
                case "NAO_REALIZADO":
                    return StatusDeBoletoEnum.Cancelado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// Joins type, street, number and complement with fixed separators, after stripping accents
        /// and symbols from each part. Trim removes only outer spaces, so an empty complement
        /// leaves a trailing hyphen: RUA, A, 10 and an empty complement give RUA A, 10 -.
        /// </summary>
        private string ObterEnderecoCedente(DocumentoCobranca documento)
        {
            var endereco = $"{documento.Cedente.TipoDeEndereco.RemoverAcentos().RemovaSimbolos()} " +
                           $"{documento.Cedente.Endereco.RemoverAcentos().RemovaSimbolos()}, " +
                           $"{documento.Cedente.NumeroDoEndereco.RemoverAcentos().RemovaSimbolos()} - " +
                           $"{documento.Cedente.ComplementoDoEndereco.RemoverAcentos().RemovaSimbolos()}";
            return endereco.Trim();
        }

        private static string ObterInscricaoRecebedor(DocumentoCobranca documentoCobranca)
            => documentoCobranca.Cedente.CnpjCpf.RemovaSimbolos();

        /// <summary>
        /// The "original" key uses the invariant dot-decimal format. The discount, interest, fine
        /// and abatement sub-objects come from helpers shared with the boleto body, so they carry
        /// that body's field names and zero-padded number format.
        /// </summary>
        private void PreencherValor(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var valorOriginal = FormatarValorConsulta(documentoCobranca.ValorDocumento);
            var objValor = new JsonObject { { "original", valorOriginal } };
            PreencherDescontos(objValor, documentoCobranca);
            PreencherInstrucaoJuros(objValor, documentoCobranca);
            PreencherInstrucaoMulta(objValor, documentoCobranca);
            PreencherAbatimentoConsulta(objValor, documentoCobranca);
            objCorpo.Add("valor", objValor);
        }

        /// <summary>
        /// Added only for a positive abatement, with modalidade 1 and the amount as a dot-decimal
        /// string in valorPerc.
        /// </summary>
        private void PreencherAbatimentoConsulta(JsonObject objValor, DocumentoCobranca documentoCobranca)
        {
            if (documentoCobranca.ValorAbatimento <= 0)
                return;
            var abatimento = FormatarValorConsulta(documentoCobranca.ValorAbatimento);
            var desconto = new JsonObject { { "valorPerc", abatimento }, { "modalidade", 1 } };
            objValor.Add("abatimento", desconto);
        }

        private static string ObterInscricaoPagador(DocumentoCobranca documentoCobranca)
            => documentoCobranca.Sacado.CnpjCpf.RemovaSimbolos();

        /// <summary>
        /// Same layout as ObterEnderecoCedente, built from the payer's address parts.
        /// </summary>
        private string ObterEnderecoSacado(DocumentoCobranca documento)
        {
            var endereco = $"{documento.Sacado.TipoDeEndereco.RemoverAcentos().RemovaSimbolos()} " +
                           $"{documento.Sacado.Endereco.RemoverAcentos().RemovaSimbolos()}, " +
                           $"{documento.Sacado.NumeroDoEndereco.RemoverAcentos().RemovaSimbolos()} - " +
                           $"{documento.Sacado.ComplementoDoEndereco.RemoverAcentos().RemovaSimbolos()}";
            return endereco.Trim();
        }

        /// <summary>
        /// Maps the query's situacao_geral_boleto. Example: Baixada with ehBaixaPorPix true gives
        /// Baixado, the same as Paga, while Baixada with false gives Cancelado. The guarded case
        /// must stay before the plain Baixada case, or it could never match. An unknown or null
        /// status gives NaoAlterar.
        /// </summary>
        private StatusDeBoletoEnum ObterStatusRetornoBoleto(string status, bool ehBaixaPorPix = false)
        {
            switch (status)
            {
                case "NE":
                    return StatusDeBoletoEnum.Cancelado;
                case "Em Aberto":
                    return StatusDeBoletoEnum.Confirmado;
                case "EF":
                case "Paga":
                    return StatusDeBoletoEnum.Baixado;
                case "Baixada" when !ehBaixaPorPix:
                    return StatusDeBoletoEnum.Cancelado;
                case "Baixada":
                    return StatusDeBoletoEnum.Baixado;
                default:
                    return StatusDeBoletoEnum.NaoAlterar;
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison with the bank's write-off reason text. Null or any
        /// variation of the text returns false.
        /// </summary>
        public bool VerificarBaixaPorPix(string complementoStatus)
        {
            return "Baixa por ter sido liquidado".Equals(complementoStatus);
        }

        /// <summary>
        /// Tests connectivity only by acquiring a token. A cached valid token reports success
        /// without sending any request.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            var token = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(token) ? "Teste de comunicação realizado com sucesso!" : token;
        }

        /// <summary>
        /// Posts the registration body to /boletos_pix under WsUriRegistro. On a 401,
        /// PreencherDadosDaResposta renews the token and calls back into this method with the same
        /// body.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var parametros = "/boletos_pix";
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, parametros);
            var json = (retorno as IRestResponse)?.Content ?? string.Empty;
            documentoCobranca.JsonRetornoApi = json;
            PreencherDadosDaResposta(objCorpo, documentoCobranca, retorno);
        }

        /// <summary>
        /// Converts a query reply: 200 and 204 are parsed as a query success, 401 becomes an error
        /// flagged ErroToken, and any other status becomes a plain error. The cast requires the
        /// communicator to have returned an IRestResponse.
        /// </summary>
        private object ConverteRetornoConsultaEmResposta(object retorno)
        {
            var restResponse = (IRestResponse)retorno;

            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 204:
                    return new JsonDeserializer().Deserialize<RetornoSucessoConsultaItauApiV20BC>(restResponse);
                case 401:
                    var erroConsultaToken = ConverterErroConsulta(restResponse);
                    erroConsultaToken.ErroToken = true;
                    return erroConsultaToken;
                default:
                    var erroConsulta = ConverterErroConsulta(restResponse);
                    return erroConsulta;
            }
        }

        /// <summary>
        /// Pix replies: 200 and 201 parse as success. For every other status, the body, if present,
        /// is parsed as a Pix error; an empty body uses the transport error message instead. codigo
        /// is then overwritten with the HTTP status, for example 403. Only 401 sets ErroToken, and
        /// the 400/403 and default branches behave alike.
        /// </summary>
        private object ConverteRetornoPixEmResposta(object retorno)
        {
            var restResponse = (IRestResponse)retorno;

            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    return new JsonDeserializer().Deserialize<RetornoSucessoItauPixV20>(restResponse);
                case 400:
                case 403:
                    var erroConsultaPix = new RetornoErroItauPixV20();
                    if (!string.IsNullOrEmpty(restResponse.Content))
                    {
                        erroConsultaPix = new JsonDeserializer().Deserialize<RetornoErroItauPixV20>(restResponse);
                    }
                    else
                    {
                        erroConsultaPix.mensagem = restResponse.ErrorMessage;
                    }
                    erroConsultaPix.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroConsultaPix;
                case 401:
                    var erroConsultaPixToken = new RetornoErroItauPixV20();
                    if (!string.IsNullOrEmpty(restResponse.Content))
                    {
                        erroConsultaPixToken = new JsonDeserializer().Deserialize<RetornoErroItauPixV20>(restResponse);
                    }
                    else
                    {
                        erroConsultaPixToken.mensagem = restResponse.ErrorMessage;
                    }
                    erroConsultaPixToken.ErroToken = true;
                    erroConsultaPixToken.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroConsultaPixToken;
                default:
                    var erroConsultaPixDefault = new RetornoErroItauPixV20();
                    if (!string.IsNullOrEmpty(restResponse.Content))
                    {
                        erroConsultaPixDefault = new JsonDeserializer().Deserialize<RetornoErroItauPixV20>(restResponse);
                    }
                    else
                    {
                        erroConsultaPixDefault.mensagem = restResponse.ErrorMessage;
                    }
                    erroConsultaPixDefault.codigo = ((int)restResponse.StatusCode).ToString();
                    return erroConsultaPixDefault;
            }
        }
        /// <summary>
        /// Registration and alteration replies. A 204 returns an empty success object without
        /// reading the body, so a write-off or due-date change with no content still counts as
        /// success. A 401 marks the error for token renewal.
        /// </summary>
        private object ConverteRetornoEmResposta(object retorno)
        {
            var restResponse = (IRestResponse)retorno;

            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    return new JsonDeserializer().Deserialize<RetornoSucessoItauApiV20Bc>(restResponse);
                case 204:
                    return new RetornoSucessoItauApiV20Bc();
                case 401:
                    var erroToken = ConverterErro(restResponse);
                    erroToken.ErroToken = true;
                    return erroToken;
                default:
                    var erro = ConverterErro(restResponse);
                    return erro;
            }
        }

        /// <summary>
        /// Maps a registration reply. On success the slip becomes Confirmado, and the typeable line
        /// is replaced when the bank sent one. The nosso número is replaced only when the bank
        /// emits the slip or generates the number and returned a different one. Pix data overwrite
        /// the stored values when dados_qrcode is present. A token error renews the token and
        /// resends; if renewal fails, only the token message is added and the status is left as it
        /// was.
        /// </summary>
        private void PreencherDadosDaResposta(object objCorpo, DocumentoCobranca documentoCobranca, object retorno)
        {
            var resposta = ConverteRetornoEmResposta(retorno);

            switch (resposta)
            {
                case RetornoSucessoItauApiV20Bc sucesso:
                    var dadosSucesso = sucesso.data;
                    var nossoNumero = string.Empty;
                    if (documentoCobranca.BancoEmiteBoleto || documentoCobranca.BancoGeraNossoNumero)
                    {
                        nossoNumero = ObterNossoNumeroRegistro(dadosSucesso);
                    }
                    var dadosQrCode = dadosSucesso?.dados_qrcode;

                    var novaLinhaDigitavel = ObterLinhaDigitavelRegistro(dadosSucesso);
                    if (!string.IsNullOrEmpty(novaLinhaDigitavel))
                    {
                        documentoCobranca.LinhaDigitavel = documentoCobranca.LinhaDigitavel != novaLinhaDigitavel
                            ? novaLinhaDigitavel
                            : documentoCobranca.LinhaDigitavel;
                    }

                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Confirmado;
                    if (!string.IsNullOrEmpty(nossoNumero) && nossoNumero != documentoCobranca.NossoNumero)
                    {
                        documentoCobranca.NossoNumero = nossoNumero;
                    }

                    if (dadosQrCode != null)
                    {
                        documentoCobranca.TxIdPix = dadosQrCode.txid;
                        documentoCobranca.QrCodePix = dadosQrCode.emv;
                        documentoCobranca.LinkUrlPix = dadosQrCode.location;
                    }

                    return;
                case RetornoErroItauApiV20Bc erro:
                    if (erro.ErroToken)
                    {
                        RegistroOnlineCobranca.Token = null;
                        var erroToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroToken))
                        {
                            PreencherDadosParaComunicacao(documentoCobranca);
                            RegistrarBoleto(objCorpo, documentoCobranca);
                        }
                        else
                        {
                            documentoCobranca.ErrosRegistro.Add(erroToken);
                        }
                        return;
                    }
                    // Any other error marks the slip Rejeitado, with one line for the main error
                    // and one per rejected field.
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    documentoCobranca.ErrosRegistro.Add(erro.codigo + "-" + erro.mensagem);
                    erro.campos?.ForEach(campo =>
                    {
                        documentoCobranca.ErrosRegistro.Add(campo.campo + "-" + campo.mensagem);
                    });

                    return;
                default:
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());
                    return;
            }
        }

        private string ObterLinhaDigitavelRegistro(RetornoSucessoItauApiV20Bc dadosSucesso)
        {
            var dadoIndividualBoleto = ObterDadoIndividualBoleto(dadosSucesso);
            return dadoIndividualBoleto?.numero_linha_digitavel;
        }

        /// <summary>
        /// First individual-slip record of a registration reply, or null when any level of the path
        /// is missing.
        /// </summary>
        private RetornoSucessoDadoIndividualBoletoItauApiV20Bc ObterDadoIndividualBoleto(RetornoSucessoItauApiV20Bc dadosSucesso)
        {
            return dadosSucesso?.dado_boleto?.dados_individuais_boleto?.FirstOrDefault();
        }


        /// <summary>
        /// Appends the DAC to the number: 12345678 and 9 give 123456789, the form kept in
        /// NossoNumero. With no record both parts are null, and C# string concatenation turns that
        /// into an empty string, which the caller ignores.
        /// </summary>
        private string ObterNossoNumeroRegistro(RetornoSucessoItauApiV20Bc dadosSucesso)
        {
            var dadoIndividualBoleto = ObterDadoIndividualBoleto(dadosSucesso);
            var nossoNumero = dadoIndividualBoleto?.numero_nosso_numero;
            var digitoVerificador = dadoIndividualBoleto?.dac_titulo;
            nossoNumero += digitoVerificador;
            return nossoNumero;
        }

        /// <summary>
        /// Points the communicator at the address for the current process and copies the token, the
        /// three keys, the certificate, the environment and a process identifier from
        /// RegistroOnlineCobranca. Registration uses WsUriRegistro, boleto query uses the query
        /// address, and every other process uses the alteration address. Certificado must be an
        /// X509Certificate2 or the cast throws. Call this after any token request and before each
        /// send.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca)
        {
            ComunicadorWebService.WsBaseUri = ProcessoWebService == EnumTipoProcessoWebService.RegistroBoleto
                ? RegistroOnlineCobranca.WsUriRegistro
                : (ProcessoWebService == EnumTipoProcessoWebService.ConsultarBoleto ? urlConsultaBoleCode : urlAlteracaoBoleCode);
            ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;
            ComunicadorWebService.Identificador = ProcessoWebService.To<int>().ToString();
        }

        /// <summary>
        /// Returns null when a usable token exists or a new one was obtained; otherwise returns the
        /// error text from the token call. A token is usable only if it is non-empty and
        /// ValidadeToken is still later than DateTime.Now. On success, Token is stored as
        /// token_type, a space and access_token, and validity is set to now plus expires_in
        /// seconds, so 300 gives five minutes.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(RegistroOnlineCobranca.Token) &&
                RegistroOnlineCobranca.ValidadeToken > DateTime.Now)
                return null;

            // Only the address, keys, certificate and environment are set here; Token and
            // Identificador keep their previous values. WsBaseUri now points at the token address
            // until PreencherDadosParaComunicacao runs.
            ComunicadorWebService.WsBaseUri = RegistroOnlineCobranca.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
            ComunicadorWebService.TipoDeAmbiente = RegistroOnlineCobranca.TipoDeAmbiente;

            var retorno = ComunicadorWebService.ObterToken(null);
            var tipo = retorno.GetType();
            // Any result other than TokenItauApi is treated as a failure, and its ToString text
            // becomes the returned error message.
            if (tipo != typeof(TokenItauApi))
            {
                return retorno.ToString();
            }

            TokenItauApi tokenItau = (TokenItauApi)retorno;
            RegistroOnlineCobranca.Token = tokenItau.token_type + " " + tokenItau.access_token;
            RegistroOnlineCobranca.ValidadeToken = DateTime.Now.AddSeconds(tokenItau.expires_in);
            return null;
        }

        /// <summary>
        /// Builds the registration body from the process stage, the beneficiary, the slip data and
        /// the Pix key for the QR code. A Teste environment sends simulacao; any other environment
        /// sends efetivacao.
        /// </summary>
        private object ObterJsonCorpoApi(DocumentoCobranca documentoCobranca)
        {

            var objCorpo = new JsonObject();
            var etapaProcesso = RegistroOnlineCobranca.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ? "simulacao" : "efetivacao";
            objCorpo.Add("etapa_processo_boleto", etapaProcesso);
            PreencherBeneficiario(documentoCobranca, objCorpo);
            PreencherDadosBoleto(documentoCobranca, objCorpo);
            PreencherDadosQrCode(documentoCobranca, objCorpo);
            return objCorpo;
        }

        /// <summary>
        /// Sends ChavePix exactly as stored. Unlike the Pix query body, no symbol removal is
        /// applied for any key type.
        /// </summary>
        private void PreencherDadosQrCode(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            JsonObject dadosQrCode = new JsonObject();
            dadosQrCode.Add("chave", ObterChavePix(documentoCobranca));
            objCorpo.Add("dados_qrcode", dadosQrCode);
        }

        private object ObterChavePix(DocumentoCobranca documentoCobranca)
        {
            return documentoCobranca.ChavePix;
        }

        /// <summary>
        /// Assembles dado_boleto. tipo_boleto is always a vista. The carteira is zero-padded to
        /// three digits but, unlike in ObterNumeroTituloCliente, never truncated, and amounts use
        /// FormatarValor's 17-character form. The protesto, negativacao, sacador_avalista, juros,
        /// desconto and lista_mensagem_cobranca blocks are added only when the document has data
        /// for them; multa, recebimento_divergente and valor_abatimento are always present.
        /// </summary>
        private void PreencherDadosBoleto(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            var objDadoBoleto = new JsonObject();
            string tipoBoleto = "a vista";
            objDadoBoleto.Add("tipo_boleto", tipoBoleto);
            objDadoBoleto.Add("codigo_carteira", documentoCobranca.Carteira.PadLeft(3, '0'));
            objDadoBoleto.Add("valor_total_titulo", FormatarValor(documentoCobranca.ValorDocumento, 17));
            objDadoBoleto.Add("codigo_especie", ObterEspecieTitulo(documentoCobranca));
            objDadoBoleto.Add("data_emissao", documentoCobranca.DataDocumento.ToString("yyyy-MM-dd"));
            PreencherProtesto(documentoCobranca, objDadoBoleto);
            PreencherNegativacao(documentoCobranca, objDadoBoleto);
            PreencherDadosPagador(documentoCobranca, objDadoBoleto);
            PreencherDadosSacadorAvalista(documentoCobranca, objDadoBoleto);
            PreencherDadoIndividualBoleto(documentoCobranca, objDadoBoleto);
            PreencherInstrucaoJuros(objDadoBoleto, documentoCobranca);
            PreencherInstrucaoMulta(objDadoBoleto, documentoCobranca);
            PreencherDescontos(objDadoBoleto, documentoCobranca);
            PreencherMensagens(objDadoBoleto, documentoCobranca);
            PreencherRecebimentoDivergente(objDadoBoleto);
            PreencherAbatimento(documentoCobranca, objDadoBoleto);
            objCorpo.Add("dado_boleto", objDadoBoleto);
        }

        /// <summary>
        /// Formats with the N pattern of the current culture, applies RemovaSimbolos, and left-pads
        /// with zeros to tamanhoCampo. Example: under the invariant culture, 1234.5 with two
        /// decimals formats as 1,234.50 before RemovaSimbolos, and a percentage with five decimals
        /// turns 2 into 2.00000. PadLeft never shortens, so a longer result is sent at full length.
        /// </summary>
        private string FormatarValor(decimal valor, int tamanhoCampo, int casasDecimais = 2)
        {
            var valorFormatadoMask = string.Format("N{0}", casasDecimais);
            return valor
                .ToString(valorFormatadoMask)
                .RemovaSimbolos()
                .PadLeft(tamanhoCampo, '0');
        }

        private static string FormatarValorConsulta(decimal valorPerc, int decimais = 2)
        {
            // The invariant culture gives a dot-decimal string under any server culture: 1234.5
            // gives "1234.50".
            var valor = valorPerc.ToString($"F{decimais}", CultureInfo.InvariantCulture);
            return valor;
        }

        /// <summary>
        /// Only messages destined for BoletoERemessa become lista_mensagem_cobranca entries, with
        /// HTML tags and accents removed. The key is omitted when there are none, and the text
        /// length is not limited here.
        /// </summary>
        private void PreencherMensagens(JsonObject objDadoIndividualBoleto, DocumentoCobranca documentoCobranca)
        {
            var mensagenss = documentoCobranca.Mensagens.Where(m => m.DestinoEnum == DestinoMensagenEnum.BoletoERemessa).ToList();
            if (!mensagenss.Any()) return;
            var objListaMensagem = new JsonArray();
            mensagenss.ForEach(m =>
            {
                var mensagem = m.Descricao.RemoverTagHtml().RemoverAcentos();
                var objMensagem = new JsonObject { { "mensagem", mensagem } };
                objListaMensagem.Add(objMensagem);
            });
            objDadoIndividualBoleto.Add("lista_mensagem_cobranca", objListaMensagem);
        }

        /// <summary>
        /// Builds dados_individuais_boleto as a list holding exactly one slip record.
        /// </summary>
        private void PreencherDadoIndividualBoleto(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            var objListaDadoIndividualBoleto = new JsonArray();
            var objDadoIndividualBoleto = new JsonObject();

            // Para produção e boleto com nosso número gerado pelo itaú os dados precisam ser nulos
            var nossoNumero = "";
            // For a locally numbered slip, the stored nosso número is sent without its last
            // character, which matches the number-plus-DAC shape that ObterNossoNumeroRegistro
            // stores. Example: 123456789 becomes 12345678. An empty value after RemovaSimbolos
            // makes Substring throw, while a null nosso número sends null.
            if (!documentoCobranca.BancoEmiteBoleto && !documentoCobranca.BancoGeraNossoNumero)
            {
                nossoNumero = documentoCobranca.NossoNumero?
                    .RemovaSimbolos().Substring(0, documentoCobranca.NossoNumero.RemovaSimbolos().Length - 1);
            }
            objDadoIndividualBoleto.Add("numero_nosso_numero", nossoNumero);

            objDadoIndividualBoleto.Add("data_vencimento", documentoCobranca.DataVencimento.ToString("yyyy-MM-dd"));
            objDadoIndividualBoleto.Add("valor_titulo", FormatarValor(documentoCobranca.ValorDocumento, 17));
            objDadoIndividualBoleto.Add("texto_uso_beneficiario", documentoCobranca.NumeroControle);
            // Seu número is trimmed, stripped of leading zeros, has spaces and underscores
            // replaced by p, is zero-padded to 10 and then limited to 10 by MaxLength. Example: 00
            // 12_3 becomes " 12_3" after TrimStart, then p12p3, then 00000p12p3.
            objDadoIndividualBoleto.Add("texto_seu_numero", documentoCobranca.NumeroDocumento.Trim().TrimStart('0').Replace(" ", "p")
                .Replace("_", "p").PadLeft(10, '0').MaxLength(10));
            // A limit date is sent only for a positive day count: it is the due date plus
            // DiaLimitePagamento days, for example five days after the due date.
            if (documentoCobranca.DiaLimitePagamento > decimal.Zero)
            {
                objDadoIndividualBoleto.Add("data_limite_pagamento",
                    documentoCobranca.DataVencimento.AddDays(documentoCobranca.DiaLimitePagamento).ToString("yyyy-MM-dd"));
            }

            objListaDadoIndividualBoleto.Add(objDadoIndividualBoleto);
            objDadoBoleto.Add("dados_individuais_boleto", objListaDadoIndividualBoleto);
        }

        /// <summary>
        /// Always sent, even when the abatement is zero.
        /// </summary>
        private void PreencherAbatimento(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            objDadoBoleto.Add("valor_abatimento", FormatarValor(documentoCobranca.ValorAbatimento, 17));
        }

        /// <summary>
        /// Adds the same recebimento_divergente block, with code 03, to every registration body; no
        /// document data affects it.
        /// </summary>
        private static void PreencherRecebimentoDivergente(JsonObject objCorpo)
        {
            var recebimentoDivergenteMockadoSemExceção = new JsonObject()
            {
                { "codigo_tipo_autorizacao", "03" },
            };
            objCorpo.Add("recebimento_divergente", recebimentoDivergenteMockadoSemExceção);
        }

        /// <summary>
        /// Collects Desconto messages destined for the slip or the remittance. The discount type
        /// code comes from the first message only, padded to two characters; each message then adds
        /// its date and a 17-character amount to descontos. With no such messages no desconto key
        /// is added. The Pix query body uses this builder too.
        /// </summary>
        private void PreencherDescontos(JsonObject objDadoBoleto, DocumentoCobranca documentoCobranca)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var listaDescontos = documentoCobranca.Mensagens
                .Where(x => destinoMensagenm.Contains(x.DestinoEnum)
                            && x.TipoEnum == TipoMensagemEnum.Desconto).ToList();
            var descontosLista = new JsonArray();
            if (!listaDescontos.Any()) return;

            var primeiroDesconto = listaDescontos.FirstOrDefault();
            var objDescontos = new JsonObject
            {
                {
                    "codigo_tipo_desconto",
                    primeiroDesconto?.CodigoInstrucao.PadLeft(2, '0')
                }
            };
            foreach (var desconto in listaDescontos)
            {
                var objDataDesconto = new JsonObject
                {
                    {
                        "data_desconto", desconto.Data.ToString("yyyy-MM-dd")
                    },
                    {
                        "valor_desconto", FormatarValor(desconto.Valor, 17)
                    }
                };
                descontosLista.Add(objDataDesconto);
            }

            objDescontos.Add("descontos", descontosLista);
            objDadoBoleto.Add("desconto", objDescontos);
        }

        /// <summary>
        /// Always adds a multa block, from the first Multa message of any destination. When its
        /// CodigoInstrucao equals TipoMultaEnum.ValorFixo, a fixed value is sent (17 characters, 2
        /// decimals); otherwise a percentage is sent (12 characters, 5 decimals). With no message,
        /// or a formatted value that converts to zero or less, only codigo_tipo_multa 03 is sent.
        /// </summary>
        private void PreencherInstrucaoMulta(JsonObject objCorpo, DocumentoCobranca documentoCobranca)
        {
            var multaItau = documentoCobranca.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa);
            var objDadoBoleto = new JsonObject();
            int? multa =
                multaItau?.CodigoInstrucao.To<int>();
            var eMultaPorValor = multa == TipoMultaEnum.ValorFixo.To<int>();
            var aplicarMultaEm = multaItau is null ? 0.ToString() : eMultaPorValor
                ? FormatarValor(multaItau.Valor, 17)
                : FormatarValor(multaItau.Percentual, 12, 5);
            if (multaItau is null || aplicarMultaEm.To<int>() <= decimal.Zero)
            {
                objDadoBoleto.Add("codigo_tipo_multa", "03");
                objCorpo.Add("multa", objDadoBoleto);
                return;
            }

            var tipoValor = eMultaPorValor ? "valor_multa" : "percentual_multa";
            var diaAMais = 1;
            // When AplicarMultaAposDiaDoVencimento is zero or less, the fine date is the message
            // date plus one day; a positive setting uses the message date unchanged. The code is
            // sent with two digits, so 2 becomes 02.
            var dataMulta = (documentoCobranca.AplicarMultaAposDiaDoVencimento <= decimal.Zero)
                ? multaItau.Data.AddDays(diaAMais)
                : multaItau.Data;

            objDadoBoleto.Add("codigo_tipo_multa", multa?.ToString("00"));
            objDadoBoleto.Add("data_multa", dataMulta.ToString("yyyy-MM-dd"));
            objDadoBoleto.Add(tipoValor, aplicarMultaEm);
            objCorpo.Add("multa", objDadoBoleto);
        }

        /// <summary>
        /// Selects the first Juros message the same way as PreencherInstrucaoMulta, but with no
        /// message or a zero value the juros key is left out entirely. A per-day value uses code 93
        /// and valor_juros; anything else uses code 90 and percentual_juros. The date moves one day
        /// later under the same rule as the fine.
        /// </summary>
        private void PreencherInstrucaoJuros(JsonObject objDadoBoleto, DocumentoCobranca documentoCobranca)
        {
            var jurosItau = documentoCobranca.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros);
            var objDadoIndividualBoleto = new JsonObject();
            int? juros =
                jurosItau?.CodigoInstrucao.To<int>();
            var eJurosPorValor = juros == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>();


            var aplicarJurosEm = jurosItau != null ? eJurosPorValor
                ? FormatarValor(jurosItau.Valor, 17)
                : FormatarValor(jurosItau.Percentual, 12, 5) : decimal.Zero.ToString(CultureInfo.InvariantCulture);
            if (jurosItau is null || aplicarJurosEm.To<int>() <= decimal.Zero) return;

            var codigoJuros = eJurosPorValor ? "93" : "90";
            var tipoValor = eJurosPorValor ? "valor_juros" : "percentual_juros";
            var diaAMais = 1;
            var dataJuros = (documentoCobranca.AplicarJurosAposDiaDoVencimento <= decimal.Zero)
                ? jurosItau.Data.AddDays(diaAMais)
                : jurosItau.Data;

            objDadoIndividualBoleto.Add("codigo_tipo_juros", codigoJuros);
            objDadoIndividualBoleto.Add(tipoValor, aplicarJurosEm);
            objDadoIndividualBoleto.Add("data_juros", dataJuros.ToString("yyyy-MM-dd"));
            objDadoBoleto.Add("juros", objDadoIndividualBoleto);
        }

        /// <summary>
        /// Adds protesto only when a Protesto message exists, taking the day count from the first
        /// one's DiasAplicar.
        /// </summary>
        private static void PreencherProtesto(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            var protesto = documentoCobranca.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto);
            var objDadoIndividualBoleto = new JsonObject();
            if (protesto == null) return;

            objDadoIndividualBoleto.Add("protesto", true);
            objDadoIndividualBoleto.Add("quantidade_dias_protesto", protesto.DiasAplicar);
            objDadoBoleto.Add("protesto", objDadoIndividualBoleto);
        }

        /// <summary>
        /// Adds negativacao only when ProtestoNegativacao is Negativar, with the fixed value 2. The
        /// day count comes from the document's DiasProtesto field, not from a message.
        /// </summary>
        private static void PreencherNegativacao(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            var negativacao = new JsonObject();
            if (documentoCobranca.ProtestoNegativacao != TipoProtestoNegativacaoEnum.Negativar) return;

            int tipo = 2;
            negativacao.Add("negativacao", tipo);
            negativacao.Add("quantidade_dias_negativacao", documentoCobranca.DiasProtesto);
            objDadoBoleto.Add("negativacao", negativacao);
        }

        /// <summary>
        /// The beneficiary is identified only by the agency, account and digit string from
        /// ObterIdBeneficiario.
        /// </summary>
        private static void PreencherBeneficiario(DocumentoCobranca documentoCobranca, JsonObject objCorpo)
        {
            var objDadoBeneficiario = new JsonObject
            {
                {
                    "id_beneficiario", ObterIdBeneficiario(documentoCobranca)
                }
            };

            objCorpo.Add("beneficiario", objDadoBeneficiario);
        }

        /// <summary>
        /// Builds pagador. The person type is F for Cpf and J for every other inscription type, and
        /// the document number is zero-padded to 11 or 14 digits to match. nome_fantasia, a copy of
        /// the name, is added only for Cnpj. Address parts are upper-cased, stripped and cut to the
        /// lengths shown, and the street is cut to 45 characters before accents are removed.
        /// </summary>
        private void PreencherDadosPagador(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            var objPagador = new JsonObject();
            var objDadoPessoa = new JsonObject
            {
                {
                    "nome_pessoa", documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(50)
                }
            };

            var objDadosPessoa = new JsonObject
            {
                {
                    "codigo_tipo_pessoa",
                    (int)documentoCobranca.Sacado.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ? "F" : "J"
                },
                {
                    (int)documentoCobranca.Sacado.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf
                        ? "numero_cadastro_pessoa_fisica"
                        : "numero_cadastro_nacional_pessoa_juridica",
                    (int)documentoCobranca.Sacado.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf
                        ? documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos()?.PadLeft(11, '0')
                        : documentoCobranca.Sacado?.CnpjCpf?.RemovaSimbolos()?.PadLeft(14, '0')
                }
            };

            objDadoPessoa.Add("tipo_pessoa", objDadosPessoa);

            if (documentoCobranca.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj)
            {
                objDadoPessoa.Add("nome_fantasia", 
                    documentoCobranca.Sacado.Nome?.EmMaiusculo().RemovaSimbolos().MaxLength(50));
            }

            objPagador.Add("pessoa", objDadoPessoa);

            var objEndereco = new JsonObject
            {
                {
                    "nome_logradouro",
                    ObterEnderecoPagador(documentoCobranca).MaxLength(45).RemovaSimbolos().RemoverAcentos()
                },
                {
                    "nome_bairro",
                    documentoCobranca.Sacado.BairroDoFavorecido?.EmMaiusculo().RemovaSimbolos().MaxLength(15)
                        .RemovaSimbolos().RemoverAcentos()
                },
                {
                    "nome_cidade",
                    documentoCobranca.Sacado.Cidade?.EmMaiusculo().RemovaSimbolos().MaxLength(20).RemovaSimbolos()
                        .RemoverAcentos()
                },
                {
                    "sigla_UF",
                    documentoCobranca.Sacado.Uf?.EmMaiusculo().RemovaSimbolos().MaxLength(2)
                        .RemoverAcentos()
                }
            };

            // The CEP is zero-padded and held to eight characters; a null CEP sends null.
            objEndereco.Add("numero_CEP",
                documentoCobranca.Sacado.Cep?.RemovaSimbolos().PadLeft(8, '0').MaxLength(8));
            objPagador.Add("endereco", objEndereco);

            objDadoBoleto.Add("pagador", objPagador);
        }

        /// <summary>
        /// Joins the payer's address parts. string.Concat treats null parts as empty. The result is
        /// trimmed, upper-cased and passed through RemovaSimbolos as a whole, separators included.
        /// </summary>
        private static string ObterEnderecoPagador(DocumentoCobranca documento)
        {
            var endereco = string.Concat(new string[] {
                documento.Sacado.TipoDeEndereco?.RemoverAcentos(), " ",
                documento.Sacado?.Endereco?.RemoverAcentos(), ", ",
                documento.Sacado.NumeroDoEndereco?.RemoverAcentos(), " - ",
                documento.Sacado.ComplementoDoEndereco?.RemoverAcentos()
            }).Trim();

            endereco = endereco.TrimStart().EmMaiusculo().RemovaSimbolos();

            return endereco;
        }

        /// <summary>
        /// Adds sacador_avalista only when the guarantor has a name, and SacadorAvalista itself
        /// must be non-null for that check. tipo_pessoa is included only when CnpjCpf is present
        /// and endereco only when a street is present, so a name alone sends just
        /// pessoa.nome_pessoa.
        /// </summary>
        private static void PreencherDadosSacadorAvalista(DocumentoCobranca documentoCobranca, JsonObject objDadoBoleto)
        {
            var objSacadorAvalista = new JsonObject();
            if (string.IsNullOrEmpty(documentoCobranca.SacadorAvalista.Nome)) return;

            var objPessoa = new JsonObject
            {
                {
                    "nome_pessoa", documentoCobranca.SacadorAvalista?.Nome?
                        .EmMaiusculo()
                        .RemovaSimbolos()
                        .MaxLength(50)
                }
            };

            var objDadosPessoa = new JsonObject();
            if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.CnpjCpf))
            {
                objDadosPessoa.Add("codigo_tipo_pessoa",
                    (int)documentoCobranca.SacadorAvalista.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ? "F" : "J");
                objDadosPessoa.Add(
                    (int)documentoCobranca.SacadorAvalista.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf
                        ? "numero_cadastro_pessoa_fisica"
                        : "numero_cadastro_nacional_pessoa_juridica",
                    (int)documentoCobranca.SacadorAvalista.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf
                        ? documentoCobranca.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.PadLeft(11, '0')
                        : documentoCobranca.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.PadLeft(14, '0')
                );
                objPessoa.Add("tipo_pessoa", objDadosPessoa);
            }
            objSacadorAvalista.Add("pessoa", objPessoa);

            var objEndereco = new JsonObject();
            if (!string.IsNullOrEmpty(documentoCobranca.SacadorAvalista?.Endereco))
            {
                objEndereco.Add("nome_logradouro",
                    documentoCobranca.SacadorAvalista?.Endereco?.EmMaiusculo().RemovaSimbolos()
                        .MaxLength(40).RemovaSimbolos());
                objEndereco.Add("nome_bairro",
                    documentoCobranca.SacadorAvalista?.BairroDoFavorecido?.EmMaiusculo()
                        .RemovaSimbolos()
                        .MaxLength(15)
                        .RemovaSimbolos());
                objEndereco.Add("nome_cidade",
                    documentoCobranca.SacadorAvalista?.Cidade?.EmMaiusculo().RemovaSimbolos()
                        .MaxLength(20).RemovaSimbolos());
                objEndereco.Add("sigla_UF",
                    documentoCobranca.SacadorAvalista?.Uf?.EmMaiusculo()
                        .RemovaSimbolos()
                        .MaxLength(2));
                objSacadorAvalista.Add("endereco", objEndereco);
            }

            objDadoBoleto.Add("sacador_avalista", objSacadorAvalista);
        }

        /// <summary>
        /// Prefers DigitoVerificadorDaConta when it has non-blank text. Otherwise it takes the part
        /// after the first hyphen of the account number, so 12345-6 gives 6. With neither, it
        /// returns the stored digit as it is, or an empty string when that digit is null.
        /// </summary>
        private static string ObterDigitoVerificadorContaBeneficiario(DocumentoCobranca documentoCobranca)
        {
            string dac = documentoCobranca.ContaCorrenteCedente.DigitoVerificadorDaConta ?? "";
            if (!string.IsNullOrEmpty(dac.Trim())) return dac;

            var partesDaConta = documentoCobranca.ContaCorrenteCedente?.NumeroDaConta?.Split(new[] { '-' });
            decimal? quantidadePartesDaConta = partesDaConta?.Length;
            var pedacoOsDigitos = decimal.One;
            if (quantidadePartesDaConta > pedacoOsDigitos) dac = partesDaConta[1];
            return dac;
        }

        /// <summary>
        /// Concatenates the 4-digit agency, the 7-digit account (each without its hyphen suffix)
        /// and the account digit. Example: agency 1234 and account 12345-6 with no stored digit
        /// give 1234 + 0012345 + 6 = 123400123456. Unlike ObterNumeroTituloCliente, nothing is
        /// truncated here, and a null account becomes seven zeros.
        /// </summary>
        private static string ObterIdBeneficiario(DocumentoCobranca documentoCobranca)
        {
            var agencia = documentoCobranca.ContaCorrenteCedente.NumeroDaAgencia?.Split(new[] { '-' })[0].PadLeft(4, '0');
            var conta = documentoCobranca.ContaCorrenteCedente.NumeroDaConta?.Split(new[] { '-' })[0].PadLeft(7, '0') ?? "0".PadLeft(7, '0');

            var digitoVerificador = ObterDigitoVerificadorContaBeneficiario(documentoCobranca);

            return agencia + conta + digitoVerificador;
        }

        /// <summary>
        /// Returns TipoDocumento when it is one of the table keys. For an unknown or null type,
        /// FirstOrDefault yields a default pair whose Key is null, so 99 is sent.
        /// </summary>
        private string ObterEspecieTitulo(DocumentoCobranca documentoCobranca)
        {
            return _listaEspecieTitulo
                .FirstOrDefault(x => x.Key == documentoCobranca.TipoDocumento)
                .Key?.Trim() ?? "99";
        }

        /// <summary>
        /// Returns the shared RegistroOnlineCobranca unchanged without reading the argument,
        /// because the processing methods already wrote their results into its documents.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// This API has no accreditation step, so this method always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// Builds the error object for boleto queries. When the body parses and has a mensagem, it
        /// is returned untouched, keeping the bank's own codigo. Otherwise codigo becomes the HTTP
        /// status, such as 404, and mensagem the transport error; with an empty body,
        /// StatusDescription is used when ErrorMessage is null.
        /// </summary>
        internal static RetornoErroItauApiV20Bc ConverterErroConsulta(IRestResponse restResponse)
        {
            var erroConsulta = new RetornoErroItauApiV20Bc();
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                erroConsulta = new JsonDeserializer().Deserialize<RetornoErroItauApiV20Bc>(restResponse);

                if (!string.IsNullOrEmpty(erroConsulta.mensagem)) return erroConsulta;
                erroConsulta.codigo = ((int)restResponse.StatusCode).To<int>().ToString();
                erroConsulta.mensagem = restResponse.ErrorMessage;
                return erroConsulta;
            }

            erroConsulta.codigo = ((int)restResponse.StatusCode).To<int>().ToString();
            erroConsulta.mensagem = restResponse.ErrorMessage ?? restResponse.StatusDescription;
            return erroConsulta;
        }

        /// <summary>
        /// Same logic as ConverterErroConsulta, applied to registration and alteration replies.
        /// </summary>
        internal static RetornoErroItauApiV20Bc ConverterErro(IRestResponse restResponse)
        {
            var erro = new RetornoErroItauApiV20Bc();
            if (!string.IsNullOrEmpty(restResponse.Content))
            {
                erro = new JsonDeserializer().Deserialize<RetornoErroItauApiV20Bc>(restResponse);

                if (!string.IsNullOrEmpty(erro.mensagem)) return erro;
                erro.codigo = ((int)restResponse.StatusCode).To<int>().ToString();
                erro.mensagem = restResponse.ErrorMessage;
                return erro;
            }

            erro.codigo = ((int)restResponse.StatusCode).To<int>().ToString();
            erro.mensagem = restResponse.ErrorMessage ?? restResponse.StatusDescription;
            return erro;
        }
    }
}
