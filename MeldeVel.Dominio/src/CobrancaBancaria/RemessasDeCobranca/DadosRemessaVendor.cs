using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    /// <summary>
    /// The vendor financing terms entered for an inclusion remittance: contract number, the
    /// buyer's and seller's rates and how the IOF is paid.
    /// </summary>
    public class DadosRemessaVendor
    {
        public string Contrato { get; set; }
        public decimal TaxaComprador { get; set; }
        public decimal TaxaVendedor { get; set; }
        public FormaPagamentoIofVendorEnum FormaPagamentoIof { get; set; }
    }
}
