/*
 * Holds combo option lists for renegotiation: payment forms for installments and proposals,
 * sellers and boleto generation. All four start empty.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.ViewModels.Renegociacoes;

public class RenegociacaoAuxiliaresDto
{
    public RenegociacaoAuxiliaresDto()
    {
        FormasDePagamentoParcela = new List<DadosParaCombo>();
        FormasDePagamentoProposta = new List<DadosParaCombo>();
        Vendedores = new List<DadosParaCombo>();
        GerarBoletos = new List<DadosParaCombo>();
    }
    public List<DadosParaCombo> FormasDePagamentoParcela { get; set; }
    public List<DadosParaCombo> FormasDePagamentoProposta { get; set; }
    public List<DadosParaCombo> Vendedores { get; set; }
    /// <summary>
    /// The internal setter lets only this assembly replace the list. Other code can read it and
    /// change its contents.
    /// </summary>
    public List<DadosParaCombo> GerarBoletos { get; internal set; }
}
