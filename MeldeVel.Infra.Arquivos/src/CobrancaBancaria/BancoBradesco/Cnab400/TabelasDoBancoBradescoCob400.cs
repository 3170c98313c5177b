/*
 * Holds the fixed code tables of Bradesco's CNAB400 billing files, which every Bradesco CNAB400
 * layout class calls. Each return occurrence pairs a two-digit code with a description and the
 * slip status it maps to. Remittance actions, document kinds and their abbreviations are
 * code-to-text dictionaries. Every method builds a new collection per call, so nothing is cached
 * or shared between callers.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400
{
    /// <summary>
    /// Codes of the bank's 400-column billing files: remittance actions, document kinds and the
    /// return occurrences with the slip status each one implies.
    /// </summary>
    public class TabelasDoBancoBradescoCob400 : TabelasDoBanco
    {
        /// <summary>
        /// Each entry maps a return code to a StatusDeBoletoEnum value. For example, 06 maps to
        /// Baixado, 09 and 10 to Cancelado, 03 and 24 to Rejeitado, 15 to BaixaEmCartorio, and
        /// informational codes such as 14 or 28 to NaoAlterar.
        /// </summary>
        public override List<OcorrenciaBancaria> OcorrenciaBancarias()
        {
            // Because this is a list, a repeated code would simply be kept twice rather than
            // rejected, unlike the dictionaries below.
            return new List<OcorrenciaBancaria>
            {
                Ocorrencia("02", "Entrada Confirmada", StatusDeBoletoEnum.Confirmado),
                Ocorrencia("03", "Entrada Rejeitada", StatusDeBoletoEnum.Rejeitado),
                Ocorrencia("06", "Liquidação Normal", StatusDeBoletoEnum.Baixado),
                Ocorrencia("09", "Baixado Automaticamente via Arquivo", StatusDeBoletoEnum.Cancelado),
                Ocorrencia("10", "Baixado Conforme Instruções da Agência", StatusDeBoletoEnum.Cancelado),
                Ocorrencia("11", "Em Ser - Arquivo de Títulos Pendentes", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("12", "Abatimento Concedido", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("13", "Abatimento Cancelado", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("14", "Vencimento Alterado", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("15", "Liquidação em Cartório", StatusDeBoletoEnum.BaixaEmCartorio),
                Ocorrencia("16", "Título Pago em Cheque - Vinculado", StatusDeBoletoEnum.Baixado),
                Ocorrencia("17", "Liquidação após Baixa ou Título não Registrado", StatusDeBoletoEnum.Baixado),
                Ocorrencia("18", "Acerto de Depositária", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("19", "Confirmação de Recebimento de Instrução de Protesto", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("20", "Confirmação de Recebimento de Instrução de Sustação de Protesto", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("21", "Acerto do Controle do Participante", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("22", "Título com Pagamento Cancelado", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("23", "Entrada do Título em Cartório", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("24", "Entrada Rejeitada por CEP Irregular", StatusDeBoletoEnum.Rejeitado),
                Ocorrencia("25", "Confirmação de Recebimento de Instrução de Protesto Falimentar", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("27", "Baixa Rejeitada", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("28", "Débito de Tarifas/Custas", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("29", "Ocorrências do Pagador", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("30", "Alteração de Outros Dados Rejeitada", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("32", "Instrução Rejeitada", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("33", "Confirmação de Pedido de Alteração de Outros Dados", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("34", "Retirado de Cartório e Manutenção em Carteira", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("35", "Desagendamento do Débito Automático", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("40", "Estorno de Pagamento", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("55", "Sustado Judicial", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("68", "Acerto dos Dados do Rateio de Crédito", StatusDeBoletoEnum.NaoAlterar),
                Ocorrencia("69", "Cancelamento dos Dados do Rateio", StatusDeBoletoEnum.NaoAlterar)
            };
        }

        public override Dictionary<string, string> ObterAcoesDaRemessa()
        {
            // Keys are two-digit action codes held as text, such as "02" for Pedido de Baixa. A
            // collection initializer calls Add for each pair, so a duplicate key throws
            // ArgumentException every time this method runs.
            return new Dictionary<string, string>
            {
                {"01", "Remessa"},
                {"02", "Pedido de Baixa"},
                {"04", "Concessão de Abatimento"},
                {"05", "Cancelamento de Abatimento"},
                {"06", "Alteração de Vencimento"},
                {"07", "Alteração do Controle do Participante"},
                {"08", "Alteração de Seu Número"},
                {"09", "Pedido de Protesto"},
                {"18", "Sustar Protesto e Baixar Título"},
                {"19", "Sustar Protesto e Manter em Carteira"},
                {"31", "Alteração de Outros Dados"}
            };
        }

        public override Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            // The keys must match those in ObterSiglaEspeciesDeDocumentos one for one, so that 01
            // Duplicata pairs with DM and 99 Outros pairs with OU.
            return new Dictionary<string, string>
            {
                {"01", "Duplicata"},
                {"02", "Nota Promissória"},
                {"03", "Nota de Seguro"},
                {"04", "Cobrança Seriada"},
                {"05", "Recibo"},
                {"10", "Letras de Câmbio"},
                {"11", "Nota de Débito"},
                {"12", "Duplicata de Serviço"},
                {"31", "Cartão de Crédito"},
                {"32", "Boleto de Proposta"},
                {"99", "Outros"}
            };
        }

        public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            // Uses the same key set as ObterEspeciesDeDocumentos; a kind added there without an
            // entry here has no abbreviation in this dictionary.
            return new Dictionary<string, string>
            {
                {"01", "DM"},
                {"02", "NP"},
                {"03", "NS"},
                {"04", "CS"},
                {"05", "RC"},
                {"10", "LC"},
                {"11", "ND"},
                {"12", "DS"},
                {"31", "CC"},
                {"32", "BP"},
                {"99", "OU"}
            };
        }

        /// <summary>
        /// Builds one OcorrenciaBancaria and stores the enum as its int value in StatusTitulo, so
        /// the status list above stays a compact one-line-per-code table.
        /// </summary>
        private static OcorrenciaBancaria Ocorrencia(string codigo, string descricao, StatusDeBoletoEnum status)
        {
            return new OcorrenciaBancaria { Codigo = codigo, Descricao = descricao, StatusTitulo = (int)status };
        }
    }
}
