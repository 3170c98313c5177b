/*
 * Contract for the HTTP side of an online process, built on RestSharp: it holds the base URI,
 * keys, token, identifier, X509 client certificate and environment, and offers ObterToken and
 * ExecutarRequisicao, both returning plain objects.
 */
using RestSharp;
using System;
using System.Security.Cryptography.X509Certificates;

namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    public interface IProcessoOnlineComunicador
    {
        string WsBaseUri { get; set; }
        string ChaveAutenticacao1 { get; set; }
        string ChaveAutenticacao2 { get; set; }
        string ChaveAutenticacao3 { get; set; }
        DataFormat WsFormat { get; }
        string Token { get; set; }
        string Identificador { get; set; }
        X509Certificate2 Certificado { get; set; }
        EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }

        Object ObterToken(object obj = null);
        Object ExecutarRequisicao(Method method, Object corpo = null, string complementoUrl = null);
    }
}
