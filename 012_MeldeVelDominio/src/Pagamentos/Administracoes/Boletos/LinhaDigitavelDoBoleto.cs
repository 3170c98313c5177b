namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    public class LinhaDigitavelDoBoleto
    {
        public bool BoletoTemValor { get; set; }
        public bool BoletoTemVencimento { get; set; }
        public string CodigoDeBarras { get; set; }
        public string CodigoDoBanco { get; set; }
        public DateTime DataDeVencimento { get; set; }
        public string LinhaDigitavel { get; set; }
        public bool LinhaEhValida { get; set; }
        public TipoSegmentoDeBoletoEnum SegmentoDoBoleto { get; set; }
        public TiposDeMeioDePagamentoBoleto TipoDeBoleto { get; set; }
        public decimal ValorDoBoleto { get; set; }
    }
}
