/*
 * Creates a payment-method type for tests that stores the enum value as an int code, Ted by
 * default. The description is free text and is not derived from that value.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento;

public static class DadosDeTipoDeMeioDePagamentoParaTeste
{
    public static TipoDeMeioDePagamento ObterTipoDeMeioDePagamento(
        TiposDeMeioPagamento codigo = TiposDeMeioPagamento.Ted,
        string descricao = "Transferência")
    {
        var tipo = new TipoDeMeioDePagamento()
        {
            Codigo = (int)codigo,
            Descricao = descricao
        };

        return tipo;
    }
}
