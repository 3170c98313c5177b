using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.Mexico.PayLink1024.Registros
{
    /// <summary>
    /// Payment record. The field widths must add up to exactly 1024 characters, the length that the
    /// return reader checks before it picks this class. Any change to a width must be offset in
    /// Brancos2.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class PayRecord1024
    {
        /// <summary>
        /// Constante com o valor: "PAY"
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoRegistro = "PAY";

        /// <summary>
        /// The order of the fields is the order of the columns. Reordering the declarations moves
        /// data into the wrong columns.
        /// </summary>
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroContaCliente;

        /// <summary>
        /// AAMMDD
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(ConverterKind.Date, "yyMMdd")]
        public DateTime DataPagamento;
        /// <summary>
        /// Inteiro preenchido com zero a esquerda. (003)
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoTransacao;
        
        /// <summary>
        /// The reader trims this value and uses it as the transaction's own reference number.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string SuasReferencias;
        
        /// <summary>
        /// Kept as a string, so the leading zeros stay as they are and no number parsing is done.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencial;

        /// <summary>
        /// The reader strips symbols and spaces from this value and uses the result as the document
        /// number of the beneficiary.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoBeneficiario;
        
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Moeda;
        
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IdBeneficiario;
        
        /// <summary>
        /// The reader copies this one value into both the document amount and the payment amount.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTotalTransacao;

        /// <summary>
        /// Kept as raw text, unlike DataPagamento, so an empty or invalid date here does not stop
        /// the read.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DataVencimento;
        
        //DETALHES1-4 = Linhas informativas adicionais
        [FieldFixedLength(35)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Detalhes1;
        
        /// <summary>
        /// Free-text continuation of the detail lines, 35 characters each.
        /// </summary>
        [FieldFixedLength(35)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Detalhes2;

        [FieldFixedLength(35)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Detalhes3;
        
        [FieldFixedLength(35)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Detalhes4;

        /// <summary>
        /// TIPOS_DE_IMPOSTO_e_PAGAMENTO
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDocumento;

        /// <summary>
        /// Holds codes such as those in TipoContaCitiBanamexMexico.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeContaCliente;

        /// <summary>
        /// The reader uses this value both as the beneficiary name and as the payee name.
        /// </summary>
        [FieldFixedLength(80)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeBeneficiario;
        
        [FieldFixedLength(35)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoBeneficiario;
        
        [FieldFixedLength(35)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoComplementoBeneficiario;
        
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CidadeBeneficiario;

        /// <summary>
        /// o Not required for payments to Angola, Barbados, Brunei, China, colombia, Cyprus, Egypt, Greece, Guatemala, Hungary, India, Israel, Italy,
        /// Japan, Jordan, Kenya, Malaysia, Morocco, Pakistan, Panama, Poland, Portugal, Russia, Singapore, Slovakia, South África, South  Korea, Sri lanka,
        /// Switzerland, Taiwan(China), Thailand, Uganda, United Kingdom, Vietnam
        ///Required for payments to Australia, Canada
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EstadoBeneficiario;

        /// <summary>
        /// o Not required for payments to Brunei, Dominican Republic, Egypt, Israel
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodigoPostalBeneficiario;
        
        /// <summary>
        /// Free text. It is not parsed, so formatting characters are kept.
        /// </summary>
        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroTelefoneBeneficiario;

        /// <summary>
        /// o Required for payments to The People’s Republic of China to specify the Bank Identifier of the Bank where the Account is held.
        ///  - 604 para BNCO CITIBANK S A
        ///  - 030 para CITIBANK MEXICO
        ///  - 012 para BAMAR
        ///  - 003 para NOVA ATLANTICO
        /// o Optional for payments to US ACH, US Check and US FedWire.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoBancoBeneficiario;
        
        /// <summary>
        /// Left-aligned and padded with spaces, unlike the bank code, which is padded with zeros.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaBeneficiario;
        
        /// <summary>
        /// Up to 35 characters. Longer values do not fit this fixed layout.
        /// </summary>
        [FieldFixedLength(35)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ContaBeneficiario;
        
        /// <summary>
        /// Valores entre 01 e 16.
        /// o Not required for payments to Angola
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeContaBeneficiario;
        
        /// <summary>
        /// Bank address as free text, padded with spaces.
        /// </summary>
        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoBancoDoBeneficiario;
       
        /// <summary>
        /// Kept as text and not converted to decimal, so blanks are accepted here.
        /// </summary>
        [FieldFixedLength(17)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ImpostoDeImporte;

        /// <summary>
        /// Sempre branco
        /// </summary>
        /// <remarks>
        /// Cliente não precisa disso no pagamento, deve ficar sempre branco.
        /// </remarks>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string BandeiraPrioridade;

        /// <summary>
        /// Sempre branco
        /// </summary>
        /// <remarks>
        /// Cliente não precisa disso no pagamento, deve ficar sempre branco.
        /// </remarks>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Confidencial;
        
        /// <summary>
        /// Two-character code, padded with spaces.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CredenciamentoBeneficiario;
        
        /// <summary>
        /// Padded to 20 characters with spaces.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDaContaBanamex;

        /// <summary>
        /// Sempre branco
        /// </summary>
        /// <remarks>
        /// Cliente não precisa disso no pagamento, deve ficar sempre branco.
        /// </remarks>
        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroFaxBeneficiario;
        
        /// <summary>
        /// Sempre branco
        /// </summary>
        /// <remarks>
        /// Cliente não precisa disso no pagamento, deve ficar sempre branco.
        /// </remarks>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeFaxBeneficiario;
        
        /// <summary>
        /// Sempre branco
        /// </summary>
        /// <remarks>
        /// Cliente não precisa disso no pagamento, deve ficar sempre branco.
        /// </remarks>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DepartamentoFaxBeneficiario;
        
        /// <summary>
        /// Ten-character account, left-aligned.
        /// </summary>
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ContaCitibank;
        
        /// <summary>
        /// Two-character type code for the account above.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeContaCitibank;

        /// <summary>
        /// Sempre branco
        /// </summary>
        /// <remarks>
        /// Cliente não precisa disso no pagamento, deve ficar sempre branco.
        /// </remarks>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string LocalDePagamento;
        
        /// <summary>
        /// Payment identifier of up to 50 characters.
        /// </summary>
        [FieldFixedLength(50)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IdPagamento;
        
        /// <summary>
        /// Sempre preenhcido com zeros.
        /// </summary>
        /// <remarks>
        /// Clientes que não emitirem pagamentos devem operar este campo com zeros sem informação adicional
        /// </remarks>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoAtivoNoChile;
        
        /// <summary>
        /// Up to 50 characters. It is not checked for format.
        /// </summary>
        [FieldFixedLength(50)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EmailBeneficiario;

        /// <summary>
        /// Sempre todos zeros.
        /// </summary>
        /// <remarks>
        /// Clientes que não emitirem pagamentos devem operar este campo com zeros sem informação adicional.
        /// </remarks>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorMaximoDoPagamento;
        
        /// <summary>
        /// Sempre branco
        /// </summary>
        /// <remarks>
        /// Cliente não precisa disso no pagamento, deve ficar sempre branco.
        /// </remarks>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoDeAtualizacao;

        /// <summary>
        /// Sempre branco
        /// </summary>
        /// <remarks>
        /// Cliente não precisa disso no pagamento, deve ficar sempre branco.
        /// </remarks>
        [FieldFixedLength(11)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NotificacaoAoBeneficiario;

        /// <summary>
        /// Sempre branco
        /// </summary>
        /// <remarks>
        /// Cliente não precisa disso no pagamento, deve ficar sempre branco.
        /// </remarks>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string BandeiraDeChequeImpressa;

        /// <summary>
        /// Sempre branco
        /// </summary>
        /// <remarks>
        /// Cliente não precisa disso no pagamento, deve ficar sempre branco.
        /// </remarks>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string BandeiraPagamentoCorrespondente;

        /// <summary>
        /// Constante com valor 485
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroPaisCliente = "485";

        /// <summary>
        /// Padding that closes the record at 1024 characters.
        /// </summary>
        [FieldFixedLength(254)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
