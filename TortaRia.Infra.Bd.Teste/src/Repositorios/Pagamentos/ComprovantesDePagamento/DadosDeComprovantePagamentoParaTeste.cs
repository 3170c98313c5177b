/*
 * Creates a payment receipt that sets only the payer name and the title value. By default the name
 * is null and the value is zero, and every other property keeps its default.
 */
using MeldeVel.Infra.Arquivos.Pagamento.Comprovantes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento;

public static class DadosDeComprovantePagamentoParaTeste
{
    public static ComprovantePagamento ObterComprovantePagamento(string? nomePagador = null, decimal valorTitulo = 0)
    {
        var comprovante = new ComprovantePagamento()
        {
            NomePagador = nomePagador,
            ValorTitulo = valorTitulo
        };

        return comprovante;
    }
}
