namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV20.Retornos
{
    /// <summary>
    /// One title of the query of a period; dates come as dd.MM.yyyy.
    /// </summary>
    public class RetornoSucessoBoletosV20
    {
        public string numeroBoletoBB { get; set; }
        public int carteiraConvenio { get; set; }
        public int codigoEstadoTituloCobranca { get; set; }
        public string dataVencimento { get; set; }
        public string dataMovimento { get; set; }
        public string dataCredito { get; set; }
        public decimal valorAtual { get; set; }
        public decimal valorPago { get; set; }
    }
}
