/*
 * Carries a collection remittance and its boletos together with filter, due date, discount and
 * protest settings. Only the two lists are initialized, as empty.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;

namespace TortaRia.Web.API.ViewModels.RemessasCobranca;

public class RemessaCobrancaDto
{
    public RemessaCobrancaDto()
    {
        // FiltroDaRemessa and DadosRemessaVendor are not set here and stay null until assigned.
        this.RemessasCobranca = new List<RemessaCobranca>();
        RemessasCobrancaBoleto = new List<RemessaCobrancaBoleto>();
    }
    
    public List<RemessaCobranca> RemessasCobranca { get; set; }
    public List<RemessaCobrancaBoleto> RemessasCobrancaBoleto { get; set; }
    public FiltroBoletoCobranca FiltroDaRemessa { get; set; }
    public int Codigo { get; set; }
    public int ContratoId { get; set; }
    public int Status { get; set; }
    public string Ocorrencia { get; set; }
    /// <summary>
    /// Left unset, this holds DateTime.MinValue rather than null.
    /// </summary>
    public DateTime DataVencimento { get; set; }
    public decimal Desconto { get; set; }
    public DescontoAbatimentoEnum TipoDesconto { get; set; }
    public bool CalculaValorOuPercentual { get; set; }
    public int DiasProtestoNegativacao { get; set; }
    /// <summary>
    /// The enum type is fully qualified because its namespace is not imported in this file.
    /// </summary>
    public MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums.TipoProtestoNegativacaoEnum TipoProtestoNegativacao { get; set; }
    public DadosRemessaVendor DadosRemessaVendor { get; set; }
}
