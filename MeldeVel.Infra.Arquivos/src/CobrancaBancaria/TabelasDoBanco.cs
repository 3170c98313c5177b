/*
 * Default tables used when reading and writing remittance and return files. They map occurrence
 * codes to slip statuses, remittance action codes to descriptions, and document-kind codes to both
 * names and printed abbreviations. The two document-kind tables use the same eight codes, so an
 * override that adds a kind to one must add it to the other for that code to have both a name and
 * an abbreviation. Occurrences are built through one helper that stores each status as its integer
 * value.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Lookup tables of a bank's remittance and return files. The defaults are the codes most
    /// banks share in the 400-column layout; a bank overrides the tables that differ. Each call
    /// builds a new table.
    /// </summary>
    public class TabelasDoBanco
    {
        /// <summary>
        /// Return-file occurrence codes with the slip status each one implies.
        /// </summary>
        public virtual List<OcorrenciaBancaria> OcorrenciaBancarias()
        {
            // Several codes share a status: 06 and 17 both give Baixado, 09 and 10 both give
            // Cancelado, and 03 and 24 both give Rejeitado. Codes for abatements, due-date
            // changes, protest steps, fees and rejected instructions map to NaoAlterar. Codes are
            // two-digit strings, so a lookup of 6 instead of 06 finds nothing.
            return new List<OcorrenciaBancaria>
            {
                Ocorrencia("02", "Entrada Confirmada", StatusDeBoletoEnum.Confirmado),
                Ocorrencia("03", "Entrada Rejeitada", StatusDeBoletoEnum.Rejeitado),
                Ocorrencia("06", "Liquidação Normal", StatusDeBoletoEnum.Baixado),
                Ocorrencia("09", "Baixado Automaticamente", StatusDeBoletoEnum.Cancelado),
                Ocorrencia("10", "Baixado Conforme Instruções", StatusDeBoletoEnum.Cancelado),
                Ocorrencia("12", "Abatimento Concedido", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("13", "Abatimento Cancelado", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("14", "Vencimento Alterado", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("15", "Liquidação em Cartório", StatusDeBoletoEnum.BaixaEmCartorio),
                Ocorrencia("17", "Liquidação após Baixa", StatusDeBoletoEnum.Baixado),
                Ocorrencia("19", "Confirmação de Instrução de Protesto", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("20", "Confirmação de Sustação de Protesto", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("23", "Entrada do Título em Cartório", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("24", "Entrada Rejeitada por CEP Irregular", StatusDeBoletoEnum.Rejeitado),
                Ocorrencia("27", "Baixa Rejeitada", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("28", "Débito de Tarifas e Custas", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("30", "Alteração de Outros Dados Rejeitada", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("32", "Instrução Rejeitada", StatusDeBoletoEnum.NaoAlterar)
            };
        }

        /// <summary>
        /// Remittance actions: code and description.
        /// </summary>
        public virtual Dictionary<string, string> ObterAcoesDaRemessa()
        {
            // Keys are two-digit strings with gaps, such as no 03, 07 or 08. A Dictionary
            // initializer throws on a duplicate key, so an override that repeats a code fails as
            // soon as the method is called.
            return new Dictionary<string, string>
            {
                {"01", "Remessa"},
                {"02", "Pedido de Baixa"},
                {"04", "Concessão de Abatimento"},
                {"05", "Cancelamento de Abatimento"},
                {"06", "Alteração de Vencimento"},
                {"09", "Pedido de Protesto"},
                {"18", "Sustar Protesto e Baixar Título"},
                {"19", "Sustar Protesto e Manter em Carteira"},
                {"31", "Alteração de Outros Dados"}
            };
        }

        /// <summary>
        /// Document kinds: code and name.
        /// </summary>
        public virtual Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            // Keys match the abbreviation table one for one. For example, 12 is Duplicata de
            // Serviço here and DS there.
            return new Dictionary<string, string>
            {
                {"01", "Duplicata Mercantil"},
                {"02", "Nota Promissória"},
                {"03", "Nota de Seguro"},
                {"05", "Recibo"},
                {"10", "Letra de Câmbio"},
                {"11", "Nota de Débito"},
                {"12", "Duplicata de Serviço"},
                {"99", "Outros"}
            };
        }

        /// <summary>
        /// Document kinds: code and the abbreviation printed on the slip.
        /// </summary>
        public virtual Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return new Dictionary<string, string>
            {
                {"01", "DM"},
                {"02", "NP"},
                {"03", "NS"},
                {"05", "RC"},
                {"10", "LC"},
                {"11", "ND"},
                {"12", "DS"},
                {"99", "OU"}
            };
        }

        /// <summary>
        /// The status enum is stored as its integer value in StatusTitulo, so the enum's numbering,
        /// not its name, is what each occurrence carries.
        /// </summary>
        private static OcorrenciaBancaria Ocorrencia(string codigo, string descricao, StatusDeBoletoEnum status)
        {
            return new OcorrenciaBancaria { Codigo = codigo, Descricao = descricao, StatusTitulo = (int)status };
        }
    }
}
