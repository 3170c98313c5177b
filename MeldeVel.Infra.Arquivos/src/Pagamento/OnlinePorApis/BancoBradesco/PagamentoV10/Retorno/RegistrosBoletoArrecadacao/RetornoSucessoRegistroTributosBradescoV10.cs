/*
 * Holds the reply of a successful tax-payment registration as one flat class of public settable
 * properties, with no nested list and no logic. Strings start null and decimals start 0. Many
 * values that read as amounts, percentages or counts are typed as strings here, so callers must
 * parse them, and some names carry a different type than in the query reply class.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoBradesco.PagamentoV10.Retorno.RegistrosBoletoArrecadacao
{
    public class RetornoSucessoRegistroTributosBradescoV10
    {
        /// <summary>
        /// retorno and sqlCode come first as text, as in the query reply header, so comparisons
        /// against codes must use strings.
        /// </summary>
        public string retorno { get; set; } = null;
        public string sqlCode { get; set; } = null;
        public string banco { get; set; } = null;
        public string agencia { get; set; } = null;
        public string conta { get; set; } = null;
        public string tipoConta { get; set; } = null;
        public string contaDebito { get; set; } = null;
        public string nomeCliente { get; set; } = null;
        public string tipoRegistro { get; set; } = null;
        public string numeroPeriferico { get; set; } = null;
        public string numeroSequencia { get; set; } = null;
        public string autenticacaoBancaria { get; set; } = null;
        /// <summary>
        /// dataDebito and dataVencimento are strings; nothing checks their format or their order
        /// relative to each other.
        /// </summary>
        public string dataDebito { get; set; } = null;
        public string dataVencimento { get; set; } = null;
        /// <summary>
        /// The only decimals are these five amounts, valorCETAnual through
        /// valorTotalEncargosASeremCobrados, and valorReceitaBruta; nothing here checks that
        /// valorPago agrees with the others.
        /// </summary>
        public decimal valorTributo { get; set; } = 0;
        public decimal valorPago { get; set; } = 0;
        public decimal valorMulta { get; set; } = 0;
        public decimal valorJurosMora { get; set; } = 0;
        public decimal valorDesconto { get; set; } = 0;
        public string exercicio { get; set; } = null;
        public string numeroParcela { get; set; } = null;
        public string codigoTributo { get; set; } = null;
        public string numeroNr { get; set; } = null;
        public string identificacaoPagamento { get; set; } = null;
        public string identificacaoCampoChave { get; set; } = null;
        public string campoChaveIdentificacaoDocumento { get; set; } = null;
        public string nomeFantasia { get; set; } = null;
        public string tipoServico { get; set; } = null;
        public string tituloDebitoAutomatico { get; set; } = null;
        public string formatoDocumento { get; set; } = null;
        public string formaDigitacao { get; set; } = null;
        public string statusDebitoAutomatico { get; set; } = null;
        public string tituloPCON { get; set; } = null;
        public string linhaDetalhe { get; set; } = null;
        public string competencia { get; set; } = null;
        public string dataValidade { get; set; } = null;
        public string cnpjCEI { get; set; } = null;
        public string tipoComprovante { get; set; } = null;
        public string codigoReceita { get; set; } = null;
        public string uf { get; set; } = null;
        public string diDSI { get; set; } = null;
        public string municipio { get; set; } = null;
        public string obrigaDigitarValorDebito { get; set; } = null;
        public string codigoEmpresaDebitoAutomatico { get; set; } = null;
        public string nomeFantasiaDebitoAutomatico { get; set; } = null;
        public string descricaoCliente { get; set; } = null;
        /// <summary>
        /// percentualCETPeriodo and percentualCETMensal are strings here but decimals in the query
        /// reply's RegSaida, so copying between them needs a parse whose result depends on the
        /// decimal separator used in the text.
        /// </summary>
        public string percentualCETPeriodo { get; set; } = null;
        public string percentualCETMensal { get; set; } = null;
        public decimal valorCETAnual { get; set; } = 0;
        public decimal valorEncargo { get; set; } = 0;
        public decimal valorTarifa { get; set; } = 0;
        public decimal valorIOF { get; set; } = 0;
        /// <summary>
        /// valorTotalEncargosASeremCobrados is stored on its own; it is not summed from
        /// valorEncargo, valorTarifa and valorIOF here.
        /// </summary>
        public decimal valorTotalEncargosASeremCobrados { get; set; } = 0;
        public string quantidadePontosAcumuladosCartao { get; set; } = null;
        public string numeroCartao { get; set; } = null;
        public string limiteCartao { get; set; } = null;
        public string vencimentoFaturaCartao { get; set; } = null;
        public string expiracaoCartao { get; set; } = null;
        public string senha { get; set; } = null;
        public string nomePortadorCartao { get; set; } = null;
        public string numeroCartaoOutrosBancos { get; set; } = null;
        public string codigoAutorizacaoOutrosBancos { get; set; } = null;
        public string cpfCnpj { get; set; } = null;
        public string dddTelefone { get; set; } = null;
        public string telefone { get; set; } = null;
        /// <summary>
        /// percentualTarifa, percentualIOF, percentualEncargo, totalTransacao and taxaJuros are all
        /// strings, so none gets a numeric default and an unset value reads as null.
        /// </summary>
        public string percentualTarifa { get; set; } = null;
        public string percentualIOF { get; set; } = null;
        public string percentualEncargo { get; set; } = null;
        public string totalTransacao { get; set; } = null;
        public string taxaJuros { get; set; } = null;
        public string tipoDispositivo { get; set; } = null;
        public string placa { get; set; } = null;
        public string codigoMunicipio { get; set; } = null;
        public string codigoMensagemHsbcNet { get; set; } = null;
        public string tipoIdentificacao { get; set; } = null;
        public string identificaNroDsDsiAiim { get; set; } = null;
        public string descricaoDsDsiAiim { get; set; } = null;
        public string dataPagamento { get; set; } = null;
        public string periodoApuracao { get; set; } = null;
        /// <summary>
        /// cnpjDarf, codigoReceitaDarf and dataVencimentoDarf are kept together; the date is a
        /// string like every other date in this class.
        /// </summary>
        public string cnpjDarf { get; set; } = null;
        public string codigoReceitaDarf { get; set; } = null;
        public decimal valorReceitaBruta { get; set; } = 0;
        /// <summary>
        /// prcentualAplicado is a string here but a decimal in the query reply, while
        /// valorReceitaBruta just above is a decimal in both.
        /// </summary>
        public string prcentualAplicado { get; set; } = null;
        public string dataVencimentoDarf { get; set; } = null;
        public string numeroDocumento { get; set; } = null;
        public string nomeEmpresaConveniada { get; set; } = null;
        /// <summary>
        /// Here the barcode is a single codigoBarras string; the query reply's RegSaida holds
        /// codigoBarras and codigoBarrasComDigito separately.
        /// </summary>
        public string codigoBarras { get; set; } = null;
        public string numeroControleDare { get; set; } = null;
        public string numeroDocumentoSefaz { get; set; } = null;
        public string numeroGuia { get; set; } = null;
        public string numeroEtiqueta { get; set; } = null;
        public string cota { get; set; } = null;
        public string horaPagamento { get; set; } = null;
        public string tipoVeiculo { get; set; } = null;
        public string identificacaoVeiculo { get; set; } = null;
    }
}
