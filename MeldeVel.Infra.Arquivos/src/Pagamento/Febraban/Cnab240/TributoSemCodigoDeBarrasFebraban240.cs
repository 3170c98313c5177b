namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240
{
    /// <summary>
    /// The fields that the return reader takes from any of the tax segments without bar code (GPS,
    /// DARF, DARF Simples, GARE-SP), in one shape, so that they share the Z matching and the
    /// building of the payment. Dates are kept as the ddMMyyyy text of the file.
    /// </summary>
    public class TributoSemCodigoDeBarrasFebraban240
    {
        public int CodigoDoLote { get; set; }
        public int Sequencia { get; set; }
        public int TipoDeMovimento { get; set; }
        public string CodigoDoBanco { get; set; }
        public string Contribuinte { get; set; }
        public string SeuNumero { get; set; }
        public string NossoNumero { get; set; }
        public string DataDoPagamento { get; set; }
        public string DataDeVencimento { get; set; }
        public decimal ValorDoPagamento { get; set; }
        public string OcorrenciasDeRetorno { get; set; }
    }
}
