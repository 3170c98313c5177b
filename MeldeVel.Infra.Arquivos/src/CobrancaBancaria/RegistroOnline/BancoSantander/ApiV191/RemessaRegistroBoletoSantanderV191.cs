/*
 * Registers boletos with the Santander V191 service one charge document at a time. For each
 * document, ObterXmlApi builds a list of key/value "entry" elements covering payer, title, fees,
 * discounts, protest, guarantor and message data. The same body is first posted to the token
 * endpoint to obtain a ticket, then posted to the registration endpoint, and the reply is mapped
 * back onto the document. One ComunicadorWebService instance is shared by every document.
 * PreencherDadosParaComunicacao rewrites its URI, keys, identifier and certificate before each
 * call, and the ticket sets its Token, so the order fill-for-token, get ticket,
 * refill-for-registration, post must be kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV191.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using Method = RestSharp.Method;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV191
{
    public class RemessaRegistroBoletoSantanderV191 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Maps CNAB 400 species codes to descriptions, some padded with trailing spaces.
        /// </summary>
        private Dictionary<string, string> _especieDocumentoCnab400 = new Dictionary<string, string>
        {
            {"01", "DUPLICATA MERCANTIL"},
            {"02", "NOTA PROMISSÓRIA"},
            {"03", "APÓLICE OU NOTA DE SEGURO"},
            {"05", "RECIBO            "},
            {"06", "DUPLICATA DE SERVIÇO"},
            {"07", "LETRA DE CÂMBIO    "},
            {"08", "BDP – BOLETO DE PROPOSTA"},
            {"19", "BCC - BOLETO CARTÃO DE CRÉDITO"},

        };
        /// <summary>
        /// Translates a CNAB 400 document type into the species code sent as TITULO.ESPECIE, for
        /// example "06" to "04", which is later sent as "4". Types not listed fall back to "99" in
        /// ObterEspeciaDeDocumento.
        /// </summary>
        private readonly Dictionary<string, string> _especieDocumentoCnab400DePara = new Dictionary<string, string>
        {
            {"01", "02"},
            {"02", "12"},
            {"03", "20"},
            {"05", "17"},
            {"06", "04"},
            {"07", "99"},
            {"08", "32"},
            {"19", "31"},

        };

        /// <summary>
        /// Wires the Santander V191 communicator and API descriptor that the rest of this class
        /// reads through the base properties.
        /// </summary>
        public RemessaRegistroBoletoSantanderV191()
        {
            ComunicadorWebService = new RegistroBoletoOnlineSantanderComunicadorV191();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineSantanderApiV191();
        }

        /// <summary>
        /// Gives a preview of the exact entry list that registration would send, without contacting
        /// the bank. Any process other than RegistroBoleto throws the shared "no preview" error.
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

        protected internal override object ProcessarNoWebService()
        {
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                   return ProcessarRegistro();

                default: throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }
        }

        /// <summary>
        /// Documents are updated in place, and the same collection is returned. A failed ticket
        /// skips only that document; the loop then goes on to the next one.
        /// </summary>
        private object ProcessarRegistro()
        {
            var documentosProcessados = RegistroOnlineCobranca.DocumentosDeCobranca;

            foreach (var doc in documentosProcessados)
            {
                var objCorpo = ObterXmlApi(doc);
                // The body is a List<XElement>, so string.Concat joins each element's XML text.
                // That text is what gets stored as the sent payload, even though the property is
                // named for JSON.
                doc.JsonEnviadoNaApi = objCorpo is IEnumerable<XElement> entradas ? string.Concat(entradas) : objCorpo?.ToString();

                // On failure, RetornoTiketOk has already written the error into the document.
                if (!TiketObtido(doc, objCorpo))
                    continue;

                // This must follow the ticket step, because that step pointed the communicator at
                // the token URI. The call repoints it to the registration URI with freshly filled
                // keys.
                PreencherDadosParaComunicacao(doc, RegistroOnlineCobranca.WsUriRegistro);

                RegistrarBoleto(objCorpo, doc);
            }

            return documentosProcessados;

        }

        /// <summary>
        /// In Simulacao the stored token is reused and no request is made. Otherwise the
        /// communicator is aimed at the token URI and sent the same body that will later be
        /// registered.
        /// </summary>
        private bool TiketObtido(DocumentoCobranca documentoCobranca,object objCorpo)
        {
            if (RegistroOnlineCobranca.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Simulacao)
            {
                ComunicadorWebService.Token = RegistroOnlineCobranca.Token;
                return true;
            }

            PreencherDadosParaComunicacao(documentoCobranca, RegistroOnlineCobrancaApi.UriToken);

            var resposta = ComunicadorWebService.ObterToken(objCorpo);

            return RetornoTiketOk(documentoCobranca, resposta);
        }

        /// <summary>
        /// Only a RetornoTiketSantander counts as success, and its Tiket becomes the token for the
        /// following registration request. Any other reply is recorded as an error: a
        /// RetornoErroSantander, for example, becomes a single "Codigo - MensagemErro" line.
        /// </summary>
        private bool RetornoTiketOk(DocumentoCobranca documentoCobranca, object resposta)
        {
            if (resposta is RetornoTiketSantander retornoToken)
            {
                ComunicadorWebService.Token = retornoToken.Tiket;
                return true;
            }

            PreencherDadosDaResposta(documentoCobranca, resposta);
            return false;
        }


        /// <summary>
        /// Entries are sent in list order. Optional blocks are appended only when matching messages
        /// exist. Name and address are cut to 40 characters, district to 30 and city to 20, after
        /// accents are removed and the text is uppercased. The CEP is left-padded to 8 digits, so
        /// 1310100 becomes 01310100, and SEU-NUMERO is padded to 15. Dates use day, month and
        /// four-digit year with no separators.
        /// </summary>
        private object ObterXmlApi(DocumentoCobranca doc)
        {
            var dadosJson = new List<XElement>
            {
                SerializarEntry("CONVENIO.COD-BANCO", RegistroOnlineCobrancaApi.BancoCodigo),
                SerializarEntry("CONVENIO.COD-CONVENIO", doc.CodigoConvenio),
                SerializarEntry("PAGADOR.TP-DOC", ObterTipoDocumento(doc.Sacado.TipoDeInscricao)),
                SerializarEntry("PAGADOR.NUM-DOC", doc.Sacado.CnpjCpf.RemovaSimbolos()),
                SerializarEntry("PAGADOR.NOME", doc.Sacado.Nome.RemoverAcentos().EmMaiusculo().MaxLength(40)),
                SerializarEntry("PAGADOR.ENDER", doc.Sacado.Endereco.RemoverAcentos().EmMaiusculo().MaxLength(40)),
                SerializarEntry("PAGADOR.BAIRRO", doc.Sacado.BairroDoFavorecido.RemoverAcentos().EmMaiusculo().MaxLength(30)),
                SerializarEntry("PAGADOR.CIDADE", doc.Sacado.Cidade.RemoverAcentos().EmMaiusculo().MaxLength(20)),
                SerializarEntry("PAGADOR.UF", doc.Sacado.Uf.RemoverAcentos().EmMaiusculo()),
                SerializarEntry("PAGADOR.CEP", doc.Sacado.Cep.RemovaSimbolos().PadLeft(8, '0')),
                SerializarEntry("TITULO.NOSSO-NUMERO", ObterNossoNumero(doc)),
                SerializarEntry("TITULO.SEU-NUMERO", doc.NumeroControle.RemovaSimbolos().PadLeft(15,'0')),
                SerializarEntry("TITULO.DT-VENCTO", doc.DataVencimento.ToString("ddMMyyyy")),
                SerializarEntry("TITULO.DT-EMISSAO", doc.DataDocumento.ToString("ddMMyyyy")),
                SerializarEntry("TITULO.ESPECIE", ObterEspeciaDeDocumento(doc)),
                SerializarEntry("TITULO.VL-NOMINAL", doc.ValorDocumento.ToString("F2").RemovaSimbolos())
            };

            PreencherInstrucaoMulta(doc, dadosJson);

            PreencherInstrucaoJuros(doc,dadosJson);

            PreencherInstrucaoDescontos(doc, dadosJson);
            // Abatimento is always sent, even when its value is zero.
            dadosJson.Add(SerializarEntry("TITULO.VL-ABATIMENTO", doc.ValorAbatimento.ToString("F2").RemovaSimbolos()));

            PreencherInstrucaoProtesto(doc, dadosJson);
            PreencherDiasBaixaDevolucao(doc, dadosJson);
            // These four keys carry fixed values for every document. Minimum and maximum both take
            // the face value, formatted with five decimals rather than two.
            dadosJson.Add(SerializarEntry("TITULO.TP-PAGAMENTO", "1"));
            dadosJson.Add(SerializarEntry("TITULO.QT-PARCIAIS", "99"));
            dadosJson.Add(SerializarEntry("TITULO.TP-VALOR", "2"));
            dadosJson.Add(SerializarEntry("TITULO.VL-PERC-MINIMO", doc.ValorDocumento.ToString("F5").RemovaSimbolos()));
            dadosJson.Add(SerializarEntry("TITULO.VL-PERC-MAXIMO", doc.ValorDocumento.ToString("F5").RemovaSimbolos()));

            PreencherDadosSacadorAvalista(dadosJson, doc);

            PreencherOutrasMensagens(dadosJson, doc);

            return dadosJson;
        }

        /// <summary>
        /// When the layout code contains "240", the document type is sent as-is, passed through int
        /// to drop leading zeros ("02" becomes "2"). Otherwise it goes through the table above. An
        /// unmatched key gives a default pair with a null Value, which becomes "99".
        /// </summary>
        private string ObterEspeciaDeDocumento(DocumentoCobranca doc)
        {
            var ehLayoutCnab240 = RegistroOnlineCobranca.LayoutCodigo.Contains("240");
            if (ehLayoutCnab240)
                return doc.TipoDocumento.To<int>().ToString();

            var depara = _especieDocumentoCnab400DePara.FirstOrDefault(x => x.Key == doc.TipoDocumento);

            return (depara.Value ?? "99").To<int>().ToString();
        }

        /// <summary>
        /// When the bank issues the boleto or generates the number, zero is sent, padded to
        /// "0000000000000". Otherwise the document's own number is stripped of symbols and
        /// left-padded to 13 digits.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca doc)
        {
            var nossoNumero = doc.NossoNumero.RemovaSimbolos();

            if ( doc.BancoEmiteBoleto || doc.BancoGeraNossoNumero)
                nossoNumero = 0M.ToString(System.Globalization.CultureInfo.InvariantCulture);

            return nossoNumero.PadLeft(13, '0');
        }

        /// <summary>
        /// Only the first "Outras" message aimed at Boleto or BoletoERemessa is sent, in uppercase;
        /// any others are dropped.
        /// </summary>
        private void PreencherOutrasMensagens(List<XElement> dados, DocumentoCobranca doc)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Outras };
            var destinoMensagen = new List<DestinoMensagenEnum> { DestinoMensagenEnum.Boleto, DestinoMensagenEnum.BoletoERemessa };

            var totalMensagens = doc.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagen.Contains(x.DestinoEnum)).ToList();
            if (!totalMensagens.Any())
                return;

            var mensagem = totalMensagens.FirstOrDefault();
            dados.Add(SerializarEntry("MENSAGEM", mensagem?.Descricao.EmMaiusculo()));
        }

        /// <summary>
        /// Nothing is sent without a guarantor name. Type and number are added only when a CPF/CNPJ
        /// is present, with the number padded to 14 digits. The name is not truncated.
        /// </summary>
        private void PreencherDadosSacadorAvalista(List<XElement> dados, DocumentoCobranca doc)
        {
            if (string.IsNullOrEmpty(doc.SacadorAvalista.Nome))
                return;

            if (!string.IsNullOrEmpty(doc.SacadorAvalista.CnpjCpf))
            {
                dados.Add(SerializarEntry("TITULO.TP-DOC-AVALISTA", ObterTipoDocumento(doc.SacadorAvalista.TipoDeInscricao)));
                dados.Add(SerializarEntry("TITULO.NUM-DOC-AVALISTA", doc.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.PadLeft(14, '0')));
            }

            dados.Add(SerializarEntry("TITULO.NOME-AVALISTA", doc.SacadorAvalista.Nome?.RemoverAcentos().EmMaiusculo()));
        }

        private void PreencherDiasBaixaDevolucao(DocumentoCobranca doc, List<XElement> dados)
        {
            dados.Add(SerializarEntry("TITULO.QT-DIAS-BAIXA", doc.DiasParaBaixaDevolucao));
        }

        /// <summary>
        /// The first protest message for Remessa or BoletoERemessa supplies the instruction code
        /// and the days as two digits, so 5 becomes "05". With no such message, no protest keys are
        /// sent.
        /// </summary>
        private void PreencherInstrucaoProtesto(DocumentoCobranca doc, List<XElement> dados)
        {
            var destinoMensagen = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagem = doc.Mensagens.FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagen.Contains(f.DestinoEnum));
            if (mensagem == null)
                return;

            dados.Add(SerializarEntry("TITULO.TP-PROTESTO", mensagem.CodigoInstrucao));
            dados.Add(SerializarEntry("TITULO.QT-DIAS-PROTESTO", mensagem.DiasAplicar.ToString("00")));
        }

        /// <summary>
        /// Up to three discount messages, ordered by Codigo, become DESC, DESC2 and DESC3. Only the
        /// first sets TP-DESC, which is fixed to the value-discount type. A fourth discount or any
        /// later one is ignored.
        /// </summary>
        private void PreencherInstrucaoDescontos(DocumentoCobranca doc, List<XElement> dados)
        {
            var destinoMensagen = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var totalMensagens = doc.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagen.Contains(x.DestinoEnum)).OrderBy(x => x.Codigo).ToList();
            if (!totalMensagens.Any())
                return;

            var mensagem = totalMensagens.FirstOrDefault();
            if (mensagem == null)
                return;
   
            dados.Add(SerializarEntry("TITULO.TP-DESC", TipoDescontoGenericoEnum.DescontoValor.To<int>().ToString()));
            dados.Add(SerializarEntry("TITULO.VL-DESC", mensagem.Valor.ToString("F2").RemovaSimbolos()));
            dados.Add(SerializarEntry("TITULO.DT-LIMI-DESC", mensagem.Data.ToString("ddMMyyyy")));

            
            var mensagem2 = totalMensagens.Skip(1).FirstOrDefault();
            if (mensagem2 == null)
                return;
            
            dados.Add(SerializarEntry("TITULO.VL-DESC2", mensagem2.Valor.ToString("F2").RemovaSimbolos()));
            dados.Add(SerializarEntry("TITULO.DT-LIMI-DESC2", mensagem2.Data.ToString("ddMMyyyy")));

            var mensagem3 = totalMensagens.Skip(2).FirstOrDefault();
            if (mensagem3 == null)
                return;
            
            dados.Add(SerializarEntry("TITULO.VL-DESC3", mensagem3.Valor.ToString("F2").RemovaSimbolos()));
            dados.Add(SerializarEntry("TITULO.DT-LIMI-DESC3", mensagem3.Data.ToString("ddMMyyyy")));
        }

        /// <summary>
        /// Uses the message's Valor, not Percentual, formatted with two decimals; only the first
        /// matching message counts.
        /// </summary>
        private void PreencherInstrucaoJuros(DocumentoCobranca doc, List<XElement> dados)
        {
            var destinoMensagen = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagem = doc.Mensagens.FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Juros && destinoMensagen.Contains(f.DestinoEnum));
            if (mensagem != null)
            {
                dados.Add(SerializarEntry("TITULO.PC-JURO", mensagem.Valor.ToString("F2").RemovaSimbolos()));
            }
        }

        /// <summary>
        /// Unlike interest, the fine is sent from Percentual, together with DiasAplicar.
        /// </summary>
        private void PreencherInstrucaoMulta(DocumentoCobranca doc, List<XElement> dados)
        {
            var destinoMensagen = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagem = doc.Mensagens.FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Multa && destinoMensagen.Contains(f.DestinoEnum));
            if (mensagem == null)
                return ;

            dados.Add(SerializarEntry("TITULO.PC-MULTA", mensagem.Percentual.ToString("F2").RemovaSimbolos()));
            dados.Add(SerializarEntry("TITULO.QT-DIAS-MULTA", mensagem.DiasAplicar));
        }

        /// <summary>
        /// CNPJ maps to "02"; any other inscription type, CPF included, maps to "01".
        /// </summary>
        private static string ObterTipoDocumento(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            return tipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj ?  "02" : "01";
        }

        /// <summary>
        /// Produces
        /// &lt;entry&gt;&lt;key&gt;…&lt;/key&gt;&lt;value&gt;…&lt;/value&gt;&lt;/entry&gt;. A null
        /// value gives an empty value element.
        /// </summary>
        private XElement SerializarEntry(string key, object value)
        {
            return new XElement("entry", new XElement("key", key), new XElement("value", value));
        }

        /// <summary>
        /// Returns a message instead of throwing, so callers see a text result.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
           return "Erro: Teste de comunicação não implementado para esse banco!"; 
        }

        /// <summary>
        /// Posts the body with the token set by the ticket step, then writes the outcome onto the
        /// document.
        /// </summary>
        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            var resposta = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo, null);

            PreencherDadosDaResposta(documentoCobranca, resposta);

            return ;
        }

        /// <summary>
        /// A confirmed title overwrites nosso número, barcode and linha digitável with the bank's
        /// values. Any other status replaces ErrosRegistro with the bank's error list. An error
        /// reply replaces it with one line. Unknown replies are appended, so earlier errors are
        /// kept.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object resposta)
        {
            switch (resposta)
            {
                case RetornoTituloSantanderV191 retornoBoleto:
                    documentoCobranca.StatusRegistro = retornoBoleto.StatusDeBoleto;
                    if (retornoBoleto.StatusDeBoleto == StatusDeBoletoEnum.Confirmado)
                    {
                        documentoCobranca.NossoNumero = retornoBoleto.NossoNumero;
                        documentoCobranca.CodigoDeBarras = retornoBoleto.CodigoBarras;
                        documentoCobranca.LinhaDigitavel = retornoBoleto.LinhaDigitavel;
                    }
                    else
                    {
                        documentoCobranca.ErrosRegistro = retornoBoleto.DescricaoErro.ToList();
                    }
                    break;

                case RetornoErroSantander retornoErro:
                    documentoCobranca.ErrosRegistro = new List<string> {$@"{retornoErro.Codigo} - {retornoErro.MensagemErro}"};
                    break;

                default:
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());
                    break;
            }
        }

        /// <summary>
        /// Key 1 comes from configuration. Key 2 is today's date as ddMMyyyy, and key 3 is "P" when
        /// production data is used, otherwise "T". Outside production the identifier gets a "TST"
        /// prefix, so "123" becomes "TST123". The certificate cast throws if the stored object is
        /// not an X509Certificate2.
        /// </summary>
        private void PreencherDadosParaComunicacao(DocumentoCobranca documentoCobranca, string urlComunicacao)
        {
            ComunicadorWebService.WsBaseUri = urlComunicacao;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = DateTime.Today.ToString("ddMMyyyy");
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.TipoDeAmbiente.UsaDadosDeProducao() ? "P" : "T";
            ComunicadorWebService.Identificador = RegistroOnlineCobranca.TipoDeAmbiente.UsaDadosDeProducao() ? documentoCobranca.NumeroControle : $@"TST{documentoCobranca.NumeroControle}";
            ComunicadorWebService.Certificado = (X509Certificate2)RegistroOnlineCobranca.Certificado;
        }

        /// <summary>
        /// Ignores the reply and returns the same registration object whose documents were already
        /// updated in place.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return RegistroOnlineCobranca;
        }

        /// <summary>
        /// Always throws, because this API offers no credentialing.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception($@"API não possuir credecimento!");
        }

    }
}
