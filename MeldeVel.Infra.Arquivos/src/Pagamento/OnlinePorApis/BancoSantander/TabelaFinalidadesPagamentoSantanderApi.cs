/*
 * Maps numeric payment-purpose codes to fixed uppercase descriptions and looks up a description
 * from a code given as text. ObterDescricaoPor parses the text to an int and then searches a
 * dictionary that ObterFinalidades builds afresh.
 */
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSantander;

public class TabelaFinalidadesPagamentoSantanderApi
{
    public string ObterDescricaoPor(string codigo)
    {
        // Null, empty or non-numeric text returns null instead of throwing. Text that parses still
        // matches, so "005" becomes 5 and yields PAGAMENTO_DE_FORNECEDORES.
        if (!int.TryParse(codigo, out var codigoInt)) return null;

        // When no key matches, FirstOrDefault returns a default KeyValuePair whose Value is null,
        // so an absent code such as 2 also yields null.
        return ObterFinalidades().FirstOrDefault(c => c.Key == codigoInt).Value;
    }
    /// <summary>
    /// Builds a new dictionary on each call, so a caller that changes the result does not affect
    /// other lookups. The codes are not contiguous.
    /// </summary>
    public Dictionary<int, string> ObterFinalidades()
    {
        return new Dictionary<int, string>
        {
            { 1, "PAGAMENTO_DE_IMPOSTOS_TRIBUTOS_E_TAXAS" },
            { 3, "PAGAMENTO_DE_DIVIDENDOS" },
            { 4, "PAGAMENTO_DE_SALARIOS" },
            { 5, "PAGAMENTO_DE_FORNECEDORES" },
            { 6, "PAGAMENTO_DE_HONORARIOS" },
            { 7, "PAGAMENTO_DE_ALUGUEIS_E_TAXAS_DE_CONDOMINIO" },
            { 8, "PAGAMENTO_DE_DUPLICATAS_E_TITULOS" },
            { 9, "PAGAMENTO_DE_MENSALIDADE_ESCOLAR" },
            { 10, "CREDITO_EM_CONTA" },
            { 11, "PAGAMENTO_A_CORRETORAS" },
            { 13, "PAGAMENTO_DE_TARIFAS_PELA_PRESTACAO_DE_SERVICOS_DE_ARRECADACAO_DE_CONVENIOS" },
            { 43, "PATROCINIO_COM_INCENTIVO_FISCAL" },
            { 44, "DOACAO_COM_INCENTIVO_FISCAL" },
            { 47, "PAGAMENTO_DE_RESCISAO_DE_CONTRATO_DE_TRABALHO" },
            { 101, "PENSAO_ALIMENTICIA" },
            { 109, "CESSAO_DE_CREDITO_AJUSTES_DIVERSOS" },
            { 113, "PAGAMENTO_DE_OPERACOES_DE_CREDITO_POR_CLIENTE" },
            { 139, "CREDITO_AO_CONSUMIDOR_DECORRENTE_DE_PROGRAMA_DE_INCENTIVO_FISCAL" },
            { 300, "RESTITUICAO_DE_IMPOSTO_DE_RENDA" },
            { 509, "PAGAMENTO_DE_DESPESAS_COM_SINISTROS" },
            { 99999, "OUTROS" }
        };
    }
}
