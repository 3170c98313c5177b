/*
 * Builds a return-occurrence fixture in two forms: an OcorrenciaDeRetorno entity and a dictionary
 * with the same values. Both are keyed by bank code (default "001") and occurrence code (default
 * "00"), and both describe a paid, settled CNAB240 occurrence.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Bancos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ConfiguracoesDeBancos;

public static class DadosDeOcorrenciaDeRetornoParaTeste
{
    /// <summary>
    /// Cria uma instância de entidade OcorrenciaDeRetorno para testes
    /// </summary>
    public static OcorrenciaDeRetorno ObterOcorrenciaDeRetorno(string codigoDoBanco = "001", string codigo = "00")
    {
        return new OcorrenciaDeRetorno
        {
            CodigoDoBanco = codigoDoBanco,
            Codigo = codigo,
            Descricao = "Pagamento efetuado",
            Status = StatusDoPagamentoEnum.Pago,
            Situacao = BoletoSituacao.Liquidado,
            Layout = "CNAB240"
        };
    }

    /// <summary>
    /// Cria uma instância de dicionário com os dados de OcorrenciaDeRetorno para testes
    /// </summary>
    public static Dictionary<string, object> ObterOcorrenciaDeRetornoParaTeste(string codigoDoBanco = "001", string codigo = "00")
    {
        // Status and situation use literal keys and raw numbers instead of enums: the status enum
        // is cast to short and the boleto situation to int, so the stored values carry exactly
        // those types.
        return new Dictionary<string, object>
        {
            { nameof(OcorrenciaDeRetorno.CodigoDoBanco), codigoDoBanco },
            { nameof(OcorrenciaDeRetorno.Codigo), codigo },
            { nameof(OcorrenciaDeRetorno.Descricao), "Pagamento efetuado" },
            { "CodigoDoStatus", (short)StatusDoPagamentoEnum.Pago },
            { "SituacaoDoBoleto", (int)BoletoSituacao.Liquidado },
            { nameof(OcorrenciaDeRetorno.Layout), "CNAB240" },

        };
    }
}
