/*
 * Holds the fixed allow-list of property names, per document type, that may become fiscal
 * file-name variables. The location service checks each public scalar property it reads by
 * reflection against this list. A property missing here is never listed, previewed or filled. A
 * listed name only counts if the type really has it as a readable scalar property.
 */
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;

using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls
{
    public static class VariaveisPermitidasDeArquivoFiscal
    {
        /// <summary>
        /// The keys are exact types, and each name set uses ordinal, case-sensitive comparison.
        /// Equivalent fields can carry different names across types, for example DataEmissao on
        /// InvoiceProcesso versus DataDeEmissao on TaxOneDocumento, so a pattern written for one
        /// origin may not fill for another.
        /// </summary>
        private static readonly Dictionary<Type, HashSet<string>> PermitidasPorTipo = new Dictionary<Type, HashSet<string>>
        {
            {
                typeof(InvoiceProcesso),
                new HashSet<string>(StringComparer.Ordinal)
                {
                    "ChaveNfe",
                    "DocumentoId",
                    "NumeroSerial",
                    "NumeroProtocolo",
                    "NumeroLote",
                    "SerieNotaFiscal",
                    "DataEmissao",
                    "DataDeAutorizacao",
                    "ModeloId",
                    "VersaoLayoutId",
                    "VersaoLayout",
                    "EmpresaId"
                }
            },
            {
                typeof(TaxOneDocumento),
                new HashSet<string>(StringComparer.Ordinal)
                {
                    "ChaveNfe",
                    "DocumentoId",
                    "SerialNfSe",
                    "NumeroRps",
                    "NumeroLoteCustomizado",
                    "SequencialLoteCustomizado",
                    "LoteId",
                    "LoteDeEnvio",
                    "DataDeEmissao",
                    "DataDeAutorizacao",
                    "CodigoCancelamento",
                    "NfseASerSubstituida",
                    "EmpresaId"
                }
            },
            {
                typeof(NfeTerceiro),
                new HashSet<string>(StringComparer.Ordinal)
                {
                    "Chave",
                    "DocumentoId",
                    "Numero",
                    "Protocolo",
                    "DataEmissao"
                }
            },
            {
                typeof(NfseTerceiro),
                new HashSet<string>(StringComparer.Ordinal)
                {
                    "Chave",
                    "DocumentoId",
                    "Numero",
                    "NumeroNfse",
                    "NumeroRps",
                    "Protocolo",
                    "DataEmissao",
                    "Modelo"
                }
            }
        };

        /// <summary>
        /// Returns false for any type absent from the dictionary, derived types included, and for
        /// names that differ only in letter case.
        /// </summary>
        public static bool EhPermitida(Type tipoDeCorrelacao, string nomeDaPropriedade)
            => PermitidasPorTipo.TryGetValue(tipoDeCorrelacao, out var permitidas) && permitidas.Contains(nomeDaPropriedade);
    }
}
