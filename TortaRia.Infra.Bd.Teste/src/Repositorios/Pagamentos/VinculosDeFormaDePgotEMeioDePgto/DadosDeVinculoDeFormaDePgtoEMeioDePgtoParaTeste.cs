/*
 * Builds the same link between a payment form and a payment means in two shapes: as a domain
 * object for repository calls and comparisons, and as a column-to-value map for raw table inserts.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;

public static class DadosDeVinculoDeFormaDePgtoEMeioDePgtoParaTeste
{
    public static VinculoDeFormaDePgtoEMeioDePgto ObterVinculo(
        string formaDePagamento = "FORMA_TESTE", 
        TiposDeMeioPagamento tipoDoMeioPagamento = TiposDeMeioPagamento.Boleto)
        => new()
        {
            FormaDePagamento = formaDePagamento,
            TipoDoMeioPagamento = tipoDoMeioPagamento
        };
    
    /// <summary>
    /// Keys are the table's column names; the enum is cast to int so the raw insert stores its
    /// number.
    /// </summary>
    public static Dictionary<string, object> ObterVinculoParaTeste(
        string formaDePagamento = "FORMA_TESTE",
        TiposDeMeioPagamento tipoDoMeioPagamento = TiposDeMeioPagamento.Boleto)
        => new() 
        { 
            ["FormaDePagamento"] = formaDePagamento, 
            ["TipoDoMeioPagamento"] = (int)tipoDoMeioPagamento 
        };
}
