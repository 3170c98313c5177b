/*
 * Carries payment-order data. OrdemDePagamentoDto groups orders, their payments and the selected
 * payments with a rejection reason, a contract, an order type and a flag.
 * OrdemDePagamentoFiltroDto holds a date range, a payment contract and option lists for filtering.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;

namespace TortaRia.Web.API.ViewModels.OrdemDePagamento;

public class OrdemDePagamentoDto
{
    /// <summary>
    /// The full type name is needed because inside this namespace OrdemDePagamento resolves to the
    /// namespace, not the domain class; all three lists start empty.
    /// </summary>
    public OrdemDePagamentoDto()
    {
        OrdensDePagamento = new List<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento>();
        PagamentosSelecao = new List<PagamentoSelecao>();
        PagamentoDaOrdemDePagamento = new List<PagamentoDaOrdemDePagamento>();
    }

    public List<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento> OrdensDePagamento { get; set; }
    public List<PagamentoDaOrdemDePagamento> PagamentoDaOrdemDePagamento { get; set; }
    public List<PagamentoSelecao> PagamentosSelecao { get; set; }
    public string MotivoReprovacao { get; set; }
    public int ContratoId { get; set; }
    public int TipoDaOrdemDePagamento { get; set; }
    public bool SomenteItem { get; set; }
}

public class OrdemDePagamentoFiltroDto
{
    public DateTime? DataOrdemInicio { get; set; }
    public DateTime? DataOrdemFim { get; set; }
    public ContratoBancarioDePagamento ContratoDePagamento { get; set; }
    /// <summary>
    /// This class has no constructor, so both lists are null until assigned.
    /// </summary>
    public List<DadosParaCombo> Situacoes { get; set; }
    public List<DadosParaCombo> TipoPagamento { get; set; }
    public bool UtilizarFuncionalidadeBoletosSap { get; set; }
}
