/*
 * Shapes the body of a successful emission: data holds numero, numeroCliente, codigoBarras and
 * indicadorBaseCentral, all kept as strings.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30.Retornos
{
    public class RetornoSucessoEmissaoBancoSafraApiV30
    {
        public Data data { get; set; }
    }

    public class Data
    {
        public string numero { get; set; }
        public string numeroCliente { get; set; }
        public string codigoBarras { get; set; }
        public string indicadorBaseCentral { get; set; }
    }
}
