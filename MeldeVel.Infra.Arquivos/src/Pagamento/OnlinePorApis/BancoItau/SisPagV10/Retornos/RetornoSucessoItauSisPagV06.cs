/*
 * Plain data classes that the JSON deserializer fills from SisPag responses, with lowercase
 * property names following the JSON keys. RetornoErroSisPagItauV10 holds error replies, including
 * per-field errors. RetornoSucessoConsultaSisPagItauV10 holds a payment query reply, and its Data
 * member can hold the same shape nested one level down.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau.SisPagV10.Retornos
{
    public class PagadorSisPagItauV10
    {
        public string tipo_conta { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
        public string tipo_pessoa { get; set; }
        public string documento { get; set; }
        public string modulo_sispag { get; set; }
    }
    
    public class RecebedorSisPagItauV10
    {
        public string banco { get; set; }
        public string ispb { get; set; }
        public string tipo_conta { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
        public string tipo_pessoa { get; set; }
        public string documento { get; set; }
        public string nome { get; set; }
        public string identificacao_chave { get; set; }
    }
    
    internal class RetornoErroCampoSisPagItauV10
    {
        public string campo { get; set; }
        public string mensagem { get; set; }
        public string valor { get; set; }
    }
    
    internal class RetornoErroSisPagItauV10
    {
        public string codigo { get; set; }
        private string auxMensagem;

        public string mensagem
        {
            // Prefers message and falls back to the value assigned to mensagem, so either key name
            // can carry the error text.
            get => string.IsNullOrEmpty(message) ? auxMensagem : message;
            set => auxMensagem = value;
        }

        public List<RetornoErroCampoSisPagItauV10> campos { get; set; }
        /// <summary>
        /// This is not read from the reply; it is set on HTTP 401 so the caller renews the token
        /// and retries.
        /// </summary>
        public bool ErroToken { get; set; }
        public string message { get; set; }
    }

    public class RetornoSucessoConsultaSisPagItauV10
    {
        public RetornoSucessoConsultaSisPagItauV10 Data { get; set; }
        public ContaDebitoSisPagItauV10 dados_debito { get; set; }
        public DadosPagamentoSisPagV10 dados_pagamento { get; set; }
        public List<HistoricoPagamentoSisPagItauV10> historico_pagamento { get; set; }
    }
}
