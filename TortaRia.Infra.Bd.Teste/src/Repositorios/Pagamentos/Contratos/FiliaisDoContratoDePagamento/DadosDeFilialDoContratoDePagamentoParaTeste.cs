/*
 * Builds one branch-of-contract fixture in two forms: a FilialDoContratoDePagamento entity and a
 * dictionary of column values. Both come from the same four parameters and the same fixed accounts
 * and note. The tests insert the dictionary into the table and compare the stored row with the
 * entity built from identical arguments.
 */
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos.FiliaisDoContratoDePagamento;

public static class DadosDeFilialDoContratoDePagamentoParaTeste
{
    /// <summary>
    /// Cria uma instância de entidade FilialDoContratoDePagamento para testes
    /// </summary>
    public static FilialDoContratoDePagamento ObterFilialDoContrato(int contratoId = 1, int filialId = 1, string filialNome = "Filial Teste", bool transitoria = false)
    {
        return new FilialDoContratoDePagamento
        {
            ContratoId = contratoId,
            FilialId = filialId,
            FilialNome = filialNome,
            Transitoria = transitoria,
            ContaDebito = "1",
            ContaCredito = "2",
            ObservacaoLcm = "Observação de teste",
            ContaTransitoria = "3"
        };
    }

    /// <summary>
    /// Cria uma instância de dicionário com os dados de FilialDoContratoDePagamento para testes
    /// </summary>
    public static Dictionary<string, object> ObterFilialDoContratoDados(int contratoId = 1, int filialId = 1, string filialNome = "Filial Teste", bool transitoria = false)
    {
        // Keys are string literals that must match both the table's columns and the entity's
        // properties. The account values are strings such as "1", not numbers.
        return new Dictionary<string, object>
        {
            ["ContratoId"] = contratoId,
            ["FilialId"] = filialId,
            ["FilialNome"] = filialNome,
            ["Transitoria"] = transitoria,
            ["ContaDebito"] = "1",
            ["ContaCredito"] = "2",
            ["ObservacaoLcm"] = "Observação de teste",
            ["ContaTransitoria"] = "3"
        };
    }
}
