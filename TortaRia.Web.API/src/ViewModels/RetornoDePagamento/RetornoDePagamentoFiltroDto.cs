/*
 * Filters payment returns by an order date range and a payment contract. The nullable dates let
 * either end of the range be left unset.
 */
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace TortaRia.Web.API.ViewModels.RetornoDePagamento;

public class RetornoDePagamentoFiltroDto
{
    public DateTime? DataOrdemInicio { get; set; }
    public DateTime? DataOrdemFim { get; set; }
    public ContratoBancarioDePagamento ContratoDePagamento { get; set; }
    public bool NaoUtilizarFuncionalidadeBoletosSap { get; set; }
}
