/*
 * Holds the fixed code tables for the layout in IDServicosFianceirosCobLayout: document kinds with
 * long names and short abbreviations, remittance actions, and return occurrences, each occurrence
 * mapped to a title status. Each override builds a new collection from a literal initializer on
 * every call, so nothing is kept between calls or shared between callers. The two document-kind
 * tables use the same 23 two-digit keys. The action table and the occurrence list use the same 42
 * codes, so a code found in one member of each pair can be looked up in the other. A small
 * constants class gives the codes for the kind of registration number.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.IDServicosFianceiros
{
    /// <summary>
    /// Only the four overrides below are supplied, so any other member of TabelasDoBanco keeps its
    /// base behaviour. Every key is a two-character, zero-padded string, so a lookup with "1"
    /// instead of "01" finds nothing.
    /// </summary>
    public class TabelasIDServicosFianceirosCob444 : TabelasDoBanco
    {
        /// <summary>
        /// Maps each document-kind code to its display name. The keys are not in numeric order, and
        /// both "51" and "87" map to the same name, so a table reversed by name would keep only one
        /// of them. Names carry trailing spaces of uneven length, and callers get those spaces
        /// unless they trim.
        /// </summary>
        public override Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            // A collection initializer calls Add for each pair, so a key that is already present
            // throws ArgumentException when the method runs, not at compile time.
            return new Dictionary<string, string>()
            {
                {"01", "Duplicata Mercantil "},
                {"02", "Nota Promissória    "},
                {"03", "Nota de Seguro      "},
                {"04", "Cobrança Seriada    "},
                {"05", "Recibo              "},
                {"10", "Letras de Câmbio    "},
                {"11", "Nota de Débito      "},
                {"31", "Cartão de Crédito   "},
                {"51", "Cheque              "},
                {"87", "Cheque              "},
                {"52", "CHEQUE - MANUAL     "},
                {"60", "Contrato            "},
                {"41", "CCB Digital         "},
                {"13", "Precatórios         "},
                {"14", "Duplicata de Serviço Físico"},
                {"06", "Nota Promissória Física"},
                {"65", "FATURA DE CARTAO DE CREDITO"},
                {"21", "RENEGOCIACAO DA DIVIDA"},
                {"61", "Contrato Físico       "},
                {"62", "Confissão de Dívida   "},
                {"64", "ASSUNCAO DE DIVIDA    "},
                {"70", "CCB PRE DIGITAL       "},
                {"71", "CCB PRE BALCAO        "}
            };
        }

        /// <summary>
        /// Gives the short abbreviation for each code in ObterEspeciesDeDocumentos, with exactly
        /// the same 23 keys. Keep the keys of both tables in step so that no kind has a name
        /// without an abbreviation, or the reverse. Values are padded with trailing spaces, as in
        /// "DM" followed by spaces, and "51" and "87" again share "CHQ".
        /// </summary>
        public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            // The same initializer rule applies here: a repeated key throws ArgumentException on
            // the call.
            return new Dictionary<string, string>
            {
                {"01", "DM            "},
                {"02", "NP            "},
                {"03", "NS            "},
                {"04", "CS            "},
                {"05", "RCB           "},
                {"10", "LC            "},
                {"11", "NB            "},
                {"31", "CC            "},
                {"51", "CHQ           "},
                {"87", "CHQ           "},
                {"52", "CQM           "},
                {"60", "Contrato      "},
                {"41", "CCBD          "},
                {"13", "PRE           "},
                {"14", "DSF           "},
                {"06", "NPF           "},
                {"65", "FCC           "},
                {"21", "RED           "},
                {"61", "CF            "},
                {"62", "CD            "},
                {"64", "AD            "},
                {"70", "CCBPD         "},
                {"71", "CCBPB         "}                                                                
            };
        }

        /// <summary>
        /// Maps each remittance action code to its label. The keys are the same 42 codes as the
        /// Codigo values in OcorrenciaBancarias. "01" and "98" share the label AQUISIÇÃO, so a
        /// label alone does not identify a single code.
        /// </summary>
        public override Dictionary<string, string> ObterAcoesDaRemessa()
        {
            // Labels here are padded with trailing spaces, while OcorrenciaBancarias repeats the
            // same wording unpadded, so a label from one must be trimmed before it is compared
            // with a description from the other.
            return new Dictionary<string, string>
            {
                {"01", "AQUISIÇÃO                                             "},
                {"02", "BAIXA                                                 "},
                {"04", "ABATIMENTO CONCEDIDO                                  "},
                {"05", "AQUISIÇÃO VALOR ZERADO                                "},
                {"07", "BAIXA POR PREJUÍZO                                    "},
                {"09", "BAIXA POR CISÃO                                       "},
                {"10", "AQUISIÇÃO POR CISÃO                                   "},
                {"11", "AQUISIÇÃO DE CONTRATOS FUTUROS                        "},
                {"12", "CANCELAMENTO DE CESSÃO                                "},
                {"14", "LIQUIDAÇÃO PARCIAL                                    "},
                {"15", "LIQUIDAÇÃO NORMAL                                     "},
                {"18", "BAIXA PARCIAL DE CONTRATO FUTURO                      "},
                {"19", "PRORROGAÇÃO DE VENCIMENTO CCB                         "},
                {"20", "PRORROGAÇÃO DE VENCIMENTO PRAZO TIR                   "},
                {"21", "AQUISIÇÃO DE RENEGOCIAÇÃO DE DIVIDA                   "},
                {"22", "BAIXA DE CONFISSÃO DA DÍVIDA                          "},
                {"30", "BAIXA MIGRAÇÃO PARA CARTEIRA                          "},
                {"45", "BAIXA RECOMPRA SUBSTITUIÇÃO                           "},
                {"50", "BAIXA TRANSFERÊNCIA DE CONCILIAÇÃO                    "},
                {"51", "BAIXA RECUPERAÇÃO DE CRÉDITO EM PREJUÍZO              "},
                {"55", "EVENTOS SOBRE TITULOS BAIXADOS                        "},
                {"61", "AQUISIÇÃO DE CONTRATO FISICO                          "},
                {"64", "ENTRADA POR ASSUNÇÃO DE DÍVIDA                        "},
                {"65", "BAIXA POR ASSUNÇÃO DE DÍVIDA                          "},
                {"66", "WRITE-OFF APROVADO PELO ADM                           "},
                {"68", "BAIXA DE CHEQUE                                       "},
                {"69", "LIQUIDACAO PARCIAL DE CONTRATO FUTURO SEM FINANCEIRO  "},
                {"70", "PAGAMENTO PARCIAL SEM MOVIMENTO EM ABERTO             "},
                {"72", "RECOMPRA PARCIAL SEM ADIANTAMENTO                     "},
                {"73", "BAIXA POR CANCELAMENTO DE CESSÃO                      "},
                {"74", "BAIXA RECOMPRA                                        "},
                {"75", "BAIXA POR DEPOSITO CEDENTE                            "},
                {"76", "BAIXA POR DEPOSITO CONSULTORIA                        "},
                {"77", "BAIXA POR DEPOSITO SACADO                             "},
                {"78", "BAIXA DE SACADO ESPECIAL                              "},
                {"80", "BAIXA CONCILIAÇÃO                                     "},
                {"81", "BAIXA AUTOMATICA                                      "},
                {"82", "BAIXA POR CRÉDITO DE CONTA ESCROW                     "},
                {"84", "ENTRADA POR RECOMPRA TROCA DE TITULOS                 "},
                {"88", "ESTORNO DO ULTIMO MOVIMENTO                           "},
                {"97", "IMPLANTAÇÃO                                           "},
                {"98", "AQUISIÇÃO                                             "}                                
            };
        }
        /// <summary>
        /// Builds the return occurrence list, in which each entry pairs a code and unpadded
        /// description with a title status stored as an int through To&lt;int&gt;(). The status
        /// groups are as follows. Acquisitions, entries and codes such as "04" and "97" give
        /// Confirmado. Write-offs and normal settlement give Baixado. Cession cancellations and the
        /// buyback write-offs "45" and "74" give Cancelado. Partial events and "88" give
        /// NaoAlterar. "19" and "20" give AguardandoAlteracaoVencimento. Being a List, it accepts a
        /// duplicate code silently, unlike the dictionaries.
        /// </summary>
        public override List<OcorrenciaBancaria> OcorrenciaBancarias()
        {
            // Example: the entry with Codigo "15" carries Baixado, while "14", a partial
            // settlement, carries NaoAlterar.
            var lista = new List<OcorrenciaBancaria>
            {
                new OcorrenciaBancaria{Codigo = "01", Descricao = "AQUISIÇÃO", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo = "02", Descricao = "BAIXA", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "04", Descricao = "ABATIMENTO CONCEDIDO", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo = "05", Descricao = "AQUISIÇÃO VALOR ZERADO", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo = "07", Descricao = "BAIXA POR PREJUÍZO", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "09", Descricao = "BAIXA POR CISÃO", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "10", Descricao = "AQUISIÇÃO POR CISÃO", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo = "11", Descricao = "AQUISIÇÃO DE CONTRATOS FUTUROS", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo = "12", Descricao = "CANCELAMENTO DE CESSÃO", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()},
                new OcorrenciaBancaria{Codigo = "14", Descricao = "LIQUIDAÇÃO PARCIAL", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()},
                new OcorrenciaBancaria{Codigo = "15", Descricao = "LIQUIDAÇÃO NORMAL", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "18", Descricao = "BAIXA PARCIAL DE CONTRATO FUTURO", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()},
                new OcorrenciaBancaria{Codigo = "19", Descricao = "PRORROGAÇÃO DE VENCIMENTO CCB", StatusTitulo = StatusDeBoletoEnum.AguardandoAlteracaoVencimento.To<int>()},
                new OcorrenciaBancaria{Codigo = "20", Descricao = "PRORROGAÇÃO DE VENCIMENTO PRAZO TIR", StatusTitulo = StatusDeBoletoEnum.AguardandoAlteracaoVencimento.To<int>()},
                new OcorrenciaBancaria{Codigo = "21", Descricao = "AQUISIÇÃO DE RENEGOCIAÇÃO DE DIVIDA", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo = "22", Descricao = "BAIXA DE CONFISSÃO DA DÍVIDA", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "30", Descricao = "BAIXA MIGRAÇÃO PARA CARTEIRA", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "45", Descricao = "BAIXA RECOMPRA SUBSTITUIÇÃO", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()},
                new OcorrenciaBancaria{Codigo = "50", Descricao = "BAIXA TRANSFERÊNCIA DE CONCILIAÇÃO", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "51", Descricao = "BAIXA RECUPERAÇÃO DE CRÉDITO EM PREJUÍZO", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "55", Descricao = "EVENTOS SOBRE TITULOS BAIXADOS", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "61", Descricao = "AQUISIÇÃO DE CONTRATO FISICO", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo = "64", Descricao = "ENTRADA POR ASSUNÇÃO DE DÍVIDA", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo = "65", Descricao = "BAIXA POR ASSUNÇÃO DE DÍVIDA", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "66", Descricao = "WRITE-OFF APROVADO PELO ADM", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "68", Descricao = "BAIXA DE CHEQUE", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "69", Descricao = "LIQUIDACAO PARCIAL DE CONTRATO FUTURO SEM FINANCEIRO", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()},
                new OcorrenciaBancaria{Codigo = "70", Descricao = "PAGAMENTO PARCIAL SEM MOVIMENTO EM ABERTO", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()},
                new OcorrenciaBancaria{Codigo = "72", Descricao = "RECOMPRA PARCIAL SEM ADIANTAMENTO", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()},
                new OcorrenciaBancaria{Codigo = "73", Descricao = "BAIXA POR CANCELAMENTO DE CESSÃO", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()},
                new OcorrenciaBancaria{Codigo = "74", Descricao = "BAIXA RECOMPRA", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()},
                new OcorrenciaBancaria{Codigo = "75", Descricao = "BAIXA POR DEPOSITO CEDENTE", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "76", Descricao = "BAIXA POR DEPOSITO CONSULTORIA", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "77", Descricao = "BAIXA POR DEPOSITO SACADO", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "78", Descricao = "BAIXA DE SACADO ESPECIAL", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "80", Descricao = "BAIXA CONCILIAÇÃO", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "81", Descricao = "BAIXA AUTOMATICA", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "82", Descricao = "BAIXA POR CRÉDITO DE CONTA ESCROW", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria{Codigo = "84", Descricao = "ENTRADA POR RECOMPRA TROCA DE TITULOS", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo = "88", Descricao = "ESTORNO DO ULTIMO MOVIMENTO", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()},
                new OcorrenciaBancaria{Codigo = "97", Descricao = "IMPLANTAÇÃO", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo = "98", Descricao = "AQUISIÇÃO", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()}
            };
            // The list is new on each call, so callers can sort or filter it without affecting
            // later calls.
            return lista;
        }
    }

    /// <summary>
    /// String constants for the registration kind: "0" when none is given, "1" for CPF and "2" for
    /// CNPJ. Because they are const, their values are copied into calling assemblies at compile
    /// time, so changing one needs those assemblies rebuilt.
    /// </summary>
    public class TipoInscricaoIDServicosFianceiros
    {
        public const string NaoInformado = "0";
        public const string Cpf = "1";
        public const string Cnpj = "2";
    }
}
