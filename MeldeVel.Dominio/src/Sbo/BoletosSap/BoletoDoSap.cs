using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.BoletosSap
{
    /// <summary>
    /// Maps OBOE. Properties marked NotColumn, such as ReceberId, DocumentoId and ParcelaId, are
    /// not read by linq2db and must be filled elsewhere.
    /// </summary>
    [Table("OBOE")]
    public class BoletoDoSap
    {
        /// <summary>
        /// Armazena o valor do Nosso Número.
        /// </summary>
        [NotColumn]
        private string _nossoNumero;

        /// <summary>
        /// ID do Boleto.
        /// </summary>
        [Column("BoeKey")]
        public int BoletoId { get; set; }

        /// <summary>
        /// Número do Boleto.
        /// </summary>
        [Column("BoeNum")]
        public int Numero { get; set; }

        /// <summary>
        /// Número do recebimento que gerou o Boleto.
        /// </summary>
        [Column("PmntNum")]
        public int ReceberNumero { get; set; }

        /// <summary>
        /// Id do recebimento que gerou o boleto.
        /// </summary>
        [NotColumn]
        public int ReceberId { get; set; }

        /// <summary>
        /// Prefixo do nosso número.
        /// </summary>
        [Column("OurNum")]
        public string NossoNumeroPrefixo { get; set; }

        /// <summary>
        /// Dígito do nosso número.
        /// </summary>
        [Column("OurNumChk")]
        public string NossoNumeroDigito { get; set; }

        /// <summary>
        /// Nosso Número do Boleto.
        /// </summary>
        [NotColumn]
        public string NossoNumero
        {
            // An explicitly set value that is blank or whitespace is ignored, and the getter falls
            // back to prefix plus digit. For example, OurNum "123" and OurNumChk "4" give "1234".
            get => !string.IsNullOrEmpty(_nossoNumero?.Trim())
                ? _nossoNumero
                : NossoNumeroPrefixo + NossoNumeroDigito;
            // The setter writes only the backing field, so NossoNumeroPrefixo and
            // NossoNumeroDigito are left as they were and are what gets persisted.
            set => _nossoNumero = value;
        }

        /// <summary>
        /// Tipo do Boleto [I Entrada / O Saída].
        /// </summary>
        [Column("BoeType")]
        public string Tipo { get; set; }

        /// <summary>
        /// Código da filial a qual está o parceiro do boleto.
        /// </summary>
        [Column("BPLId")]
        public int FilialId { get; set; }

        /// <summary>
        /// Código do status do Boleto ["G" Criado / "D" Confirmado / "P" Pago].
        /// </summary>
        [Column("BoeStatus")]
        public string StatusId { get; set; }

        /// <summary>
        /// Tipo do documento que gerou o Boleto.
        /// </summary>
        [NotColumn]
        public int DocumentoTipo { get; set; }

        /// <summary>
        /// ID do documento que gerou o Boleto.
        /// </summary>
        [NotColumn]
        public int DocumentoId { get; set; }

        /// <summary>
        /// Número do documento que gerou o Boleto;
        /// </summary>
        [NotColumn]
        public int Documento { get; set; }

        /// <summary>
        /// Data de lançamento do Boleto.
        /// </summary>
        [Column("PmntDate")]
        public DateTime DataLancamento { get; set; }

        /// <summary>
        /// Data de vencimento do Boleto.
        /// </summary>
        [Column("DueDate")]
        public DateTime DataVencimento { get; set; }

        /// <summary>
        /// Data do documento do Boleto.
        /// </summary>
        [Column("TaxDate")]
        public DateTime DataDocumento { get; set; }

        /// <summary>
        /// Valor do Boleto.
        /// </summary>
        [Column("BoeSum")]
        public decimal ValorBoleto { get; set; }

        /// <summary>
        /// Número da parcela do Boleto.
        /// </summary>
        [NotColumn]
        public int ParcelaId { get; set; }

        /// <summary>
        /// Código de barras do Boleto.
        /// </summary>
        [Column("BarcodeNum")]
        public string CodigoBarras { get; set; }

        /// <summary>
        /// Linha digitável do Boleto.
        /// </summary>
        [Column("BarcodeRep")]
        public string LinhaDigitavel { get; set; }

        /// <summary>
        /// Código do parceiro de negócio.
        /// </summary>
        [Column("CardCode")]
        public string ParceiroCodigo { get; set; }

        /// <summary>
        /// Nome do parceiro de negócio.
        /// </summary>
        [Column("CardName")]
        public string ParceiroNome { get; set; }

        /// <summary>
        /// Data de criação do Boleto.
        /// </summary>
        [Column("CreateDate")]
        public DateTime DataCriacao { get; set; }

        /// <summary>
        /// Código da forma de pagamento do Boleto.
        /// </summary>
        [Column("PayMethCod")]
        public string FormaDePagamento { get; set; }

        /// <summary>
        /// Nome da forma de pagamento do Boleto.
        /// </summary>
        [Column("PymMethNam")]
        public string FormaDePagamentoNome { get; set; }

        /// <summary>
        /// Data do pagamento.
        /// </summary>
        [NotColumn]
        public DateTime DataDePagamento { get; set; }

        /// <summary>
        /// Observações do Boleto.
        /// </summary>
        [Column("Comments")]
        public string Observacao { get; set; }

        /// <summary>
        /// Código da conta contábil do Boleto.
        /// </summary>
        [NotColumn]
        public string ContaContabil { get; set; }

        /// <summary>
        /// Código do Banco do Boleto.
        /// </summary>
        [Column("BPBankCod")]
        public string Banco { get; set; }

        /// <summary>
        /// Código da Agência do Boleto.
        /// </summary>
        [Column("BPBankBrnc")]
        public string Agencia { get; set; }

        /// <summary>
        /// Número da Conta do Boleto.
        /// </summary>
        [Column("BPBankAct")]
        public string ContaCorrente { get; set; }

        /// <summary>
        /// Código do país do Boleto.
        /// </summary>
        [Column("BPBankCtr")]
        public string Pais { get; set; }

        /// <summary>
        /// Valor da parcela do recebimento que gerou o Boleto.
        /// </summary>
        [NotColumn]
        public decimal ValorParcela { get; set; }

        /// <summary>
        /// Prefixo Controle do Boleto.
        /// </summary>
        [NotColumn]
        public string PrefixoControle { get; set; }
    }

    /// <summary>
    /// Classe com tipos de boletos do banco SAP.
    /// </summary>
    public class TipoBoletoSap
    {
        /// <summary>
        /// Tipo de Boleto : Forma de Recebimento.
        /// </summary>
        public const string TipoBoletoReceber = "I";

        /// <summary>
        /// Tipo de Boleto : Forma de Pagamento.
        /// </summary>
        public const string TipoBoletoPagar = "O";
    }

    /// <summary>
    /// Classe com os status dos boletos do banco SAP.
    /// </summary>
    public class TipoStatusBoletoReceberSap
    {
        /// <summary>
        /// Status do Boleto : Gerado.
        /// </summary>
        public const string StatusGerado = "G";

        /// <summary>
        /// Status do Boleto : Confirmado.
        /// </summary>
        public const string StatusConfirmado = "D";

        /// <summary>
        /// Status do Boleto : Pago.
        /// </summary>
        public const string StatusPago = "P";
    }
}
