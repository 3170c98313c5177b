using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ConfiguracoesDeBancos;

public static class DadosDeFinalidadeDocOuTedParaTeste
{
    /// <summary>
    /// Cria uma instância de entidade FinalidadeDocOuTed para testes
    /// </summary>
    public static FinalidadeDocOuTed ObterFinalidadeDocOuTed(string codigoDoBanco = "001", string codigo = "01")
    {
        return new FinalidadeDocOuTed
        {
            CodigoDoBanco = codigoDoBanco,
            Codigo = codigo,
            Descricao = "Fornecedores em geral",
            TipoDePagamentoEnum = TipoDePagamentoBancoEnum.Boleto
        };
    }

    /// <summary>
    /// Cria uma instância de dicionário com os dados de FinalidadeDocOuTed para testes
    /// </summary>
    public static Dictionary<string, object> ObterFinalidadeDocOuTedParaTeste(string codigoDoBanco = "001", string codigo = "01")
    {
        // This dictionary has no payment-type column, so a row inserted from it does not carry the
        // Boleto type set on the entity above.
        return new Dictionary<string, object>
            {
                { nameof(FinalidadeDocOuTed.CodigoDoBanco), codigoDoBanco },
                { nameof(FinalidadeDocOuTed.Codigo), codigo },
                { nameof(FinalidadeDocOuTed.Descricao), "Fornecedores em geral" }
            };
    }
}
