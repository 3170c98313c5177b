using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Infra.Arquivos.Pagamento.Comprovantes
{
    /// <summary>
    /// Data of one payment receipt, as the receipt template (ComprovanteModelo.frx, data source
    /// "ComprovantePagamentos") and the e-mail templates read it. Dates are kept as the text shown.
    /// </summary>
    public class ComprovantePagamento
    {
        public int NumeroBoleto { get; set; }
        public string CodigoParceiro { get; set; }
        public string NumeroDaNota { get; set; }
        public string MeioDePagamento { get; set; }

        /// <summary>
        /// The bank payment form of a tax payment; the payment means when none is set (as the
        /// e-mail text names it).
        /// </summary>
        public string FormaDePagamentoBanco { get => _formaDePagamentoBanco ?? MeioDePagamento; set => _formaDePagamentoBanco = value; }
        private string _formaDePagamentoBanco;

        /// <summary>
        /// Revenue code and reference month ("MM/yyyy") of a tax payment.
        /// </summary>
        public string CodigoDaReceita { get; set; }
        public string MesAnoReferencia { get; set; }

        public string NomePagador { get; set; }
        public string CpfcnpjPagador { get; set; }
        public string CodigoBanco { get; set; }
        public string NomeDoBanco { get; set; }
        public string BancoPagador { get; set; }
        public string AgenciaPagador { get; set; }
        public string ContaPagador { get; set; }

        public string NomeFavorecido { get; set; }
        public string CpfCnpjFavorecido { get; set; }
        public string BancoFavorecido { get; set; }
        public string AgenciaFavorecido { get; set; }
        public string ContaFavorecido { get; set; }
        public bool PagamentoComChavePix { get; set; }

        /// <summary>
        /// The favoured party's branch and account, or the Pix key when paid by key.
        /// </summary>
        public string AgenciaContaOuChavePix { get; set; }

        public string CodigoBarras { get; set; }
        public string LinhaDigitavel { get; set; }
        public string DataVencimento { get; set; }
        public string DataPagamento { get; set; }
        public decimal ValorTitulo { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal ValorMultaMora { get; set; }
        public decimal ValorPagamento { get; set; }
        public string Autenticacao { get; set; }
        public string Observacao { get; set; }

        /// <summary>
        /// The paying bank's logo, loaded when the receipt is printed.
        /// </summary>
        public Imagem LogoBanco { get; set; }

        /// <summary>
        /// Only false skips the HTML route that adjusts the PDF's resolution.
        /// </summary>
        public bool? AjustarDpiNoPdf { get; set; }
    }
}
