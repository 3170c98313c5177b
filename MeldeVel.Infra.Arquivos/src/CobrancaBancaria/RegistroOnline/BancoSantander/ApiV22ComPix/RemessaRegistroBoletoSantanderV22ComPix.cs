/*
 * Registers Santander boletos, with optional PIX key, and queries them through a ticket-based SOAP
 * service, processing each document of RegistroOnlineCobranca in turn. For each document it builds
 * a list of key/value entry elements and wraps them in a ticket request envelope. It trades that
 * for a ticket, then posts the same entries and copies the bank's reply onto the document.
 * ComunicadorWebService is one shared, mutable client, so PreencherDadosParaComunicacao must run
 * before every call: first with the token URI, then with the registration URI. A failed ticket
 * skips the document after its errors have been recorded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV22ComPix.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV22ComPix
{
    public class RemessaRegistroBoletoSantanderV22ComPix : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Envelope namespace; _impl qualifies the skeleton's create element and _implticket
        /// qualifies the ticket request's create element inside Body.
        /// </summary>
        private readonly XNamespace _soapenv = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly XNamespace _implticket = "http://impl.webservice.dl.app.bsbr.altec.com/";
        private readonly XNamespace _impl = "http://impl.webservice.v5.ymb.app.bsbr.altec.com/";

        /// <summary>
        /// Maps the document's TipoDocumento code to the species code sent for non-240 layouts;
        /// codes missing here are sent as 99 by ObterEspeciaDeDocumento.
        /// </summary>
        private readonly Dictionary<string, string> _especieDocumentoCnab400DePara = new Dictionary<string, string>
        {
            { "01", "02" },
            { "02", "12" },
            { "03", "20" },
            { "05", "17" },
            { "06", "04" },
            { "07", "99" },
            { "08", "32" },
            { "19", "31" }
        };

        private Dictionary<string, string> _especieDocumentoCnab400 =
            new Dictionary<string, string>
            {
                { "01", "DUPLICATA MERCANTIL" },
                { "02", "NOTA PROMISSÓRIA"},
                { "03", "APÓLICE OU NOTA DE SEGURO" },
                { "05", "RECIBO            " },
                { "06", "DUPLICATA DE SERVIÇO" },
                { "07", "LETRA DE CÂMBIO    " },
                { "08", "BDP – BOLETO DE PROPOSTA" },
                { "19", "BCC - BOLETO CARTÃO DE CRÉDITO" }
            };

        /// <summary>
        /// Only the communicator and API descriptor are fixed here; URIs, keys, certificate and
        /// token are set on the communicator per request.
        /// </summary>
        public RemessaRegistroBoletoSantanderV22ComPix()
        {
            ComunicadorWebService = new RegistroBoletoOnlineSantanderComunicadorV22ComPix();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineSantanderApiV22ComPix();
        }

        /// <summary>
        /// Preview is only available for registration, showing the entry list that would be sent;
        /// any other process throws through VisualizacaoDeJson.
        /// </summary>
        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    return ObterXmlApi(documento);
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(ProcessoWebService, RegistroOnlineCobranca.CodigoApi);
            }
        }

        /// <summary>
        /// Both branches run per document: build entries, wrap them in a ticket envelope, get a
        /// ticket, repoint the communicator to WsUriRegistro, then post. Documents whose ticket
        /// fails keep the errors written by RetornoTiketOk and are skipped. The same list, mutated,
        /// is returned.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    {
                        List<DocumentoCobranca> documentoCobrancas = RegistroOnlineCobranca.DocumentosDeCobranca;
                        foreach (DocumentoCobranca documentoCobranca in documentoCobrancas)
                        {
                            object objCorpo = ObterXmlApi(documentoCobranca);
                            // The cast holds because ObterXmlApi always returns a List<XElement>;
                            // the resulting envelope is what gets stored on the document when the
                            // bank rejects it.
                            XDocument xmlAnexaNoHistorico = CriarTicket(((List<XElement>)objCorpo).ToArray());

                            if (!TiketObtido(documentoCobranca, objCorpo, xmlAnexaNoHistorico))
                                continue;

                            documentoCobranca.JsonEnviadoNaApi = objCorpo?.ToString();

                            // Must follow TiketObtido, which left the communicator pointed at the
                            // token URI.
                            PreencherDadosParaComunicacao(documentoCobranca, RegistroOnlineCobranca.WsUriRegistro);

                            RegistrarBoleto(objCorpo, documentoCobranca, xmlAnexaNoHistorico);
                        }
                        return documentoCobrancas;
                    }
                case EnumTipoProcessoWebService.ConsultarBoleto:
                    {
                        List<DocumentoCobranca> documentoCobrancas = RegistroOnlineCobranca.DocumentosDeCobranca;
                        foreach (DocumentoCobranca documentoCobranca in documentoCobrancas)
                        {
                            // Queries send only the bank and convenio entries, through the same
                            // registration URI.
                            object objCorpo = ObterXmlConsultaApi(documentoCobranca);
                            XDocument xmlAnexaNoHistorico = CriarTicket(((List<XElement>)objCorpo).ToArray());

                            if (!TiketObtido(documentoCobranca, objCorpo, xmlAnexaNoHistorico))
                                continue;

                            PreencherDadosParaComunicacao(documentoCobranca, RegistroOnlineCobranca.WsUriRegistro);

                            ConsultarBoleto(objCorpo, documentoCobranca, xmlAnexaNoHistorico);
                        }
                        return documentoCobrancas;
                    }
                default:
                    throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// In simulation no request is made and the configured token is reused; otherwise the
        /// communicator is pointed at the token URI and asked for a ticket using the entry list.
        /// </summary>
        private bool TiketObtido(DocumentoCobranca documentoCobranca, object objCorpo, XDocument xmlAnexaNoHistorico)
        {
            if (RegistroOnlineCobranca.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Simulacao)
            {
                ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
                return true;
            }

            PreencherDadosParaComunicacao(documentoCobranca, RegistroOnlineCobrancaApi.UriToken);

            object resposta = ComunicadorWebService.ObterToken(objCorpo);
            return RetornoTiketOk(documentoCobranca, resposta, xmlAnexaNoHistorico);
        }

        /// <summary>
        /// Only a ticket reply counts as success, and its Tiket becomes the communicator token for
        /// the next request; any other reply is recorded on the document as a failed registration.
        /// </summary>
        private bool RetornoTiketOk(DocumentoCobranca documentoCobranca, object resposta, XDocument xmlAnexaNoHistorico)
        {
            if (resposta is RetornoTiketSantanderApiV22ComPix retornoTiketSantanderApi)
            {
                ComunicadorWebService.Token = retornoTiketSantanderApi.Tiket;
                return true;
            }

            PreencherDadosDaResposta(documentoCobranca, resposta, xmlAnexaNoHistorico);
            return false;
        }

        private object ObterXmlConsultaApi(DocumentoCobranca documento)
        {
            List<XElement> dados = new List<XElement>();
            dados.Add(SerializarEntry("CONVENIO.COD-BANCO", RegistroOnlineCobrancaApi.BancoCodigo));
            dados.Add(SerializarEntry("CONVENIO.COD-CONVENIO", documento.CodigoConvenio));
            return dados;
        }

        /// <summary>
        /// Entry order is the order of the Add calls below; the helper methods append their entries
        /// only when matching messages or data exist, so optional keys may be absent.
        /// </summary>
        private object ObterXmlApi(DocumentoCobranca doc)
        {
            List<XElement> dados = new List<XElement>();
            dados.Add(SerializarEntry("CONVENIO.COD-BANCO", RegistroOnlineCobrancaApi.BancoCodigo));
            dados.Add(SerializarEntry("CONVENIO.COD-CONVENIO", doc.CodigoConvenio));
            dados.Add(SerializarEntry("PAGADOR.TP-DOC", ObterTipoDocumento(doc.Sacado.TipoDeInscricao)));
            dados.Add(SerializarEntry("PAGADOR.NUM-DOC", doc.Sacado.CnpjCpf.RemovaSimbolos()));
            // Name and address fields are stripped of accents, upper-cased and cut to 40, 40, 30
            // and 20 characters respectively.
            dados.Add(SerializarEntry("PAGADOR.NOME", doc.Sacado.Nome.RemoverAcentos().EmMaiusculo().MaxLength(40)));
            dados.Add(SerializarEntry("PAGADOR.ENDER", doc.Sacado.Endereco.RemoverAcentos().EmMaiusculo().MaxLength(40)));
            dados.Add(SerializarEntry("PAGADOR.BAIRRO", doc.Sacado.BairroDoFavorecido.RemoverAcentos().EmMaiusculo().MaxLength(30)));
            dados.Add(SerializarEntry("PAGADOR.CIDADE", doc.Sacado.Cidade.RemoverAcentos().EmMaiusculo().MaxLength(20)));
            dados.Add(SerializarEntry("PAGADOR.UF", doc.Sacado.Uf.RemoverAcentos().EmMaiusculo()));
            // CEP and SEU-NUMERO are left-padded with zeros to 8 and 15 characters, e.g. control
            // number "123" becomes "000000000000123".
            dados.Add(SerializarEntry("PAGADOR.CEP", doc.Sacado.Cep.RemovaSimbolos().PadLeft(8, '0')));
            dados.Add(SerializarEntry("TITULO.NOSSO-NUMERO", ObterNossoNumero(doc)));
            dados.Add(SerializarEntry("TITULO.SEU-NUMERO", doc.NumeroControle.RemovaSimbolos().PadLeft(15, '0')));
            dados.Add(SerializarEntry("TITULO.DT-VENCTO", doc.DataVencimento.ToString("ddMMyyyy")));
            dados.Add(SerializarEntry("TITULO.DT-EMISSAO", doc.DataDocumento.ToString("ddMMyyyy")));
            dados.Add(SerializarEntry("TITULO.ESPECIE", ObterEspeciaDeDocumento(doc)));
            // F2 fixes two decimal places before RemovaSimbolos is applied to the text; the same
            // pattern is used for abatement, discounts, interest and fine.
            dados.Add(SerializarEntry("TITULO.VL-NOMINAL", doc.ValorDocumento.ToString("F2").RemovaSimbolos()));

            PreencherInstrucaoMulta(doc, dados);

            PreencherInstrucaoJuros(doc, dados);

            PreencherInstrucaoDescontos(doc, dados);

            dados.Add(SerializarEntry("TITULO.VL-ABATIMENTO", doc.ValorAbatimento.ToString("F2").RemovaSimbolos()));

            PreencherInstrucaoProtesto(doc, dados);

            PreencherDiasBaixaDevolucao(doc, dados);

            dados.Add(SerializarEntry("TITULO.TP-PAGAMENTO", "1"));

            PreencherDadosSacadorAvalista(dados, doc);

            int tipoChavePix = ObterTipoChavePix(doc);
            // When the mapped type is 0, neither PIX entry is sent; otherwise the key is cut to 77
            // characters.
            if (tipoChavePix != 0)
            {
                dados.Add(SerializarEntry("TITULO.TIPO-CHAVE-DICT", tipoChavePix));
                dados.Add(SerializarEntry("TITULO.COD-CHAVE-DICT", doc.ChavePix.MaxLength(77)));
            }

            PreencherOutrasMensagens(dados, doc);

            return dados;
        }

        /// <summary>
        /// Maps the document's PIX key type 1 to 5 to the bank's constants; key type 3 is split by
        /// length, and any other value yields NaoInformado.
        /// </summary>
        private int ObterTipoChavePix(DocumentoCobranca doc)
        {
            switch (doc.TipoChavePix)
            {
                case 1:
                    return TipoDeChavePixApiSantander.Celular;
                case 2:
                    return TipoDeChavePixApiSantander.Email;
                case 3:
                    // A key of length 11 or less is sent as CPF, a longer one as CNPJ.
                    return doc.ChavePix.Length > 11 ? TipoDeChavePixApiSantander.Cnpj : TipoDeChavePixApiSantander.Cpf;
                case 4:
                case 5:
                    return TipoDeChavePixApiSantander.ChaveAleatoria;
                default:
                    return TipoDeChavePixApiSantander.NaoInformado;
            }
        }

        /// <summary>
        /// For layouts whose code contains "240", TipoDocumento is sent as a number, e.g. "06"
        /// becomes "6". Otherwise it goes through the mapping table first, e.g. "01" maps to "02"
        /// and is sent as "2", while an unmapped "09" is sent as "99".
        /// </summary>
        private string ObterEspeciaDeDocumento(DocumentoCobranca doc)
        {
            bool gerarNoModelo240 = this.RegistroOnlineCobranca.LayoutCodigo.Contains("240");
            if (gerarNoModelo240)
                return doc.TipoDocumento.To<int>().ToString();

            var especieDocumento =
                 _especieDocumentoCnab400DePara.FirstOrDefault(x => x.Key == doc.TipoDocumento);

            return (especieDocumento.Value ?? "99").To<int>().ToString();
        }

        /// <summary>
        /// Sends the document's number without symbols, padded to 13 digits, e.g. "1234" becomes
        /// "0000000001234". When the bank issues the boleto or generates the number, 13 zeros are
        /// sent instead.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca doc)
        {
            string nossoNumero = doc.NossoNumero.RemovaSimbolos();

            if (doc.BancoEmiteBoleto || doc.BancoGeraNossoNumero)
                nossoNumero = decimal.Zero.ToString(CultureInfo.InvariantCulture);

            return nossoNumero.PadLeft(13, '0');
        }

        /// <summary>
        /// MENSAGEM is always present: a "-" placeholder when no Outras message targets Boleto or
        /// BoletoERemessa, otherwise only the first such message, cut to 100 characters and
        /// upper-cased.
        /// </summary>
        private void PreencherOutrasMensagens(List<XElement> dados, DocumentoCobranca doc)
        {
            List<TipoMensagemEnum> tiposDeMensagens = new List<TipoMensagemEnum>()
            {
                TipoMensagemEnum.Outras
            };

            List<DestinoMensagenEnum> destinoMensagen = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.Boleto,
                DestinoMensagenEnum.BoletoERemessa
            };

            var mensagensDoDocumento = doc.Mensagens
                .Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagen.Contains(x.DestinoEnum))
                .ToList();

            if (!mensagensDoDocumento.Any())
            {
                dados.Add(SerializarEntry("MENSAGEM", "-"));
                return;
            }

            var mensagem = mensagensDoDocumento.FirstOrDefault();
            dados.Add(SerializarEntry("MENSAGEM", mensagem?.Descricao.MaxLength(100).EmMaiusculo()));
        }

        /// <summary>
        /// Without a guarantor name nothing is sent, even if a document number exists; with a name
        /// but no number, only the name is sent.
        /// </summary>
        private void PreencherDadosSacadorAvalista(List<XElement> dados, DocumentoCobranca doc)
        {
            var sacadorAvalista = doc.SacadorAvalista;
            var sacadorAvalistaEstaPreenchido = !string.IsNullOrEmpty(sacadorAvalista.Nome);

            if (!sacadorAvalistaEstaPreenchido)
                return;

            var sacadorAvalistaPossuiDocumento = !string.IsNullOrEmpty(sacadorAvalista.CnpjCpf);
            if (sacadorAvalistaPossuiDocumento)
            {
                dados.Add(SerializarEntry("TITULO.TP-DOC-AVALISTA", ObterTipoDocumento(sacadorAvalista.TipoDeInscricao)));
                // The guarantor's number is padded to 14 digits, unlike the payer's, which is sent
                // unpadded.
                dados.Add(SerializarEntry("TITULO.NUM-DOC-AVALISTA", sacadorAvalista.CnpjCpf?.RemovaSimbolos()?.PadLeft(14, '0')));
            }

            dados.Add(SerializarEntry("TITULO.NOME-AVALISTA", sacadorAvalista.Nome?.RemoverAcentos()?.EmMaiusculo()));
        }

        private void PreencherDiasBaixaDevolucao(DocumentoCobranca doc, List<XElement> dados)
        {
            dados.Add(SerializarEntry("TITULO.QT-DIAS-BAIXA", doc.DiasParaBaixaDevolucao));
        }

        /// <summary>
        /// Uses only the first protest message aimed at Remessa or BoletoERemessa; its days are
        /// formatted to two digits, e.g. 5 becomes "05".
        /// </summary>
        private void PreencherInstrucaoProtesto(DocumentoCobranca doc, List<XElement> dados)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemProtesto = doc.Mensagens
                .FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(f.DestinoEnum));

            if (mensagemProtesto == null)
                return;

            dados.Add(SerializarEntry("TITULO.TP-PROTESTO", mensagemProtesto.CodigoInstrucao));
            dados.Add(SerializarEntry("TITULO.QT-DIAS-PROTESTO", mensagemProtesto.DiasAplicar.ToString("00")));
        }

        /// <summary>
        /// Discount messages aimed at Remessa or BoletoERemessa are ordered by Codigo, and at most
        /// three are sent. Only the first gets TP-DESC, always set to DescontoValor, and any beyond
        /// the third are ignored.
        /// </summary>
        private void PreencherInstrucaoDescontos(DocumentoCobranca doc, List<XElement> dados)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagensDeDesconto = doc.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum))
                .OrderBy(x => x.Codigo)
                .ToList();

            if (!mensagensDeDesconto.Any())
                return;

            var descontoUm = mensagensDeDesconto.FirstOrDefault();
            if (descontoUm == null)
                return;

            dados.Add(SerializarEntry("TITULO.TP-DESC", TipoDescontoGenericoEnum.DescontoValor.To<int>().ToString()));
            dados.Add(SerializarEntry("TITULO.VL-DESC", descontoUm.Valor.ToString("F2").RemovaSimbolos()));
            dados.Add(SerializarEntry("TITULO.DT-LIMI-DESC", descontoUm.Data.ToString("ddMMyyyy")));

            var descontoDois = mensagensDeDesconto.Skip(1).FirstOrDefault();
            if (descontoDois == null)
                return;

            dados.Add(SerializarEntry("TITULO.VL-DESC2", descontoDois.Valor.ToString("F2").RemovaSimbolos()));
            dados.Add(SerializarEntry("TITULO.DT-LIMI-DESC2", descontoDois.Data.ToString("ddMMyyyy")));

            var descontoTres = mensagensDeDesconto.Skip(2).FirstOrDefault();
            if (descontoTres == null)
                return;

            dados.Add(SerializarEntry("TITULO.VL-DESC3", descontoTres.Valor.ToString("F2").RemovaSimbolos()));
            dados.Add(SerializarEntry("TITULO.DT-LIMI-DESC3", descontoTres.Data.ToString("ddMMyyyy")));
        }

        /// <summary>
        /// Only the first interest message is used. When its CodigoInstrucao is 1, the percentage
        /// is multiplied by 30 before formatting, e.g. 0.10 becomes 3.00; otherwise it is sent as
        /// given.
        /// </summary>
        private void PreencherInstrucaoJuros(DocumentoCobranca doc, List<XElement> dados)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemDeJuros = doc.Mensagens
                .FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(f.DestinoEnum));

            if (mensagemDeJuros == null)
                return;

            var percentual = mensagemDeJuros.CodigoInstrucao.To<int>() == 1
                ? mensagemDeJuros.Percentual * 30
                : mensagemDeJuros.Percentual;

            dados.Add(SerializarEntry("TITULO.PC-JURO", percentual.ToString("F2").RemovaSimbolos()));
        }

        /// <summary>
        /// Only the first fine message is used, sending its percentage and its DiasAplicar
        /// unformatted.
        /// </summary>
        private void PreencherInstrucaoMulta(DocumentoCobranca doc, List<XElement> dados)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemDeMulta = doc.Mensagens
                .FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(f.DestinoEnum));

            if (mensagemDeMulta == null)
                return;

            dados.Add(SerializarEntry("TITULO.PC-MULTA", mensagemDeMulta.Percentual.ToString("F2").RemovaSimbolos()));
            dados.Add(SerializarEntry("TITULO.QT-DIAS-MULTA", mensagemDeMulta.DiasAplicar));
        }

        /// <summary>
        /// CNPJ maps to "02"; every other inscription type, CPF included, maps to "01".
        /// </summary>
        private static string ObterTipoDocumento(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            return tipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj ? "02" : "01";
        }

        /// <summary>
        /// Produces
        /// &lt;entry&gt;&lt;key&gt;…&lt;/key&gt;&lt;value&gt;…&lt;/value&gt;&lt;/entry&gt;; a null
        /// value gives an empty value element rather than omitting the entry.
        /// </summary>
        private XElement SerializarEntry(string key, object value)
        {
            return new XElement(
                "entry",
                new XElement("key", key),
                new XElement("value", value));
        }

        /// <summary>
        /// Returns an error text instead of throwing, so callers receive it as a normal result.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            return "Erro: Teste de comunicação não implementado para esse banco!";
        }

        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca, XDocument xmlAnexaNoHistorico)
        {
            // Registration passes "1" as the third argument where the query passes null; both post
            // the same entry list and share response handling.
            object resposta = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, "1");
            PreencherDadosDaResposta(documentoCobranca, resposta, xmlAnexaNoHistorico);
        }

        private void ConsultarBoleto(object objCorpo, DocumentoCobranca documentoCobranca, XDocument xmlAnexaNoHistorico)
        {
            object resposta = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, null);
            PreencherDadosDaResposta(documentoCobranca, resposta, xmlAnexaNoHistorico);
        }

        /// <summary>
        /// A title reply always sets StatusRegistro; only a confirmed status copies nossa número,
        /// barcode, digitable line and PIX data. Rejections replace ErrosRegistro and store the
        /// ticket envelope in JsonEnviadoNaApi for history. Unknown replies append to the existing
        /// ErrosRegistro instead of replacing it.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object resposta, XDocument xmlAnexaNoHistorico)
        {
            switch (resposta)
            {
                case RetornoTituloSantanderApiV22ComPix retornoCadastroSantanderApi:
                    documentoCobranca.StatusRegistro = retornoCadastroSantanderApi.StatusDeBoleto;
                    if (retornoCadastroSantanderApi.StatusDeBoleto == StatusDeBoletoEnum.Confirmado)
                    {
                        documentoCobranca.NossoNumero = retornoCadastroSantanderApi.NossoNumero;
                        documentoCobranca.CodigoDeBarras = retornoCadastroSantanderApi.CodigoBarras;
                        documentoCobranca.LinhaDigitavel = retornoCadastroSantanderApi.LinhaDigitavel;
                        documentoCobranca.QrCodePix = retornoCadastroSantanderApi.Qrcode;
                        documentoCobranca.LinkUrlPix = retornoCadastroSantanderApi.UrlPix;
                    }
                    else
                    {
                        documentoCobranca.ErrosRegistro = retornoCadastroSantanderApi.DescricaoErro.ToList();
                        documentoCobranca.JsonEnviadoNaApi = xmlAnexaNoHistorico.ToString();
                    }
                    break;
                case RetornoErroSantanderApiV22ComPix erroPadronizado:
                    documentoCobranca.ErrosRegistro = new List<string> { $"{erroPadronizado.Codigo} - {erroPadronizado.MensagemErro}" };
                    documentoCobranca.JsonEnviadoNaApi = xmlAnexaNoHistorico.ToString();
                    break;
                default:
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());
                    documentoCobranca.JsonEnviadoNaApi = xmlAnexaNoHistorico.ToString();
                    break;
            }
        }

        /// <summary>
        /// Called before every request because the communicator is shared. The second key is
        /// today's date as ddMMyyyy, the third is "P" or "T", and outside production the identifier
        /// gets a "TST" prefix.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca, string urlComunicacao)
        {
            ComunicadorWebService.WsBaseUri = urlComunicacao;
            ComunicadorWebService.ChaveAutenticacao1 = this.RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = DateTime.Today.ToString("ddMMyyyy");
            ComunicadorWebService.ChaveAutenticacao3 = this.RegistroOnlineCobranca.TipoDeAmbiente.UsaDadosDeProducao() ? "P" : "T";
            ComunicadorWebService.Identificador = this.RegistroOnlineCobranca.TipoDeAmbiente.UsaDadosDeProducao() ?
                        documentoCobranca.NumeroControle :
                        "TST" + documentoCobranca.NumeroControle;

            // The explicit cast throws if the configured certificate is some other type.
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)this.RegistroOnlineCobranca.Certificado;
        }

        /// <summary>
        /// Results live on the documents themselves, so the response object is ignored and the same
        /// registration object is returned.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return this.RegistroOnlineCobranca;
        }

        /// <summary>
        /// Builds only the envelope skeleton; CriarTicket places the actual request inside Body.
        /// </summary>
        private XDocument CriarSoapRequest()
        {
            var xml =
                new XDocument(
                    new XDeclaration("1.0", "UTF-8", "no"),
                    new XElement(_soapenv + "Envelope",
                        new XAttribute(XNamespace.Xmlns + "soapenv", _soapenv),
                        new XAttribute(XNamespace.Xmlns + "impl", _impl),
                        new XElement(_soapenv + "Header"),
                        new XElement(_soapenv + "Body"),
                        new XElement(_impl + "create")
                    )
                );

            return xml;
        }

        /// <summary>
        /// Wraps the entry elements into a TicketRequest with expiracao 100 and sistema "YMB" under
        /// Body; if Body were not found, nothing would be added and the bare skeleton would be
        /// returned.
        /// </summary>
        private XDocument CriarTicket(XElement[] dados)
        {
            XDocument xmlTiket = CriarSoapRequest();
            var bodyTiket = xmlTiket.Root?.Element(_soapenv + "Body");
            bodyTiket?.Add(new XElement(_implticket + "create",
                new XElement("TicketRequest",
                    new XElement("dados", dados),
                    new XElement("expiracao", 100),
                    new XElement("sistema", "YMB")
                )
            ));
            return xmlTiket;
        }

        /// <summary>
        /// This API has no accreditation step, so the call always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("Api não possuir credecimento!");
        }
    }
}
