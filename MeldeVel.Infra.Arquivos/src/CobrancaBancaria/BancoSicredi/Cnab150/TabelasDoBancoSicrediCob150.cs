/*
 * Holds the fixed code tables for Sicredi CNAB 150 files: return occurrences, document species
 * with their abbreviations and full names, and the remittance actions. Each method builds and
 * returns a new collection on every call, so callers can change what they get without touching
 * later results. Codes are two-digit strings, and many descriptions carry trailing spaces or tabs
 * that pad them to a fixed width.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

// ReSharper disable once CheckNamespace
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab150
{
    /// <summary>
    /// Overrides the table methods of TabelasDoBanco. Any code that works against TabelasDoBanco
    /// receives these CNAB 150 values when given this instance.
    /// </summary>
    public class TabelasDoBancoSicrediCob150 : TabelasDoBanco
    {
        /// <summary>
        /// Translates return codes into a title status. Of the 19 codes, only "00" (debit made) and
        /// "31" (debit made on a different date because of a holiday) map to Baixado; all the
        /// others map to Rejeitado. Codes that are not listed, such as "03" or "11", have no entry
        /// at all.
        /// </summary>
        public override List<OcorrenciaBancaria> OcorrenciaBancarias()
        {
            // Descriptions keep embedded tab characters and trailing spaces, so they should be
            // trimmed before being shown or compared.
            return new List<OcorrenciaBancaria>
                {
                     new OcorrenciaBancaria {Codigo = "00", Descricao = "Débito efetuado\t\t\t\t\t\t\t\t\t\t\t                        ", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "01", Descricao = "Débito não efetuado - Insuficiência de fundos \t\t\t\t\t\t\t\t\t    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "02", Descricao = "Débito não efetuado - Conta corrente não cadastrada \t\t\t\t\t\t\t\t", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "04", Descricao = "Débito não efetuado - Outras restrições \t\t\t\t\t\t\t\t\t\t\t", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "05", Descricao = "Débito não efetuado – valor do débito excede valor limite aprovado. \t\t\t\t", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "10", Descricao = "Débito não efetuado - Agência em regime de encerramento \t\t\t\t\t\t\t", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "12", Descricao = "Débito não efetuado - Valor inválido \t\t\t\t\t\t\t\t\t\t\t\t", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "13", Descricao = "Débito não efetuado - Data de lançamento inválida \t\t\t\t\t\t\t\t    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "14", Descricao = "Débito não efetuado - Agência inválida \t\t\t\t\t\t\t\t\t\t\t", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "15", Descricao = "Débito não efetuado - conta corrente inválida \t\t\t\t\t\t\t\t\t    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "18", Descricao = "Débito não efetuado - Data do débito anterior à do processamento \t\t\t\t\t", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "19", Descricao = "Débito não efetuado – Agência/Conta não pertence ao CPF/CNPJ informado             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "20", Descricao = "Débito não efetuado – conta conjunta não solidária                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "30", Descricao = "Débito não efetuado - Sem contrato de débito automático \t\t\t\t\t\t\t", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "31", Descricao = "Débito efetuado em data diferente da data informada – feriado na praça de débito \t", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "96", Descricao = "Manutenção do Cadastro “97” = Cancelamento - Não encontrado \t\t\t\t\t\t", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "97", Descricao = "Cancelamento - Não encontrado                                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "98", Descricao = "Cancelamento - Não efetuado, fora do tempo hábil \t\t\t\t\t\t\t\t\t", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                     new OcorrenciaBancaria {Codigo = "99", Descricao = "Cancelamento - cancelado conforme solicitação \t\t\t\t\t\t\t\t\t    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}
                 };
        }

        /// <summary>
        /// Maps the 13 species codes (01, 02, 03, 05, 08, 09, 10, 12, 13, 15, 25, 26 and 27) to
        /// short abbreviations such as "DM" or "DAU". Codes 04, 06, 07 and 11 are absent.
        /// </summary>
        public override Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            // These keys are the same as those returned by ObterSiglaEspeciesDeDocumentos, so a
            // code found in one dictionary is also found in the other.
            return new Dictionary<string, string>
                {
                    {"01", "DM"},
                    {"02", "NP"},
                    {"03", "NS"},
                    {"05", "REC"},
                    {"08", "LC"},
                    {"09", "WAR"},
                    {"10", "CH"},
                    {"12", "DS"},
                    {"13", "ND"},
                    {"15", "AS"},
                    {"25", "DAU"},
                    {"26", "DAE"},
                    {"27", "DAM"}
                };
        }

        /// <summary>
        /// Despite the method name, it returns the full species names rather than the
        /// abbreviations. Callers that need "DM" must use ObterEspeciesDeDocumentos instead.
        /// </summary>
        public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            // Each name is right-padded with spaces to 26 characters, the length of the longest
            // entry, "Dívida Ativa de Município ".
            return new Dictionary<string, string>
                {
                    {"01", "Duplicata Mercantil       "},
                    {"02", "Nota Promissória          "},
                    {"03", "Nota de Seguro            "},
                    {"05", "Recibo                    "},
                    {"08", "Letra de Câmbio           "},
                    {"09", "Warrant                   "},
                    {"10", "Cheque                    "},
                    {"12", "Duplicata de Serviço      "},
                    {"13", "Nota de Débito            "},
                    {"15", "Apólice de Seguro         "},
                    {"25", "Dívida Ativa da União     "},
                    {"26", "Dívida Ativa de Estado    "},
                    {"27", "Dívida Ativa de Município "}
                };
        }

        /// <summary>
        /// Lists the 25 remittance actions: codes 01 to 12, 16, 31 to 40, 85 and 86. Each
        /// description is padded with spaces to a common width, so trim it before comparing.
        /// </summary>
        public override Dictionary<string, string> ObterAcoesDaRemessa()
        {
            // A dictionary initializer throws on a duplicate key, so a code added twice here would
            // make every call fail.
            return new Dictionary<string, string>
                {
                    {"01", "Registro de títulos                                  "},
                    {"02", "Solicitação de baixa                                 "},
                    {"03", "Pedido de débito em conta                            "},
                    {"04", "Concessão de abatimento                              "},
                    {"05", "Cancelamento de abatimento                           "},
                    {"06", "Alteração de vencimento de título                    "},
                    {"07", "Alteração do número de controle do participante      "},
                    {"08", "Alteração do número do titulo dado pelo Beneficiário "},
                    {"09", "Instrução para protestar                             "},
                    {"10", "Instrução para sustar protesto                       "},
                    {"11", "Instrução para dispensar juros                       "},
                    {"12", "Alteração de nome e endereço do Pagador              "},
                    {"16", "Alterar Juros de Mora                                "},
                    {"31", "Conceder desconto                                    "},
                    {"32", "Não conceder desconto                                "},
                    {"33", "Retificar dados da concessão de desconto             "},
                    {"34", "Alterar data para concessão de desconto              "},
                    {"35", "Cobrar multa                                         "},
                    {"36", "Dispensar multa                                      "},
                    {"37", "Dispensar indexador                                  "},
                    {"38", "Dispensar prazo limite de recebimento                "},
                    {"39", "Alterar prazo limite de recebimento                  "},
                    {"40", "Alterar modalidade (Vide Observações)                "},
                    {"85", "Inclusão de Negativação Sem Protesto                 "},
                    {"86", "Exclusão de Negativação Sem Protesto                 "}
                };
        }
    }
}
