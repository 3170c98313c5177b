/*
 * Extension methods that translate between SAP single-letter codes and domain enums, for document
 * status and for item or service type. They also give display names for document objects and pick
 * the SAP table that holds each object type. Each string-to-enum and enum-to-string pair is a true
 * inverse only for known codes: unknown input falls to a default on both sides. A strange code
 * read in is therefore written back as the default letter.
 */
using System;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    /// <summary>
    /// Conversions between the SAP object types, document status and item/service letters and the
    /// enums of the domain, and the table that holds each object type.
    /// </summary>
    public static class TipoDeObjetosDoSapExtencao
    {
        /// <summary>
        /// Only "C" and "D" are mapped. Any other text, including "O", lowercase "c", empty or
        /// null, goes to the default branch and yields Aberto, so an unexpected code reads as open.
        /// </summary>
        public static StatusDoDocumentoEnum GetStatusDoDocumentoEnum(this string status)
        {
            switch (status)
            {
                case "C":
                    return StatusDoDocumentoEnum.Fechado;
                case "D":
                    return StatusDoDocumentoEnum.Delegada;
                default:
                    return StatusDoDocumentoEnum.Aberto;
            }
        }

        /// <summary>
        /// Aberto and any undefined enum value give "O". So "X" read through the method above
        /// becomes Aberto and is written back as "O".
        /// </summary>
        public static string GetStatusDoDocumentoEnum(this StatusDoDocumentoEnum status)
        {
            switch (status)
            {
                case StatusDoDocumentoEnum.Fechado:
                    return "C";
                case StatusDoDocumentoEnum.Delegada:
                    return "D";
                default:
                    return "O";
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive: only "S" is a service, and "s", "I", empty or
        /// null all give Item.
        /// </summary>
        public static TipoDeItemServicoEnum GetTipoDeItemServicoEnum(this string tipo) =>
            tipo == "S" ? TipoDeItemServicoEnum.Servico : TipoDeItemServicoEnum.Item;

        /// <summary>
        /// Inverse of the above: every value other than Servico is written as "I".
        /// </summary>
        public static string GetTipoDeItemServicoEnum(this TipoDeItemServicoEnum tipo) =>
            tipo == TipoDeItemServicoEnum.Servico ? "S" : "I";

        /// <summary>
        /// Display names only. Unlisted objects, such as NotaFiscalDeEntregaFutura, get an empty
        /// string even where ObterTabelaParaObjeto knows their table.
        /// </summary>
        public static string ObterNome(this ObjetoDeDocumentoEnum objeto)
        {
            switch (objeto)
            {
                case ObjetoDeDocumentoEnum.NotaFiscalDeSaida:
                    return "Nota Fiscal de Saída";
                case ObjetoDeDocumentoEnum.NotaDeCreditoDaSaida:
                    return "Nota Fiscal de Saída ( Devolução )";
                case ObjetoDeDocumentoEnum.Order:
                    return "Pedido de Venda";
                case ObjetoDeDocumentoEnum.NotaFiscalDeEntrada:
                    return "Nota Fiscal de Entrada";
                case ObjetoDeDocumentoEnum.NotaFiscalDeDevolcaoEntrada:
                    return "Nota de Crédito de Compra";
                case ObjetoDeDocumentoEnum.RecebimentoEfetuado:
                    return "Recebimento Efetuado";
                case ObjetoDeDocumentoEnum.LancamentoManual:
                    return "Lançamento Contábil Manual";
                case ObjetoDeDocumentoEnum.NotaFiscalDeSaidaDeDowPayment:
                    return "Adiantamento de Cliente";
                case ObjetoDeDocumentoEnum.NotaFiscalDeEntradaDeDowPayment:
                    return "Adiantamento para Fornecedor";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Casts the enum to int and delegates, so both overloads share one table and one default.
        /// </summary>
        public static string ObterTabelaParaObjeto(this ObjetoDeDocumentoEnum objeto, TipoDeObjectoEnum tipoDeObjeto = TipoDeObjectoEnum.Normal) =>
            ObterTabelaParaObjeto((int)objeto, tipoDeObjeto);

        /// <summary>
        /// The header table of the object type. A journal entry read as a title (installment) is
        /// read from its lines instead. An unknown type has no table and throws.
        /// </summary>
        public static string ObterTabelaParaObjeto(int objeto, TipoDeObjectoEnum tipoDeObjeto = TipoDeObjectoEnum.Normal)
        {
            // Any int is cast without a range check. A value outside the listed cases reaches the
            // default branch and throws.
            switch ((ObjetoDeDocumentoEnum)objeto)
            {
                case ObjetoDeDocumentoEnum.NotaFiscalDeSaida:
                // Falls through to the same table as NotaFiscalDeSaida.
                case ObjetoDeDocumentoEnum.NotaFiscalDeEntregaFutura:
                    return "OINV";
                case ObjetoDeDocumentoEnum.NotaDeCreditoDaSaida:
                    return "ORIN";
                case ObjetoDeDocumentoEnum.Order:
                    return "ORDR";
                case ObjetoDeDocumentoEnum.NotaFiscalDeEntrada:
                    return "OPCH";
                case ObjetoDeDocumentoEnum.NotaFiscalDeDevolcaoEntrada:
                    return "ORPC";
                case ObjetoDeDocumentoEnum.RecebimentoEfetuado:
                    return "ORCT";
                case (ObjetoDeDocumentoEnum)46: // vendor payment, whose attachment TodosOsAnexosSbo reads
                    return "OVPM";
                case ObjetoDeDocumentoEnum.LancamentoManual:
                    // tipoDeObjeto matters only here: Titulo picks JDT1, and every other kind
                    // picks OJDT.
                    return tipoDeObjeto == TipoDeObjectoEnum.Titulo ? "JDT1" : "OJDT";
                case ObjetoDeDocumentoEnum.NotaFiscalDeSaidaDeDowPayment:
                    return "ODPI";
                case ObjetoDeDocumentoEnum.NotaFiscalDeEntradaDeDowPayment:
                    return "ODPO";
                default:
                    // The exception carries the int that was passed, e.g. 999, as its actual
                    // value.
                    throw new ArgumentOutOfRangeException(nameof(objeto), objeto, "Tipo de objeto sem tabela no SAP");
            }
        }
    }
}
