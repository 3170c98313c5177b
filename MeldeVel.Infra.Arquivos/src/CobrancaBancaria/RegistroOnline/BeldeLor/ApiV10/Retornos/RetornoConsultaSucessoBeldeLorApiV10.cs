namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10.Retornos
{
    /// <summary>
    /// Query reply of one title: its state code and, once paid, the dates (dd.MM.yyyy) and the
    /// amounts received. status is not sent by the bank: the reader fills it with the state's text.
    /// </summary>
    public class RetornoConsultaSucessoBeldeLorApiV10
    {
        public int codigoEstadoTituloCobranca { get; set; }
        public string status { get; set; }
        public string dataCreditoLiquidacao { get; set; }
        public string dataRecebimentoTitulo { get; set; }
        public decimal valorPagoSacado { get; set; }
        public decimal valorCreditoCedente { get; set; }
        public decimal valorJuroMoraRecebido { get; set; }
        public decimal valorMultaRecebido { get; set; }
        public decimal valorDescontoUtilizado { get; set; }
        public decimal valorImpostoSobreOprFinanceirasRecebidoTitulo { get; set; }
        public decimal valorAbatimentoTotal { get; set; }
    }
}
