/*
 * Builds in-memory test rows, as dictionaries keyed by field name, for two kinds of renegotiation
 * records: parcel apportionments and proposal parcels. Each class has a builder with optional
 * parameters, so a test overrides only the fields it cares about. Each class also has a list
 * method that calls its builder with every argument given, producing a fixed set of rows. No state
 * is shared, and each call returns new dictionaries that callers may change freely.
 */
using System;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Renegociacoes
{
    public static class DadosDeRenegociacaoParcelaRateioParaTeste
    {
        /// <summary>
        /// DataDocumento takes a fixed fallback when null, since a DateTime cannot be a constant
        /// parameter default.
        /// </summary>
        public static Dictionary<string, object> ObterRenegociacaoParcelaRateio(
            int documentoId = 10,
            int tipoDocumento = 13,
            int parcelaId = 1,
            decimal valorParcela = 100m,
            decimal valorTaxaParcela = 1m,
            decimal valorMultaParcela = 2m,
            decimal valorJurosParcela = 3m,
            decimal valorDescontoParcela = 4m,
            int propostaId = 1,
            DateTime? dataDocumento = null,
            decimal valorImpostoRetido = 5m)
        {
            return new Dictionary<string, object>
            {
                ["DocumentoId"] = documentoId,
                ["TipoDocumento"] = tipoDocumento,
                ["ParcelaId"] = parcelaId,
                ["ValorParcela"] = valorParcela,
                ["ValorTaxaParcela"] = valorTaxaParcela,
                ["ValorMultaParcela"] = valorMultaParcela,
                ["ValorJurosParcela"] = valorJurosParcela,
                ["ValorDescontoParcela"] = valorDescontoParcela,
                ["PropostaId"] = propostaId,
                ["DataDocumento"] = dataDocumento ?? new DateTime(2026, 1, 1),
                ["ValorImpostoRetido"] = valorImpostoRetido
            };
        }

        /// <summary>
        /// The two rows differ in every field except TipoDocumento, which stays 13, so a test can
        /// tell them apart by DocumentoId, ParcelaId or PropostaId.
        /// </summary>
        public static List<Dictionary<string, object>> ObterRateiosParaTeste()
        {
            return new List<Dictionary<string, object>>
            {
                ObterRenegociacaoParcelaRateio(10, 13, 1, 100m, 1m, 2m, 3m, 4m, 1, new DateTime(2026, 1, 1), 5m),
                ObterRenegociacaoParcelaRateio(20, 13, 2, 200m, 2m, 3m, 4m, 5m, 2, new DateTime(2026, 1, 2), 6m)
            };
        }
    }

    public static class DadosDeRenegociacaoPropostaParaTeste
    {
        public static Dictionary<string, object> ObterRenegociacaoProposta(
            int parcelaId = 1,
            string parcelaDesc = "1/2",
            decimal valorParcela = 150m,
            DateTime? dataVencimento = null,
            string codigoFormaDePgto = "BOL",
            int gerarBoleto = 1,
            int renegociacaoId = 1,
            string nossoNumero = null,
            string numeroDeControle = null,
            int lancamentoEncargosId = 0)
        {
            // A null NossoNumero or NumeroDeControle is stored as a null entry rather than left
            // out, so every row has the same keys.
            return new Dictionary<string, object>
            {
                ["ParcelaId"] = parcelaId,
                ["ParcelaDesc"] = parcelaDesc,
                ["ValorParcela"] = valorParcela,
                ["DataVencimento"] = dataVencimento ?? new DateTime(2026, 7, 10),
                ["CodigoFormaDePgto"] = codigoFormaDePgto,
                ["GerarBoleto"] = gerarBoleto,
                ["RenegociacaoId"] = renegociacaoId,
                ["NossoNumero"] = nossoNumero,
                ["NumeroDeControle"] = numeroDeControle,
                ["LancamentoEncargosId"] = lancamentoEncargosId
            };
        }

        /// <summary>
        /// The first two rows share RenegociacaoId 1 as parcels "1/2" and "2/2", and only the first
        /// has NossoNumero, NumeroDeControle and a nonzero LancamentoEncargosId of 501. The third
        /// row reuses ParcelaId 1 under RenegociacaoId 2, with GerarBoleto 0 and a different
        /// payment code.
        /// </summary>
        public static List<Dictionary<string, object>> ObterPropostasParaTeste()
        {
            return new List<Dictionary<string, object>>
            {
                ObterRenegociacaoProposta(1, "1/2", 150m, new DateTime(2026, 7, 10), "BOL", 1, 1, "NN0001", "NC0001", 501),
                ObterRenegociacaoProposta(2, "2/2", 150m, new DateTime(2026, 8, 10), "BOL", 1, 1, null, null, 0),
                ObterRenegociacaoProposta(1, "1/1", 300m, new DateTime(2026, 9, 10), "PIX", 0, 2, null, null, 0)
            };
        }
    }
}
