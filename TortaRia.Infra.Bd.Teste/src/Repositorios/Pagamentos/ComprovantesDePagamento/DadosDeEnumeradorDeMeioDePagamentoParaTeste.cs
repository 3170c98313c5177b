/*
 * Creates an enumerator entry that pairs a payment-method value with its description, by default
 * TransferenciaEntreContas and its Portuguese label. Nothing here checks that id and description
 * match, so callers must keep them consistent.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento;

public static class DadosDeEnumeradorDeMeioDePagamentoParaTeste
{
    public static BaseParaEnumerador<TiposDeMeioPagamento> ObterEnumeradorDeMeioDePagamento(
        TiposDeMeioPagamento id = TiposDeMeioPagamento.TransferenciaEntreContas, 
        string descricao = "Transferência Entre Contas")
    {
        var enumerador = new BaseParaEnumerador<TiposDeMeioPagamento>()
        {
            ID = id,
            Description = descricao
        };

        return enumerador;
    }
}
