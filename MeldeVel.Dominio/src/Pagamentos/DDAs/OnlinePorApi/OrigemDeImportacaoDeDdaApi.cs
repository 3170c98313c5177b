/*
 * Holds what is needed to call one bank's DDA web service: endpoint URLs, keys, token and expiry,
 * certificate, environment, the API implementation and the source contract.
 */
using System;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;

namespace MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi
{
    public class OrigemDeImportacaoDeDdaApi
    {
        public string BancoCodigo { get; set; }
        public string BancoNome { get; set; }
        public string DescricaoApi { get; set; }
        public int TipoAmbienteApi { get; set; }
        public string VersaoApi { get; set; }
        public string ChaveAutenticacao1Api { get; set; }
        public string ChaveAutenticacao2Api { get; set; }
        public string ChaveAutenticacao3Api { get; set; }
        public string UrlTokenApi { get; set; }
        public string UrlProcessoApi { get; set; }
        public string TokenApi { get; set; }
        public DateTime ValidadeTokenApi { get; set; }
        public int CertificadoApi { get; set; }
        public TipoDeComunicacaoEnum TipoDeComunicacao { get; set; }
        public IDdaOnlineApi DdaOnlineApi { get; set; }
        public ContratoBancarioDePagamento Contrato { get; set; }
        /// <summary>
        /// FabricaDeOrigemDeImportacaoDeDdaApi does not fill these two dates, so they read as
        /// DateTime.MinValue until something sets them.
        /// </summary>
        public DateTime DataVencimentoInicial { get; set; }
        public DateTime DataVencimentoFinal { get; set; }
        /// <summary>
        /// Copied from the contract's DdaNrUltimoRegistroApi when the source is built.
        /// </summary>
        public string NrUltimoRegistro { get; set; }
    }
}
