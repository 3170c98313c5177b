namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Sicoob.Cobranca
{
    /// <summary>
    /// Outer envelope of a Sicoob message. validacaoWebhook marks setup pings that carry no payment
    /// data.
    /// </summary>
    public class RetornoSicoobWebHookCobranca
    {
        public int idWebhook { get; set; }
        /// <summary>
        /// Nullable so that an absent movement type maps to no change, rather than being read as
        /// zero.
        /// </summary>
        public int? tipoMovimento { get; set; }
        public bool validacaoWebhook { get; set; }
        public DadosSicoobWebHook dados { get; set; }
    }

    public class DadosSicoobWebHook
    {
        /// <summary>
        /// Identificador da baixa.
        /// </summary>
        public string numeroIdentificadorBaixa { get; set; }
        /// <summary>
        /// Código de barras numérico do boleto de cobrança.
        /// </summary>
        public string codigoBarrasBoleto { get; set; }
        /// <summary>
        /// Código de barras numérico da baixa.
        /// </summary>
        public string codigoBarrasBaixa { get; set; }
        /// <summary>
        /// Número sequencial atribuído ao boleto pelo sistema.
        /// </summary>
        public string nossoNumero { get; set; }
        /// <summary>
        /// Seu número. Campo de livre utilização do beneficiário.
        /// </summary>
        public string seuNumero { get; set; }
        /// <summary>
        /// Código da instituição beneficiária do boleto. Contém o código de compensação do Sicoob.
        /// </summary>
        public string codigoBancoRecebedor { get; set; }
        /// <summary>
        /// Código da agência do Sicoob que realizou a baixa.
        /// </summary>
        public int? codigoAgenciaRecebedora { get; set; }
        /// <summary>
        /// Número da Conta Corrente do beneficiário.
        /// </summary>
        public int? numeroCliente { get; set; }
        /// <summary>
        /// Número de inscrição do beneficiário, é o CNPJ ou CPF associado a sua conta corrente.
        /// </summary>
        public string cpfCnpjBeneficiario { get; set; }
        /// <summary>
        /// Contém F para Pessoa Física e J para Jurídica.
        /// </summary>
        public string codigoTipoPessoaPagador { get; set; }
        /// <summary>
        /// Nome do pagador.
        /// </summary>
        public string nomePagador { get; set; }
        /// <summary>
        /// Número de inscrição do pagador, é o CNPJ ou CPF do pagador cadastrado no boleto.
        /// </summary>
        public string cpfCnpjPagador { get; set; }
        /// <summary>
        /// Nome fantasia do pagador, caso ele seja Pessoa Jurídica.
        /// </summary>
        public string nomeFantasiaPagador { get; set; }
        /// <summary>
        /// Contém F para Pessoa Física e J para Jurídica.
        /// </summary>
        public string codigoTipoPessoaPortador { get; set; }
        /// <summary>
        /// Nome do Portador, caso seja informado.
        /// </summary>
        public string nomePortador { get; set; }
        /// <summary>
        /// Número de inscrição do Portador, caso seja informado.
        /// </summary>
        public string cpfCnpjPortador { get; set; }
        /// <summary>
        /// Valor nominal do boleto.
        /// </summary>
        public decimal? valorBoleto { get; set; }
        /// <summary>
        /// Valor do boleto, mais possíveis encargos (Juros, multas, etc).
        /// </summary>
        public decimal? valorPagamento { get; set; }
        /// <summary>
        /// <para>
        /// Código utilizado para identificar o canal da baixa do boleto. Conforme
        /// abaixo:
        /// 1 -Arquivo Retorno
        /// 2 -Arquivo Movimento
        /// 3 -On-line
        /// 4 -Guichê
        /// 5 –WEB Service
        /// </para>
        /// </summary>
        public int? codigoCanalPagamento { get; set; }
        /// <summary>
        /// <para>
        /// Código que representa o motivo do cancelamento do título (quando houver).
        /// Conforme abaixo:
        /// 0 – Cancelado a pedido do Cliente (Alegação Diversas)
        /// 1 – Entrada inválida
        /// 2 – Arquivo Vencimento em branco para liquidação
        /// 3 – Boleto Duplicado
        /// 4 - Instrução do Cliente
        /// </para>
        /// </summary>
        public int? codigoMotivoCancelamento { get; set; }
        /// <summary>
        /// Data de Emissão do boleto.
        /// </summary>
        public string dataEmissao { get; set; }
        /// <summary>
        /// Data do Vencimento do boleto.
        /// </summary>
        public string dataVencimento { get; set; }
        /// <summary>
        /// Data limite de pagamento do boleto, após essa data o boleto não pode ser pago.
        /// </summary>
        public string dataLimitePagamento { get; set; }
        /// <summary>
        /// Data em que o boleto foi pago, se aplica para situações de baixa.
        /// </summary>
        public string dataHoraSituacaoBaixa { get; set; }
        /// <summary>
        /// Identificador que sinaliza que o processamento da baixa realizado em contigência devido a instabilidades nos sistemas.
        /// </summary>
        public bool? baixaRealizadaEmContigencia { get; set; }
        /// <summary>
        /// Identificador que sinaliza se a notificação é advinda de um cancelamento de baixa do boleto.
        /// </summary>
        public bool? cancelamentoBaixa { get; set; }
    }
}
