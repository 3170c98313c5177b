/*
 * Models a successful tax-payment query reply: a header of account and control fields plus a list
 * of RegSaida entries. Neither class has logic; strings start null and decimals start 0. The list
 * itself also starts null, so when no entries are set regSaida stays null rather than empty, and
 * code reading it must handle that before iterating.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno.RegistrosBoletoArrecadacao
{
    public class RetornoSucessoConsultaTributosBradescoV10
    {
        /// <summary>
        /// retorno and sqlCode are strings, so a numeric code has to be parsed or compared as text.
        /// </summary>
        public string retorno { get; set; } = null;
        public string sqlCode { get; set; } = null;
        public string banco { get; set; } = null;
        public string agencia { get; set; } = null;
        public string conta { get; set; } = null;
        public string contaLinkada { get; set; } = null;
        /// <summary>
        /// numeroPeriferico and numeroSequencia are kept as text, so any leading zeros in them
        /// survive because no numeric conversion takes place.
        /// </summary>
        public string numeroPeriferico { get; set; } = null;
        public string numeroSequencia { get; set; } = null;
        public string restart { get; set; } = null;
        public string contr { get; set; } = null;
        /// <summary>
        /// Defaults to null, not to an empty list; a foreach over it throws NullReferenceException
        /// when nothing was assigned.
        /// </summary>
        public List<RegSaida> regSaida { get; set; } = null;

        /// <summary>
        /// Nested, so outside code names it RetornoSucessoConsultaTributosBradescoV10.RegSaida, and
        /// a type called RegSaida elsewhere in the namespace would not clash with it.
        /// </summary>
        public class RegSaida
        {
            public string contaTipo { get; set; } = null;
            public string contaDebito { get; set; } = null;
            public string codigoEmpresaConveniada { get; set; } = null;
            public string documento { get; set; } = null;
            public string dataDebito { get; set; } = null;
            public string valorCodigoBarras { get; set; } = null;
            /// <summary>
            /// valorDebito, multa, juros and descontos are separate decimals; nothing here combines
            /// them into a net amount.
            /// </summary>
            public decimal valorDebito { get; set; } = 0;
            public decimal multa { get; set; } = 0;
            public decimal juros { get; set; } = 0;
            public decimal descontos { get; set; } = 0;
            public string exercicio { get; set; } = null;
            public string parcela { get; set; } = null;
            public string identificacaoPagamento { get; set; } = null;
            public string numeroIdentidade { get; set; } = null;
            public string identidadeDocumento { get; set; } = null;
            public string numNr { get; set; } = null;
            public string autenticacaoBancaria { get; set; } = null;
            public string situacaoConta { get; set; } = null;
            public string midia { get; set; } = null;
            public string codigoBarras { get; set; } = null;
            public string tributo { get; set; } = null;
            /// <summary>
            /// numeroContribustringe is the exact member name, so any mapping by member name must
            /// use this spelling.
            /// </summary>
            public string numeroContribustringe { get; set; } = null;
            public string tipoParcela { get; set; } = null;
            public string codigoProcessamento { get; set; } = null;
            public string nsuProdam { get; set; } = null;
            public string nsuBanco { get; set; } = null;
            public string mesIncidencia { get; set; } = null;
            public string anoIncidencia { get; set; } = null;
            public decimal percentualMulta { get; set; } = 0;
            public string formaAcolhimento { get; set; } = null;
            public decimal correcaoMonetaria { get; set; } = 0;
            public string controleMensagem { get; set; } = null;
            public string quantidadeParcelas { get; set; } = null;
            public string codigoEstabelecimento { get; set; } = null;
            public string dataVencimentoOrgao { get; set; } = null;
            public string competencia { get; set; } = null;
            public string cnpjCEI { get; set; } = null;
            public string campoDigitado1 { get; set; } = null;
            public string tipoComprovante { get; set; } = null;
            public string codigoReceita { get; set; } = null;
            public string diDSI { get; set; } = null;
            public string municipio { get; set; } = null;
            /// <summary>
            /// valorInformadoCliente is a string even though the neighbouring amounts are decimals,
            /// so it reads null rather than 0 when unset.
            /// </summary>
            public string valorInformadoCliente { get; set; } = null;
            public string descricaoCliente { get; set; } = null;
            /// <summary>
            /// percentualCETPeriodo and percentualCETMensal are decimals here but strings in the
            /// registration reply class.
            /// </summary>
            public decimal percentualCETPeriodo { get; set; } = 0;
            public decimal percentualCETMensal { get; set; } = 0;
            public decimal valorCETAnual { get; set; } = 0;
            public decimal valorEncargo { get; set; } = 0;
            public decimal valorTarifa { get; set; } = 0;
            public decimal valorIOF { get; set; } = 0;
            public decimal valorEncargoCartao { get; set; } = 0;
            public string quantidadePontos { get; set; } = null;
            public string numeroCartao { get; set; } = null;
            public string expiracaoCartao { get; set; } = null;
            public string codigoAutorizacaoOutroBanco { get; set; } = null;
            public string cpfCnpjPrincipalOutroBanco { get; set; } = null;
            public string cnpjFilialOutroBanco { get; set; } = null;
            public string cpfCnpjFilialOutroBanco { get; set; } = null;
            public string dddOutroBanco { get; set; } = null;
            public string telefoneOutroBanco { get; set; } = null;
            public string codigoMunicipio { get; set; } = null;
            public string tipoIdentificacao { get; set; } = null;
            public string identificaNroDsDsiAiim { get; set; } = null;
            public string descricaoDsDsiAiim { get; set; } = null;
            /// <summary>
            /// dataPagamento and horaPagamento are separate strings; joining them into one
            /// timestamp is left to the caller.
            /// </summary>
            public string dataPagamento { get; set; } = null;
            public string codigoReceitaDarf { get; set; } = null;
            public decimal valorReceitaBruta { get; set; } = 0;
            /// <summary>
            /// prcentualAplicado keeps that spelling; it is a decimal here, 0 when unset, while the
            /// registration reply types it as a string.
            /// </summary>
            public decimal prcentualAplicado { get; set; } = 0;
            public string numeroDocumento { get; set; } = null;
            public string nomeEmpresaConveniada { get; set; } = null;
            /// <summary>
            /// codigoBarrasComDigito sits beside codigoBarras as a separate string; neither is
            /// derived from the other here.
            /// </summary>
            public string codigoBarrasComDigito { get; set; } = null;
            public string numeroControleDare { get; set; } = null;
            public string numeroDocumentoSefaz { get; set; } = null;
            public string numeroGuia { get; set; } = null;
            public string numeroEtiqueta { get; set; } = null;
            public string cota { get; set; } = null;
            public string horaPagamento { get; set; } = null;
            public string tipoVeiculo { get; set; } = null;
        }
    }
}
