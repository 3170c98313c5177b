/*
 * Builds one SOAP XML request per charge document to register boletos with Caixa, posts it, and
 * writes the bank's answer back onto that document. ProcessarNoWebService accepts only the
 * boleto-registration process. For each document it builds the envelope with ObterXmlApi, keeps
 * its text in JsonEnviadoNaApi, loads URL, keys, environment flag and certificate into the shared
 * communicator, and then posts. ObterXmlApi assembles the body from helpers that return element
 * lists or null; XElement flattens the lists and drops null, so an empty result simply leaves its
 * part out. ObterCorpoParaVisualizacao returns the same envelope without sending it.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoCaixa.ApiV21.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using System.Globalization;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoCaixa.ApiV21
{
    /// <summary>
    /// ComunicadorWebService, RegistroOnlineCobranca and ProcessoWebService are not declared here;
    /// apart from the three XML namespaces, all per-call data is read from or written to them.
    /// </summary>
    public class RemessaRegistroBoletoCaixaV21 : BaseRegistroOnlineCobranca, IVisualizacaoDeJsonCobranca
    {
        /// <summary>
        /// Used only as prefixes: ext qualifies SERVICO_ENTRADA and sib qualifies HEADER, while
        /// DADOS and everything below it are created with no namespace.
        /// </summary>
        private readonly XNamespace _soapenv = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly XNamespace _ext = "http://caixa.gov.br/sibar/manutencao_cobranca_bancaria/boleto/externo";
        private readonly XNamespace _sib = "http://caixa.gov.br/sibar";
        public RemessaRegistroBoletoCaixaV21() : base()
        {
            // PreencherDadosParaComunicacao loads credentials into this communicator, and it must
            // run before RegistrarBoleto posts through it.
            ComunicadorWebService = new RegistroBoletoOnlineCaixaComunicadorV21();
            RegistroOnlineCobrancaApi = new RegistroBoletoOnlineCaixaApiV21();
        }

        public object ObterCorpoParaVisualizacao(DocumentoCobranca documento)
        {
            // Only boleto registration has a previewable body; any other process throws the error
            // that VisualizacaoDeJson builds for that process and API code.
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.RegistroBoleto:
                    // Returns the exact XDocument that would be posted, but sends nothing and
                    // changes no field on the document.
                    return this.ObterXmlApi(documento);
                default:
                    throw VisualizacaoDeJson.ErroDeProcessoSemVisualizacao(
                        ProcessoWebService,
                        RegistroOnlineCobranca.CodigoApi);
            }
        }
        protected internal override object ProcessarNoWebService()
        {
            // Any other process fails here before any document is built or sent.
            if (ProcessoWebService != EnumTipoProcessoWebService.RegistroBoleto)
            {
                throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada" +
                    $" para esse banco!");
            }
            else
            {
                var documentos = RegistroOnlineCobranca.DocumentosDeCobranca;
                foreach (var documento in documentos)
                {
                    var bodyApi = this.ObterXmlApi(documento);

                    // XDocument.ToString() writes the envelope without its XML declaration, so the
                    // stored text starts at soapenv:Envelope.
                    documento.JsonEnviadoNaApi = bodyApi?.ToString();

                    // Runs inside the loop, so the communicator holds fresh URL, keys, environment
                    // flag and certificate before every post.
                    PreencherDadosParaComunicacao(RegistroOnlineCobranca.WsUriRegistro);

                    // The outcome is written onto this same document, which is how the returned
                    // collection carries each result.
                    RegistrarBoleto(bodyApi, documento);
                }

                // The same collection is returned, with each item updated in place.
                return documentos;
            }
        }

        /// <summary>
        /// Amounts of zero or below are always sent as "0.00". The invariant culture is used, so
        /// 1234.5 becomes "1234.50" with "F2" under any server culture. casasDecimais sets the
        /// precision: 2 for money, 5 for percentages, so 2.5 becomes "2.50000".
        /// </summary>
        private static String FormatarValor(decimal valor, int casasDecimais = 2)
        {
            if (valor <= 0)
                return ((decimal)0).ToString("F2").Replace(",", ".");

            return valor.ToString(string.Format("F{0}", casasDecimais), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// The prefixes are declared once on the root, so descendant elements in these namespaces
        /// serialize as soapenv:, ext: and sib:. The SOAP Header stays empty because authentication
        /// travels inside sib:HEADER in the body.
        /// </summary>
        private XDocument CriarSoapRequest()
        {
            var soap = new XDocument(
                new XDeclaration("1.0", "UTF-8", "no"),
                new XElement(_soapenv + "Envelope",
                   new XAttribute(XNamespace.Xmlns + "soapenv", _soapenv),
                   new XAttribute(XNamespace.Xmlns + "ext", _ext),
                   new XAttribute(XNamespace.Xmlns + "sib", _sib),
                   new XElement(_soapenv + "Header"),
                   new XElement(_soapenv + "Body")
               )
            );

            return soap;
        }
        private object ObterXmlApi(DocumentoCobranca doc)
        {
            XDocument soap = CriarSoapRequest();
            // The envelope built just above always has a root and a Body, so these null guards
            // never skip the Add.
            XElement body = soap.Root?.Element(_soapenv + "Body");

            // Child order here is the element order in the request. SACADOR_AVALISTA disappears
            // when its helper returns null, and MULTA disappears when ObterDadosMulta returns an
            // empty list.
            body?.Add(new XElement(_ext + "SERVICO_ENTRADA",
                    new XElement(_sib + "HEADER", ObterDadosHeader(doc)),
                        new XElement("DADOS",
                            new XElement("INCLUI_BOLETO",
                                AddXmlElemento("CODIGO_BENEFICIARIO", doc.CodigoConvenio.RemovaSimbolos().MaxLength(7)),
                                new XElement("TITULO",
                                    AddXmlElemento("NOSSO_NUMERO", ObterNossoNumero(doc)),
                                    AddXmlElemento("NUMERO_DOCUMENTO", doc.NumeroDocumento.RemovaSimbolos()),
                                    AddXmlElemento("DATA_VENCIMENTO", doc.DataVencimento.ToString("yyyy-MM-dd")),
                                    AddXmlElemento("VALOR", FormatarValor(doc.ValorDocumento,2)),
                                    AddXmlElemento("TIPO_ESPECIE", doc.TipoDocumento),
                                    AddXmlElemento("FLAG_ACEITE", doc.Aceito),
                                    AddXmlElemento("DATA_EMISSAO", doc.DataProcessamento.ToString("yyyy-MM-dd")),
                                    new XElement("JUROS_MORA", ObterJurosMora(doc)),
                                    AddXmlElemento("VALOR_ABATIMENTO", FormatarValor(doc.ValorAbatimento,2)),
                                    new XElement("POS_VENCIMENTO", ObterProtestoDevolucao(doc)),
                                    AddXmlElemento("CODIGO_MOEDA", ObterCodigoMoeda()),
                                    new XElement("PAGADOR", ObterPagador(doc)),
                                    AdionarSacadorAvalista(doc),
                                    ObterDadosMulta(doc),
                                    new XElement("DESCONTOS", ObterDescontos(doc))
                        )))));

            return soap;
        }

        /// <summary>
        /// A missing name drops the whole element. If a name is set but the CPF/CNPJ is blank,
        /// ObterSacadorAvalista returns an empty list and an empty SACADOR_AVALISTA is sent.
        /// </summary>
        private XElement AdionarSacadorAvalista(DocumentoCobranca doc)
        {
            if (string.IsNullOrEmpty(doc.SacadorAvalista.Nome)) return null;

            return new XElement("SACADOR_AVALISTA",
                    ObterSacadorAvalista(doc));
        }

        private object ObterDadosReciboPagador(DocumentoCobranca doc)
        {
            var recibo = new List<XElement>();

            if (String.IsNullOrEmpty(doc.Demonstrativo) && String.IsNullOrEmpty(doc.InstrucoesCaixa))
            {
                return recibo;
            }

            var mensagens = new List<string>();
            if (!string.IsNullOrEmpty(doc.Demonstrativo))
                mensagens.Add(doc.Demonstrativo.RemoverTagHtml());

            if (!string.IsNullOrEmpty(doc.InstrucoesCaixa))
                mensagens.Add(doc.InstrucoesCaixa.RemoverTagHtml());

            var mensagensXml = new List<XElement>();
            mensagens.ForEach(m => {
                mensagensXml.Add(AddXmlElemento("MENSAGEM", m));
            });
            recibo.Add(new XElement("MENSAGENS", mensagensXml));

            return recibo;
        }
        private object ObterDadosFichaCompensacao(DocumentoCobranca doc)
        {
            var mensagensDto = new List<XElement>();
            var tiposDestino = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.Remessa,
                DestinoMensagenEnum.BoletoERemessa
            };

            var mensagens = doc.Mensagens
                .Where(x => tiposDestino.Contains(x.DestinoEnum)).OrderBy(x => x.Ordem)
                .ToList();

            if (!mensagens.Any()) return mensagensDto;

            var dadosMensagem = new List<XElement>();
            mensagens.ForEach(m =>
            {
                dadosMensagem.Add(AddXmlElemento("MENSAGEM", m.Descricao.RemoverTagHtml().EmMaiusculo()));
            });
            mensagensDto.Add(new XElement("MENSAGENS", dadosMensagem));

            return mensagensDto;
        }
        /// <summary>
        /// Discounts come from messages of type Desconto whose destination is Remessa or
        /// BoletoERemessa, ordered by date. For example, discounts dated the 10th and the 5th are
        /// sent with the 5th first.
        /// </summary>
        private object ObterDescontos(DocumentoCobranca doc)
        {
            var tiposDestino = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.Remessa,
                DestinoMensagenEnum.BoletoERemessa
            };
            var descontos = doc.Mensagens.Where(
                        x => x.TipoEnum == TipoMensagemEnum.Desconto && tiposDestino.Contains(x.DestinoEnum))
                        .OrderBy(x => x.Data)
                        .ToList();

            var dadoDescontos = new List<XElement>();
            // With no discount, one DESCONTO holding only VALOR 0.00 and no DATA is still sent, so
            // the DESCONTOS element is never empty.
            if (!descontos.Any())
            {
                var age = FormatarValor(0,2);
                dadoDescontos.Add(new XElement("DESCONTO",
                        AddXmlElemento("VALOR", age)));

                return dadoDescontos;
            }

            descontos.ForEach(d =>
            {

                dadoDescontos.Add(new XElement("DESCONTO",
                        AddXmlElemento("DATA", d.Data.ToString("yyyy-MM-dd")),
                        AddXmlElemento("VALOR", FormatarValor(d.Valor, 2))));
            });

            return dadoDescontos;
        }
        /// <summary>
        /// Only the first matching Multa message is used. With no match, the empty list adds
        /// nothing, so no MULTA element is sent.
        /// </summary>
        private object ObterDadosMulta(DocumentoCobranca doc)
        {
            var tiposDestino = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.Remessa,
                DestinoMensagenEnum.BoletoERemessa
            };
            IMensagem multa = doc.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && tiposDestino.Contains(x.DestinoEnum));

            var dadosMulta = new List<XElement>();
            if (multa == null) return dadosMulta;

            // A fixed-value code sends VALOR with 2 decimals; any other code sends PERCENTUAL with
            // 5 decimals. A 2 percent fine therefore becomes PERCENTUAL 2.00000.
            var tipoCalculo = multa.CodigoInstrucao.To<int>() == TipoMultaEnum.ValorFixo.To<int>() ? "VALOR" : "PERCENTUAL";
            var valorCalculo = multa.CodigoInstrucao.To<int>() == TipoMultaEnum.ValorFixo.To<int>() ? FormatarValor(multa.Valor,2) : FormatarValor(multa.Percentual,5);
            dadosMulta.Add(new XElement("MULTA",
                AddXmlElemento("DATA", multa.Data.ToString("yyyy-MM-dd")),
                AddXmlElemento(tipoCalculo, valorCalculo)
            ));

            return dadosMulta;
        }

        /// <summary>
        /// Same layout as ObterPagador, but every step tolerates null parts. An empty list is
        /// returned when the name or the trimmed CPF/CNPJ is blank.
        /// </summary>
        private object ObterSacadorAvalista(DocumentoCobranca doc)
        {
            var tiposAlt = new List<XElement>();

            if (string.IsNullOrEmpty(doc.SacadorAvalista?.Nome) || string.IsNullOrEmpty(doc.SacadorAvalista?.CnpjCpf?.Trim())) return tiposAlt;

            // Any inscription type other than Cpf is sent as CNPJ with RAZAO_SOCIAL.
            if (doc.SacadorAvalista?.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf)
            {
                tiposAlt.Add(AddXmlElemento("CPF", doc.SacadorAvalista.CnpjCpf?.RemovaSimbolos()));
                tiposAlt.Add(AddXmlElemento("NOME", doc.SacadorAvalista.Nome?.RemoverAcentos()?.EmMaiusculo().MaxLength(40)));
            }
            else
            {
                tiposAlt.Add(AddXmlElemento("CNPJ", doc.SacadorAvalista.CnpjCpf?.RemovaSimbolos()));
                tiposAlt.Add(AddXmlElemento("RAZAO_SOCIAL", doc.SacadorAvalista.Nome?.RemoverAcentos()?.EmMaiusculo().MaxLength(40)));
            }

            // The separators are fixed. Type "RUA", street "DAS FLORES", number "10" and
            // complement "APTO 2" join to "RUA DAS FLORES, 10 - APTO 2", which is then limited by
            // MaxLength(40).
            var enderecoCam = new []
            {
                doc.SacadorAvalista.TipoDeEndereco?.RemoverAcentos(),
                " ",
                doc.SacadorAvalista?.Endereco?.RemoverAcentos(),
                ", ",
                doc.SacadorAvalista.NumeroDoEndereco?.RemoverAcentos(),
                " - ",
                doc.SacadorAvalista.ComplementoDoEndereco?.RemoverAcentos(),
            };

            var enderecoTexto = string.Join("", enderecoCam).Trim();

            enderecoTexto = enderecoTexto.TrimStart();

            tiposAlt.Add(new XElement("ENDERECO",
                    AddXmlElemento("LOGRADOURO", enderecoTexto.MaxLength(40)),
                    AddXmlElemento("BAIRRO", doc.SacadorAvalista.BairroDoFavorecido?.RemoverAcentos()?.EmMaiusculo().MaxLength(15)),
                    AddXmlElemento("CIDADE", doc.SacadorAvalista.Cidade?.RemoverAcentos()?.EmMaiusculo().MaxLength(15)),
                    AddXmlElemento("UF", doc.SacadorAvalista.Uf?.RemoverAcentos()?.EmMaiusculo()),
                    AddXmlElemento("CEP", doc.SacadorAvalista.Cep?.RemovaSimbolos()?.RemoverAcentos()?.EmMaiusculo())
                    ));

            return tiposAlt;
        }
        /// <summary>
        /// Expects Sacado with name, CPF/CNPJ, neighbourhood, city, UF and CEP set; only the street
        /// parts are read through null-conditional calls. PAGADOR is always present in the request.
        /// </summary>
        private object ObterPagador(DocumentoCobranca doc)
        {
            var tiposAlt = new List<XElement>();

            // Any inscription type other than Cpf is sent as CNPJ with RAZAO_SOCIAL.
            if (doc.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf)
            {
                tiposAlt.Add(AddXmlElemento("CPF", doc.Sacado.CnpjCpf.RemovaSimbolos()));
                tiposAlt.Add(AddXmlElemento("NOME", doc.Sacado.Nome.RemoverAcentos().EmMaiusculo().MaxLength(40)));
            }
            else
            {
                tiposAlt.Add(AddXmlElemento("CNPJ", doc.Sacado.CnpjCpf.RemovaSimbolos()));
                tiposAlt.Add(AddXmlElemento("RAZAO_SOCIAL", doc.Sacado.Nome.RemoverAcentos().EmMaiusculo().MaxLength(40)));
            }

            // Built the same way as the guarantor's street line: fixed separators, then limited by
            // MaxLength(40).
            var enderecoCam = new []
            {
                doc.Sacado.TipoDeEndereco?.RemoverAcentos(),
                " ",
                doc.Sacado?.Endereco?.RemoverAcentos(),
                ", ",
                doc.Sacado.NumeroDoEndereco?.RemoverAcentos(),
                " - ",
                doc.Sacado.ComplementoDoEndereco?.RemoverAcentos(),
            };

            var enderecoTexto = string.Join("", enderecoCam).Trim();

            enderecoTexto = enderecoTexto.TrimStart();

            tiposAlt.Add(new XElement("ENDERECO",
                    AddXmlElemento("LOGRADOURO", enderecoTexto.MaxLength(40)),
                    AddXmlElemento("BAIRRO", doc.Sacado.BairroDoFavorecido.RemoverAcentos().EmMaiusculo().MaxLength(15)),
                    AddXmlElemento("CIDADE", doc.Sacado.Cidade.RemoverAcentos().EmMaiusculo().MaxLength(15)),
                    AddXmlElemento("UF", doc.Sacado.Uf.RemoverAcentos().EmMaiusculo()),
                    AddXmlElemento("CEP", doc.Sacado.Cep.RemovaSimbolos().RemoverAcentos().EmMaiusculo())
                    ));

            return tiposAlt;
        }
        /// <summary>
        /// Constant code, the same for every document.
        /// </summary>
        private object ObterCodigoMoeda()
        {
            var codmoed = "09";
            return codmoed;
        }
        /// <summary>
        /// The first protest message bound for the remittance gives PROTESTAR with its DiasAplicar.
        /// Without one, DEVOLVER is sent with DiasParaBaixaDevolucao, so a document set to 30 days
        /// sends DEVOLVER and 30.
        /// </summary>
        private object ObterProtestoDevolucao(DocumentoCobranca doc)
        {
            var tiposDestino = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.Remessa,
                DestinoMensagenEnum.BoletoERemessa
            };
            IMensagem mensagem = doc.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && tiposDestino.Contains(x.DestinoEnum));

            var tiposAlt = new List<XElement>();
            if (mensagem != null)
            {
                tiposAlt.Add(AddXmlElemento("ACAO", "PROTESTAR"));
                tiposAlt.Add(AddXmlElemento("NUMERO_DIAS", mensagem.DiasAplicar.ToString()));
            }
            else
            {
                tiposAlt.Add(AddXmlElemento("ACAO", "DEVOLVER"));
                tiposAlt.Add(AddXmlElemento("NUMERO_DIAS", doc.DiasParaBaixaDevolucao.ToString()));
            }

            return tiposAlt;
        }
        /// <summary>
        /// Only the first Juros message with destination Remessa or BoletoERemessa counts. Without
        /// one, TIPO ISENTO and VALOR 0.00 are sent, with no DATA.
        /// </summary>
        private object ObterJurosMora(DocumentoCobranca doc)
        {
            var tiposDestino = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.Remessa,
                DestinoMensagenEnum.BoletoERemessa
            };
            IMensagem mensagem = doc.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && tiposDestino.Contains(x.DestinoEnum));

            var tiposAlt = new List<XElement>();
            if (mensagem == null)
            {
                tiposAlt.Add(AddXmlElemento("TIPO", "ISENTO"));
                tiposAlt.Add(AddXmlElemento("VALOR", FormatarValor(0,2)));

                return tiposAlt;
            }

            // The same code comparison picks all three parts. ValorPorDia gives VALOR_POR_DIA with
            // VALOR at 2 decimals; any other code gives TAXA_MENSAL with PERCENTUAL at 5 decimals,
            // so 1 percent becomes 1.00000.
            var tipoTexto = mensagem.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? "VALOR_POR_DIA" : "TAXA_MENSAL";
            var valorTipo = mensagem.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? "VALOR" : "PERCENTUAL";
            var valorCalculo = mensagem.CodigoInstrucao.To<int>() == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>() ? FormatarValor(mensagem.Valor,2) : FormatarValor(mensagem.Percentual,5);

            tiposAlt.Add(AddXmlElemento("TIPO", tipoTexto));
            tiposAlt.Add(AddXmlElemento("DATA", mensagem.Data.ToString("yyyy-MM-dd")));
            tiposAlt.Add(AddXmlElemento(valorTipo, valorCalculo));

            return tiposAlt;
        }

        /// <summary>
        /// The service user depends on whether the environment uses production data, matching the
        /// "P"/"T" identifier set in PreencherDadosParaComunicacao.
        /// </summary>
        private object ObterDadosHeader(DocumentoCobranca doc)
        {
            var versao = "2.1";
            var usoServico = this.RegistroOnlineCobranca.TipoDeAmbiente.UsaDadosDeProducao()
                ? "SGCBS02P"
                : "SGCBS01D";

            var tiposCam = new List<XElement>();
            tiposCam.Add(AddXmlElemento("VERSAO", versao));
            tiposCam.Add(AddXmlElemento("AUTENTICACAO", ObterAutenticacao(doc)));
            tiposCam.Add(AddXmlElemento("USUARIO_SERVICO", usoServico));
            tiposCam.Add(AddXmlElemento("OPERACAO", "INCLUI_BOLETO"));
            tiposCam.Add(AddXmlElemento("SISTEMA_ORIGEM", "SIGCB"));
            // Keeps the text before the first hyphen, so agency "1234-5" becomes "1234". With no
            // account, the null value produces an empty UNIDADE element.
            tiposCam.Add(AddXmlElemento("UNIDADE", doc.ContaCorrenteCedente?.NumeroDaAgencia.Split('-')[0]));
            // Uses the server's local clock, formatted as, for example, 20240131143005 for
            // 14:30:05.
            tiposCam.Add(AddXmlElemento("DATA_HORA", DateTime.Now.ToString("yyyyMMddHHmmss")));

            return tiposCam;
        }
        private string ObterAutenticacao(DocumentoCobranca doc)
        {
            //Conforme documento, para bancos que geram nossoNumero, deve-se informar a variavel key com zero
            //v1-pag 27 - https://vendas.caixa.gov.br/assets/docs/download/download_Manual_SIBAR_API_Versao_1.9.6.pdf
            //v2-pag 21 - https://vendas.caixa.gov.br/assets/docs/download/download_Manual_SIBAR_API_Versao_2.1.4.pdf
            var keyNossoNumero = doc.BancoEmiteBoleto || doc.BancoGeraNossoNumero ? "0" : doc.NossoNumero.RemovaSimbolos();
            // The hashed text has a fixed length of 61 characters: agreement 7 + key 17 + due date
            // ddMMyyyy 8 + value 15 + assignor document 14. A value of 150.00 becomes "15000",
            // which is padded to "000000000015000". When the bank issues the boleto or generates
            // the number, the key is "0", which is padded to 17 zeros.
            var raw = $"{doc.CodigoConvenio.RemovaSimbolos().PadLeft(7, '0')}" +
            $"{keyNossoNumero.PadLeft(17, '0')}" +
            $"{doc.DataVencimento:ddMMyyyy}" +
            $"{doc.ValorDocumento.ToString("F2").RemovaSimbolos().PadLeft(15, '0')}" +
            $"{doc.Cedente.CnpjCpf.RemovaSimbolos().PadLeft(14, '0')}";

            // Converta a string para bytes usando a codificação ISO-8859-1
            var encoding = Encoding.GetEncoding("ISO8859-1");
            // The digest is taken over these bytes, so any change to field order, width or padding
            // produces a different authentication value.
            var rawBytes = encoding.GetBytes(raw);

            // SHA-256 always produces 32 bytes.
            var sha256 = System.Security.Cryptography.SHA256.Create();

            //Criar o SHA256 usando a biblioteca nativa do C# ComputeHash
            var hashBytes = sha256.ComputeHash(rawBytes);

            // 32 bytes always encode to a 44-character Base64 string, which is sent as
            // AUTENTICACAO.
            var encodedString = Convert.ToBase64String(hashBytes);

            return encodedString;
        }
        /// <summary>
        /// Must follow the same rule as the key in ObterAutenticacao: when the bank issues the
        /// boleto or generates the number, both use zero.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca doc)
        {
            var nossoNumero = doc.NossoNumero.RemovaSimbolos();
            // Zero pads to thirteen "0" characters.
            if (doc.BancoEmiteBoleto || doc.BancoGeraNossoNumero)
            {
                nossoNumero = (0m).ToString(CultureInfo.InvariantCulture);
            }

            // Shorter numbers are left-padded to 13 digits, so "123" becomes "0000000000123";
            // longer ones are limited by MaxLength(17).
            return nossoNumero.PadLeft(13, '0').MaxLength(17);
        }
        /// <summary>
        /// A null value yields an empty element such as &lt;UNIDADE /&gt;, not a missing one.
        /// </summary>
        private XElement AddXmlElemento(string key, object value)
        {
            return new XElement(key, value);
        }

        /// <summary>
        /// Returns a message instead of throwing, so callers receive text rather than an exception.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            return $"Erro: Teste de comunicação não implementado para esse banco!";
        }

        private void RegistrarBoleto(object objCorpo, DocumentoCobranca documentoCobranca)
        {
            // The XDocument is passed as the request body; serialization and the response type are
            // decided by the communicator.
            var resposta = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpo);
            PreencherDadosDaResposta(documentoCobranca, resposta);
        }

        /// <summary>
        /// Chooses by the runtime type of the response. A confirmed title copies nosso número,
        /// barcode and digitable line; any other status replaces the errors with DescricaoErro.
        /// </summary>
        private void PreencherDadosDaResposta(DocumentoCobranca documentoCobranca, object resposta)
        {
            switch (resposta)
            {
                case RetornoTituloCaixaV21 retornoTituloCaixaV21:
                    documentoCobranca.StatusRegistro = retornoTituloCaixaV21.StatusDeBoleto;
                    if (retornoTituloCaixaV21.StatusDeBoleto == StatusDeBoletoEnum.Confirmado)
                    {
                        documentoCobranca.NossoNumero = retornoTituloCaixaV21.NossoNumero;
                        documentoCobranca.CodigoDeBarras = retornoTituloCaixaV21.CodigoBarras;
                        documentoCobranca.LinhaDigitavel = retornoTituloCaixaV21.LinhaDigitavel;
                    }
                    else
                    {
                        documentoCobranca.ErrosRegistro = retornoTituloCaixaV21.DescricaoErro.ToList();
                    }
                    break;
                case RetornoErroCaixa retornoErroCaixa:
                    // The error list is replaced with a single "code - message" entry.
                    documentoCobranca.ErrosRegistro = new List<string>() { $"{retornoErroCaixa.Codigo} - {retornoErroCaixa.MensagemErro}" };
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    // A code of "500" leaves the status as NaoAlterar; every other code marks the
                    // document Rejeitado.
                    if (retornoErroCaixa.Codigo != ((int)System.Net.HttpStatusCode.InternalServerError).ToString())
                    {
                        documentoCobranca.StatusRegistro = StatusDeBoletoEnum.Rejeitado;
                    }
                    break;
                default:
                    documentoCobranca.StatusRegistro = StatusDeBoletoEnum.NaoAlterar;
                    // Any other response keeps the errors already on the document and appends the
                    // response text.
                    documentoCobranca.ErrosRegistro.Add(resposta.ToString());
                    break;
            }
        }

        private void PreencherDadosParaComunicacao(string urlComunicacao)
        {
            ComunicadorWebService.WsBaseUri = urlComunicacao;
            ComunicadorWebService.ChaveAutenticacao1 = RegistroOnlineCobranca.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = RegistroOnlineCobranca.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = RegistroOnlineCobranca.ChaveAutenticacao3;
            // "P" is used when the environment uses production data, "T" otherwise.
            ComunicadorWebService.Identificador = RegistroOnlineCobranca.TipoDeAmbiente.UsaDadosDeProducao() ? "P" : "T";
            // The direct cast throws InvalidCastException if the configured certificate is not an
            // X509Certificate2.
            ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)RegistroOnlineCobranca.Certificado;
        }

        /// <summary>
        /// Results were already written onto each document during processing, so the registry is
        /// returned as it is.
        /// </summary>
        protected override IRegistroOnlineCobranca ConverterRespostaRegistro(object resposta)
        {
            return RegistroOnlineCobranca;
        }
        protected internal override object Credenciamento()
        {
            // This API has no credentialing step, so any call fails.
            throw new Exception($"API não possuir credecimento!");
        }
    }
}
