using RestSharp;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Serialization;

using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10
{
    #region CONTRATO E URL Da API
    /*
    O webservice da Finnet foi disponibilizado no dia 22/05/2020, em http, na URL: http://webservice-edi.finnet.com.br/ws.php
    A partir do dia 30/05/2020 será exclusivamente em https, na URL: https://webservice-edi.finnet.com.br/
    */
    #endregion

    #region RECEBIMENTO DE ARQUIVOS - REMESSAS (COB | PAG)
    [XmlRoot(ElementName = "webservice.ReceberArquivosRequest", Namespace = "")]
    public class WebserviceReceberArquivosRequest
    {
        /// <summary>
        /// The user, password and mailbox fields receive the three authentication keys shown on the
        /// settings screen, in that order: user, password, mailbox.
        /// </summary>
        [XmlElement(ElementName = "usuario")]
        public string Usuario { get; set; }

        [XmlElement(ElementName = "senha")]
        public string Senha { get; set; }

        [XmlElement(ElementName = "caixa_postal")]
        public string CaixaPostal { get; set; }

        [XmlElement(ElementName = "filename")]
        public string Filename { get; set; }

        /// <summary>
        /// Encode is a non-nullable value type, so it is always serialized, with its default member
        /// when the caller leaves it unset.
        /// </summary>
        [XmlElement(ElementName = "encode")]
        public Encode Encode { get; set; }
    }

    [XmlRoot(ElementName = "Body", Namespace = "")]
    public class CorpoReceberArquivosRequest
    {
        /// <summary>
        /// The element name contains a dot and must match the root name declared on the request
        /// class, or the serializer writes a different tag inside Body.
        /// </summary>
        [XmlElement(ElementName = "webservice.ReceberArquivosRequest")]
        public WebserviceReceberArquivosRequest WebserviceReceberArquivosRequest { get; set; }
    }

    /// <summary>
    /// Only the Envelope carries the SOAP namespace; Body and the request element are mapped with
    /// an empty namespace, so the serialized body elements come out unqualified.
    /// </summary>
    [XmlRoot(ElementName = "Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class DadoReceberArquivosFinnetV1
    {
        [XmlElement(ElementName = "Body")]
        public CorpoReceberArquivosRequest Body { get; set; }
    }

    #endregion


    public class IntegracaoVanOnlineFinnetApiV1 : IIntegracaoVanOnlineApi
    {
        #region IDENTIFICAÇÃO DO PROCESSO
        /// <summary>
        /// This code identifies the connection and is matched against stored settings, so changing
        /// the text detaches existing configurations.
        /// </summary>
        public string CodigoApi => "VAN_Finnet_V1.0";

        public string DescricaoApi => "VAN Finnet Online V1.0";

        public string BancoCodigo => "999"; //999 significa um PROCESSAMENTO QUE NÃO É ESPECÍFICO DO BANCO, É UM PROCESO GENÉRICO
        #endregion

        #region PROPRIEDADES DE TELA
        public bool ExibirUriToken => false;
        public string LabelUriToken => ""; //URL para Ambiente de Homologação (mesma URL de produção)
        public string UriToken => "";
        public string UriTokenTeste => "";

        public bool ExibirUriRegistro => true; //Apenas registro de produção
        public string LabelUriRegistro => "URL da VAN Online"; //URL de Produção (mesma URL de homologação)
        public string UriRegistro => "https://webservice-edi.finnet.com.br";
        /// <summary>
        /// The test URL equals the production URL, so the test environment setting reaches the same
        /// live service.
        /// </summary>
        public string UriRegistroTeste => "https://webservice-edi.finnet.com.br"; //https://webservice-edi.finnet.com.br/ws.php

        public bool ExibirToken => true;
        public string LabelToken => "";

        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Usuário";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Senha";

        public bool HabilitaChaveAutenticacao3 => true;
        /// <summary>
        /// Unlike the two keys above, the mailbox key is flagged as not a password, so it is the
        /// only login field here whose value is not treated as secret.
        /// </summary>
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "Caixa Postal";

        public bool ExibirGravarValidadeToken => false;

        public bool HabilitaCertificado => false;
        public string LabelCertificado => "";
        #endregion

        #region FLUXO DE INTEGRAO DA API
        /// <summary>
        /// Requests go as plain HTTPS POST with a SOAP body, not through a WCF client.
        /// </summary>
        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Xml; //WcfPost - mesmo dizendo que é WCF, a Finnet utiliza HTTPS POST...

        /// <summary>
        /// Pais que utilizará a API.
        /// Válido somente para APIs E-Commerce.
        /// </summary>
        public string Pais => "BR"; //Finnet não tem URLS para outros países (sempre /ws.php)

        /// <summary>
        /// Each account logs in with its own credentials, so there is no enrolment step and the
        /// enrolment URL stays empty.
        /// </summary>
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum; //O Banco utiliza um login diferente por conta - logo utilizará uma conta diferente...
                                                                                                     //Logo, a Finnet não possui portal de credenciamento.

        public string UrlCredenciamento => "";

        public bool HabilitaCredenciamento => false;
        #endregion

        #region PARAMETRIZAÇÃO DO ARQUIVO RECEBIDO

        /// <summary>
        /// Quando a API é utilizada para receber arquivos de arrecadação, o JaltaZa monta o nome do arquivo do cliente utilizando a regra que está no template.
        /// Os conteúdos que estão entre chaves são tags e o motivo das tags é montar um nome de arquivo personalizado para cada banco (e até conta do banco). 
        /// Na API de email por exemplo, ele irá criar uma pasta e salvar o arquivo vindo com este nome personalizado.
        /// Na API de Órbitcomm, ao montar um Json, salvo em txt, enviará este nome personalizado para o Orbitcomm, para melhor organização dentro do Orbitcomm.
        /// O nome do arquivo utilizado dentro do template + extensão, serão exportados para a regra de nomeação de arquivos, onde o cliente poderá utilizar as
        /// tags (com o mesmo conteúdo da regra aqui), porém substituidas por valores constantes por ele, caso deseje.
        /// As tags presentes no template são:
        ///  {Banco} = 3 Dígitos (COD IF _BACEN)
        ///  {Agencia} 4 Dígitos
        ///  {Conta} 5 Dígitos
        ///  {Sequencia} 4 Dígitos
        ///  {NumeroAmbiguo} 1 Dígitos
        ///  {Data} AAAAMMDD
        ///  {Hora} HHMMSS
        ///  {TipoArquivo} COB | PAG | RPG | RCO | DDA e talvez EXT... (ASPAS NÃO FAZEM PARTE)
        /// </summary>
        public List<string> TemplateNomeArquivo => new List<string> {   $"COB_{{Banco}}_{{Agencia}}_{{Conta}}",
                                                                                $"RCO_{{Banco}}_{{Agencia}}_{{Conta}}",
                                                                                $"PAG_{{Banco}}_{{Agencia}}_{{Conta}}",
                                                                                $"RPG_{{Banco}}_{{Agencia}}_{{Conta}}",
                                                                                $"DDA_{{Banco}}_{{Agencia}}_{{Conta}}",
                                                                                $"EXT_{{Banco}}_{{Agencia}}_{{Conta}}",
                                                                            };
        #endregion
    }

    public class IntegracaoVanOnlineFinnetComunicadorV1 : IIntegracaoVanOnlineComunicador
    {
        #region PROPRIEDADES DE INTEGRAÇÃO E COMUNICAÇÃO
        public string WsBaseUri { get; set; }
        public string ChaveAutenticacao1 { get; set; }
        public string ChaveAutenticacao2 { get; set; }
        public string ChaveAutenticacao3 { get; set; }

        public DataFormat WsFormat => DataFormat.Xml;
        #endregion

        #region PROPRIEDADES A SEREM PREENCHIDAS ANTES DA EXECUÇÃO
        public string Token { get; set; }
        public string Identificador { get; set; }
        public X509Certificate2 Certificado { get; set; }
        public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
        #endregion

        #region OPERAÇÕES DE COMUNICAÇÃO
        /// <summary>
        /// No token is fetched: the returned object is empty and authentication travels inside each
        /// request body.
        /// </summary>
        public object ObterToken(object obj = null)
        {
            //HÁ OCASIÕES EM QUE O TOKEN É OBTIDO NOS DADOS DA REQUISIÇÃO ATUAL (POST RETORNA UM JSON ÚNICO COM O REFRESH TOKEN, então retorna aqui...)
            //HÁ OCASIÕES EM QUE O TOKEN É OBTIDO EM CONSULTA A UM WEB SERVICE SEPARADO (ESTA ROTINA)

            //CASO O ARQUIVO JÁ ESTEJA PREENCHIDO O TOKEN, MANDAR PARA A CLASSE DO COMUNICADOR o token recebido... na inicialização da classe

            var token = new object();

            return token;
        }



        /// <summary>
        /// The return value is the RestSharp response object; transport failures are recorded on it
        /// rather than thrown, so the caller must check its status.
        /// </summary>
        public object ExecutarRequisicao(Method method, object corpo, string complementoUrl = null)
        {
            string urlBase = (WsBaseUri);
            var client = new RestClient(urlBase);

            //IMPORTANTE: NÃO há necessidade de informar o nome do método como complemento da URL, pois é via POST...
            //Porém algumas ações que serão feitas, tem que constar na url o nome da ação
            //Estes casos serão informados na URL...
            var request = new RestRequest(method); //Parametros viram automaticamente na URL (GET / POST)
            request.RequestFormat = WsFormat;
            request.AddHeader("Content-Type", "text/xml; charset=utf-8");
            request.AddHeader("Accept", "application/soap+xml");
            // The SOAPAction header is always sent; when no action is given it carries an empty
            // value rather than being left out, and the URL stays the base URL either way.
            request.AddHeader("SOAPAction", complementoUrl ?? "");
            // The body goes out exactly as passed in, under the text/xml content type, so the
            // caller must hand over the already serialized SOAP envelope; the RequestFormat set
            // above does not reserialize a string body.
            request.AddParameter("text/xml; charset=utf-8", corpo, ParameterType.RequestBody);

            // A new client is built for every call from the current WsBaseUri, so changing the
            // base URI between calls takes effect at once.
            var restResponse = client.Execute(request);

            return restResponse;
        }

        
        #endregion
    }
}
