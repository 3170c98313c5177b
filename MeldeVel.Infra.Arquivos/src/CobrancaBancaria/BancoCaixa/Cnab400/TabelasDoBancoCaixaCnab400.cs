/*
 * Supplies the fixed code tables that one bank's collection files use. These are the return-file
 * occurrences, each with the title status it implies and optional reason codes, plus the document
 * species with their full names and abbreviations, and the actions a remittance can request. Every
 * table is built from literals inside its method, so each call returns a new collection and
 * nothing is shared between calls or instances. No call order is needed. Statuses are
 * StatusDeBoletoEnum members converted with To<int>(), which is why the extension namespace is
 * imported. The species and abbreviation tables use the same keys, and remittance actions 01 to 12
 * line up by number with the occurrences that acknowledge them.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab400
{
    /// <summary>
    /// Derives from TabelasDoBanco and overrides four of its table methods. It declares no fields
    /// of its own, so any instance returns identical tables and callers can create or share
    /// instances freely.
    /// </summary>
    public class TabelasDoBancoCaixaCnab400 : TabelasDoBanco
    {
        /// <summary>
        /// Builds the occurrence list through a run of Add calls and returns it: 40 entries,
        /// numeric codes first and then five alphanumeric ones. Eight entries carry a Motivos list
        /// of reason codes: 02, 21, 22, 23, 25, 52, 53 and 99. The rest set none. No occurrence
        /// code appears twice, so a search by code finds at most one entry. Because a new List is
        /// built on every call, a caller may sort, filter or change it without affecting later
        /// calls.
        /// </summary>
        public override List<OcorrenciaBancaria> OcorrenciaBancarias()
        {
            // Codes are strings, not numbers, so leading zeros are part of the value. Under
            // ordinary string comparison "01" matches the first entry, but "1" does not.
            List<OcorrenciaBancaria> ocorrencias = new List<OcorrenciaBancaria>();

            // Code 01 acknowledges a new entry. Its Confirmado status is the one most change
            // acknowledgements below also use. Remittance action 01, the entry request, has the
            // same number.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "01",
                Descricao = "Entrada Confirmada                                            ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 02 maps to Cancelado, and each of its four reasons repeats that status, so
            // reading the status from the occurrence or from the reason gives the same answer.
            // Reason codes here mix widths: three are three digits with leading zeros and 15 has
            // two digits. Each is stored exactly as written.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "02",
                Descricao = "Baixa Manual Confirmada                                       ",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo>
                {
                    new OcorrenciaBancariaMotivo { Codigo = "009", Descricao = "Comandada Banco              ", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "010", Descricao = "Comandada Cliente via Arquivo", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "011", Descricao = "Comandada Cliente On-line    ", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "15", Descricao = "Comandado Banco por pagamento QR Code", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() }

				}
            });
            // Codes 03 and 04 report a rebate being granted and cancelled. Both map to Confirmado,
            // the status of a plain entry, so neither changes what the title's status would be
            // after 01.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "03",
                Descricao = "Abatimento Concedido                                          ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Cancelling a rebate uses the same status as granting one in 03, so the two entries
            // differ only by code and text. Remittance action 04 requests this.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "04",
                Descricao = "Abatimento Cancelado                                          ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Codes 05 through 12 acknowledge changes to an existing title. All of them map to
            // Confirmado with no reason list, so the code alone says which change was made.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "05",
                Descricao = "Vencimento Alterado                                           ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 06 answers remittance action 06 and keeps Confirmado. The changed field value
            // is not part of this table.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "06",
                Descricao = "Uso da Empresa Alterado                                       ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Codes 07 and 08 acknowledge the protest and return deadline changes requested by
            // remittance actions 07 and 08.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "07",
                Descricao = "Prazo de Protesto Alterado                                    ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 08 is the return-deadline counterpart of 07 and, like it, carries no reasons.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "08",
                Descricao = "Prazo de Devolução Alterado                                   ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 09 answers remittance action 09, the catch-all change of other data, with the
            // same Confirmado status.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "09",
                Descricao = "Alteração Confirmada                                          ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 10 answers remittance action 10, a change that also reissues the boleto. It
            // maps to Confirmado like the plain change in 09.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "10",
                Descricao = "Alteração com reemissão de boleto confirmada                  ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Codes 11 and 12 mirror each other, switching a title between protest and return.
            // Remittance actions 11 and 12 request them in the same order.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "11",
                Descricao = "Alteração da opção de Protesto para Devolução Confirmada      ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 12 is the last occurrence that has a same-numbered remittance action. Code 13
            // is absent from both tables.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "12",
                Descricao = "Alteração da opção de Devolução para Protesto Confirmada      ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 14 acknowledges a portfolio change. It has no remittance counterpart in
            // ObterAcoesDaRemessa, whose keys stop at 12.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "14",
                Descricao = "Alteração de Carteira Confirmada                              ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 20 reports a title that is still outstanding. It maps to Confirmado, the status
            // 01 uses, and has no reasons.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "20",
                Descricao = "Em Ser                                                        ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 21 is the settlement occurrence. It and all eight of its reasons map to
            // Baixado. The reasons name the channel through which payment arrived: six three-digit
            // codes followed by the two-digit 61 and 62 for PIX.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "21",
                Descricao = "Liquidação                                                    ",
                StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo>
                {
                    new OcorrenciaBancariaMotivo { Codigo = "002", Descricao = "Unidade Lotérica             ", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "003", Descricao = "Agências CAIXA               ", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "004", Descricao = "Compensação Eletrônica       ", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "006", Descricao = "Internet Banking             ", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "007", Descricao = "Correspondente CAIXA Aqui    ", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "008", Descricao = "Em Cartorio                  ", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "61", Descricao = "PIX Caixa                     ", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "62", Descricao = "PIX Outros Bancos             ", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>() }
				}
            });
            // Code 22 repeats the eight reason codes and texts of 21 but maps to BaixaEmCartorio
            // at both levels. The status, not the reason, separates a notary-office settlement
            // from an ordinary one. The two reason lists are separate objects, so a reason added
            // to 21 must also be added here to keep them alike.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "22",
                Descricao = "Liquidação em Cartório                                        ",
                StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo>
                {
                    new OcorrenciaBancariaMotivo { Codigo = "002", Descricao = "Unidade Lotérica             ", StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "003", Descricao = "Agências CAIXA               ", StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "004", Descricao = "Compensação Eletrônica       ", StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "006", Descricao = "Internet Banking             ", StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "007", Descricao = "Correspondente CAIXA Aqui    ", StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "008", Descricao = "Em Cartorio                  ", StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "61", Descricao = "PIX Caixa                     ", StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "62", Descricao = "PIX Outros Bancos             ", StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>() }
				}
            });
            // Codes 23 and 25 reuse the four cancellation reasons of 02 and, like 02, map to
            // Cancelado at both levels. The three lists are built independently, so keeping them
            // identical means editing each one.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "23",
                Descricao = "Baixa por Devolução                                           ",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo>
                {
                    new OcorrenciaBancariaMotivo { Codigo = "009", Descricao = "Comandada Banco              ", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "010", Descricao = "Comandada Cliente via Arquivo", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "011", Descricao = "Comandada Cliente On-line    ", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "15", Descricao = "Comandado Banco por pagamento QR Code", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() }
				}
            });
            // Removal after protest gets the same treatment as removal after return in 23:
            // Cancelado on the occurrence and on every reason.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "25",
                Descricao = "Baixa por Protesto                                            ",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo>
                {
                    new OcorrenciaBancariaMotivo { Codigo = "009", Descricao = "Comandada Banco              ", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "010", Descricao = "Comandada Cliente via Arquivo", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "011", Descricao = "Comandada Cliente On-line    ", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "15", Descricao = "Comandado Banco por pagamento QR Code", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>() }
				}
            });
            // Codes 26 through 29 follow a title through the notary and protest steps. All of them
            // keep Confirmado, so this table gives a title sent to a notary office no separate
            // status.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "26",
                Descricao = "Título enviado para Cartório                                  ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 27 stops a protest and stays Confirmado, the same status as sending the title
            // to the notary office in 26.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "27",
                Descricao = "Sustação de Protesto                                          ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 28 reverses a protest and maps to Confirmado like the rest of the protest
            // steps.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "28",
                Descricao = "Estorno de Protesto                                           ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 29 reverses the stop of 27. It too maps to Confirmado, so 26 through 29 cannot
            // be told apart by status.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "29",
                Descricao = "Estorno de Sustação de Protesto                               ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 30 is a general title change reported by the bank. It has no remittance
            // counterpart and keeps Confirmado.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "30",
                Descricao = "Alteração de Título                                           ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Codes 31, 32 and 34 report fees rather than title events. They map to NaoAlterar
            // instead of a title state such as Confirmado or Baixado.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "31",
                Descricao = "Tarifa sobre Título Vencido                                   ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            // This is the second fee occurrence. It carries no reasons, like the other fee codes.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "32",
                Descricao = "Outras Tarifas de Alteração                                   ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            // Code 33 reverses a removal or settlement. It maps to Confirmado, the status of entry
            // 01, rather than to the Baixado or Cancelado set by the occurrences it reverses.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "33",
                Descricao = "Estorno de Baixa / Liquidação                                 ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 34 is the third fee code with NaoAlterar. Codes 31, 32 and 34 are the only fee
            // entries here; 33, between them, is a reversal with a real status.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "34",
                Descricao = "Tarifas Diversas                                              ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            // Code 35 maps to Baixado like 21 but sets no reason list. A reason code arriving with
            // it therefore has no entry under this occurrence to match.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "35",
                Descricao = "Liquidação On-line                                            ",
                StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
            });
            // Code 36 reverses the on-line settlement of 35 and, like 33, maps to Confirmado.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "36",
                Descricao = "Estorno de Liquidação On-line                                 ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Code 37 moves the title to simple collection and keeps Confirmado. Its counterpart
            // 38 moves it the other way.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "37",
                Descricao = "Transferência para a cobrança simples                         ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Descontado is used only by this entry in the whole list.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "38",
                Descricao = "Transferência para a cobrança descontada                      ",
                StatusTitulo = StatusDeBoletoEnum.Descontado.To<int>()
            });
            // Code 51 reports the payer accepting the title through DDA. It maps to NaoAlterar, as
            // do 53 and A4 later on.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "51",
                Descricao = "Reconhecido pelo pagador DDA                                  ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            // Code 52 maps to Rejeitado at both levels. Its 32 reasons form the rejection table
            // that 53 and 99 repeat: two-digit numeric codes in ascending order, then PA and PB.
            // Some reason codes such as 01, 02, 10, 12 and 99 equal occurrence codes, but they
            // live in this nested list and are read under their occurrence. Descriptions are
            // padded with trailing spaces toward the length of the longest, the CEP text at 20,
            // which has none.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "52",
                Descricao = "Não reconhecido pelo pagador DDA                              ",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo>
                {
					new OcorrenciaBancariaMotivo { Codigo = "01", Descricao = "Movimento sem Beneficiário Correspondente                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "02", Descricao = "Movimento sem Título Correspondente                                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "08", Descricao = "Movimento para título já com movimentação no dia                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "09", Descricao = "Nosso Número não pertence ao Beneficiário                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "10", Descricao = "Inclusão de título já existente na base                                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "12", Descricao = "Movimento duplicado                                                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "13", Descricao = "Entrada Inválida para Cobrança Caucionada (Beneficiário não possui conta Caução)                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "20", Descricao = "CEP do Pagador não encontrado (não foi possível a determinação da Agência Cobradora para o título)", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "21", Descricao = "Agência cobradora não encontrada (agência designada para cobradora não cadastrada no sistema)     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "22", Descricao = "Agência Beneficiário não encontrada (Agência do Beneficiário não cadastrada no sistema)           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "26", Descricao = "Data de vencimento inválida                                                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "44", Descricao = "CEP do sacado inválido                                                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "45", Descricao = "Data de Vencimento com prazo superior ao limite                                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "49", Descricao = "Prazo de protesto/devolução inválido                                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "50", Descricao = "Movimento inválido para título enviado a Cartório                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "54", Descricao = "Faixa de CEP da Agência Cobradora não abrange CEP do Pagador                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "55", Descricao = "Título já com opção de Devolução                                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "56", Descricao = "Processo de Protesto em andamento                                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "57", Descricao = "Título já com opção de Protesto                                                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "58", Descricao = "Processo de devolução em andamento                                                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "59", Descricao = "Novo prazo p/ Protesto/Devolução inválido                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "76", Descricao = "Alteração do prazo de protesto inválida                                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "77", Descricao = "Alteração do prazo de devolução inválida                                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "82", Descricao = "CNPJ/CPF do Pagador inválido (dígito não confere)                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "83", Descricao = "Número do Documento (seu número) inválido                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "84", Descricao = "Protesto inválido para título sem Número do documento (seu número)                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "96", Descricao = "Código de juros inválido                                                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "97", Descricao = "Código do desconto inválido                                                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "98", Descricao = "Movimento inválido para título boleto PIX ou híbrido                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "99", Descricao = "Alteração de carteira inválida                                                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "PA", Descricao = "Chave DICT Beneficiário Inválida - QR Code não cadastrado                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
                    new OcorrenciaBancariaMotivo { Codigo = "PB", Descricao = "TXID inválido - QR Code Não cadastrado                                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() }
				}
            });
            // Code 53 carries the same 32 reasons as 52 but differs in its own status. The
            // occurrence maps to NaoAlterar while each reason maps to Rejeitado, so reading the
            // status from the occurrence and reading it from the reason give different answers for
            // the same record.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "53",
                Descricao = "Recusado no DDA                                               ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo>
                {
                    new OcorrenciaBancariaMotivo { Codigo = "01", Descricao = "Movimento sem Beneficiário Correspondente                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "02", Descricao = "Movimento sem Título Correspondente                                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "08", Descricao = "Movimento para título já com movimentação no dia                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "09", Descricao = "Nosso Número não pertence ao Beneficiário                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "10", Descricao = "Inclusão de título já existente na base                                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "12", Descricao = "Movimento duplicado                                                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "13", Descricao = "Entrada Inválida para Cobrança Caucionada (Beneficiário não possui conta Caução)                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "20", Descricao = "CEP do Pagador não encontrado (não foi possível a determinação da Agência Cobradora para o título)", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "21", Descricao = "Agência cobradora não encontrada (agência designada para cobradora não cadastrada no sistema)     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "22", Descricao = "Agência Beneficiário não encontrada (Agência do Beneficiário não cadastrada no sistema)           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "26", Descricao = "Data de vencimento inválida                                                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "44", Descricao = "CEP do sacado inválido                                                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "45", Descricao = "Data de Vencimento com prazo superior ao limite                                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "49", Descricao = "Prazo de protesto/devolução inválido                                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "50", Descricao = "Movimento inválido para título enviado a Cartório                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "54", Descricao = "Faixa de CEP da Agência Cobradora não abrange CEP do Pagador                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "55", Descricao = "Título já com opção de Devolução                                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "56", Descricao = "Processo de Protesto em andamento                                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "57", Descricao = "Título já com opção de Protesto                                                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "58", Descricao = "Processo de devolução em andamento                                                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "59", Descricao = "Novo prazo p/ Protesto/Devolução inválido                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "76", Descricao = "Alteração do prazo de protesto inválida                                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "77", Descricao = "Alteração do prazo de devolução inválida                                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "82", Descricao = "CNPJ/CPF do Pagador inválido (dígito não confere)                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "83", Descricao = "Número do Documento (seu número) inválido                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "84", Descricao = "Protesto inválido para título sem Número do documento (seu número)                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "96", Descricao = "Código de juros inválido                                                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "97", Descricao = "Código do desconto inválido                                                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "98", Descricao = "Movimento inválido para título boleto PIX ou híbrido                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "99", Descricao = "Alteração de carteira inválida                                                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "PA", Descricao = "Chave DICT Beneficiário Inválida - QR Code não cadastrado                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "PB", Descricao = "TXID inválido - QR Code Não cadastrado                                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() }
				}
            });
            // Code 99 is the general rejection occurrence. It carries a third separate copy of the
            // 32-reason list, with Rejeitado at both levels. Among occurrence descriptions, it is
            // the only one without trailing padding.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "99",
                Descricao = "Rejeição do Título – Código rejeição informado nas pos 80 a 82",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo>
                {
					new OcorrenciaBancariaMotivo { Codigo = "01", Descricao = "Movimento sem Beneficiário Correspondente                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "02", Descricao = "Movimento sem Título Correspondente                                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "08", Descricao = "Movimento para título já com movimentação no dia                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "09", Descricao = "Nosso Número não pertence ao Beneficiário                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "10", Descricao = "Inclusão de título já existente na base                                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "12", Descricao = "Movimento duplicado                                                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "13", Descricao = "Entrada Inválida para Cobrança Caucionada (Beneficiário não possui conta Caução)                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "20", Descricao = "CEP do Pagador não encontrado (não foi possível a determinação da Agência Cobradora para o título)", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "21", Descricao = "Agência cobradora não encontrada (agência designada para cobradora não cadastrada no sistema)     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "22", Descricao = "Agência Beneficiário não encontrada (Agência do Beneficiário não cadastrada no sistema)           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "26", Descricao = "Data de vencimento inválida                                                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "44", Descricao = "CEP do sacado inválido                                                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "45", Descricao = "Data de Vencimento com prazo superior ao limite                                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "49", Descricao = "Prazo de protesto/devolução inválido                                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "50", Descricao = "Movimento inválido para título enviado a Cartório                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "54", Descricao = "Faixa de CEP da Agência Cobradora não abrange CEP do Pagador                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "55", Descricao = "Título já com opção de Devolução                                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "56", Descricao = "Processo de Protesto em andamento                                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "57", Descricao = "Título já com opção de Protesto                                                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "58", Descricao = "Processo de devolução em andamento                                                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "59", Descricao = "Novo prazo p/ Protesto/Devolução inválido                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "76", Descricao = "Alteração do prazo de protesto inválida                                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "77", Descricao = "Alteração do prazo de devolução inválida                                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "82", Descricao = "CNPJ/CPF do Pagador inválido (dígito não confere)                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "83", Descricao = "Número do Documento (seu número) inválido                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "84", Descricao = "Protesto inválido para título sem Número do documento (seu número)                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "96", Descricao = "Código de juros inválido                                                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "97", Descricao = "Código do desconto inválido                                                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "98", Descricao = "Movimento inválido para título boleto PIX ou híbrido                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "99", Descricao = "Alteração de carteira inválida                                                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "PA", Descricao = "Chave DICT Beneficiário Inválida - QR Code não cadastrado                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() },
					new OcorrenciaBancariaMotivo { Codigo = "PB", Descricao = "TXID inválido - QR Code Não cadastrado                                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>() }
				}
            });
			// List keeps insertion order, and from here on it is not sorted. The five alphanumeric
			// codes come after 99 because they are added last, and PC precedes P1 although ordinal
			// string order would place it after P3. A4 maps to NaoAlterar, like the DDA code 51.
			ocorrencias.Add(new OcorrenciaBancaria
			{
				Codigo = "A4",
				Descricao = "Pagadir DDA                                                   ",
				StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
			});

            // Code PC reports a changed PIX payload and maps to Rejeitado with no reasons. This
            // makes it the only Rejeitado occurrence without a Motivos list.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "PC",
                Descricao = "PIX Alterado - Verificar Payload pela URL                     ",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });

            // Codes P1, P2 and P3 report registration with or without a PIX QR code. All three map
            // to Confirmado like 01, so which variant was registered shows only in the code, not
            // the status.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "P1",
                Descricao = "Registrado com QR Code PIX                                    ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });

            // Registration without a QR code still maps to Confirmado, the same status as P1.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "P2",
                Descricao = "Registrado sem QR Code PIX                                    ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });

            // This is the last occurrence added. Codes appended after it keep their position at
            // the end of the returned list.
            ocorrencias.Add(new OcorrenciaBancaria
            {
                Codigo = "P3",
                Descricao = "Registrado com QR Code PIX e Código de Barras                 ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // No field caches the list, so every call allocates the whole table again, including
            // the three copies of the 32-reason list. The caller owns the result.
            return ocorrencias;
        }

        /// <summary>
        /// Maps species codes to full names. Keys are decimal text without leading zeros: "1" to
        /// "26", then "30" to "32", 29 entries in all, with 27 to 29 absent. A lookup of "01" or
        /// "27" finds nothing; TryGetValue returns false and the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public override Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            // The collection initializer calls Add for each pair, so a repeated key would throw
            // ArgumentException each time this method runs, not at compile time. Names are padded
            // with trailing spaces toward the width of "Duplicata de Prestação de Serviços", which
            // has none, so any comparison against an unpadded name needs a Trim first.
            return new Dictionary<string, string>
            {
                { "1", "Duplicata Mercantil               " },
                { "2", "Nota Promissória                  " },
                { "3", "Duplicata de Prestação de Serviços" },
                { "4", "Cheque                            " },
                { "5", "Nota de Seguro                    " },
                { "6", "Letra de Câmbio                   " },
                { "7", "Duplicata Mercantil p/ Indicação  " },
                { "8", "Nota de Crédito Comercial         " },
                { "9", "Outros                            " },
                { "10", "Nota de Crédito Industrial        " },
                { "11", "Nota de Crédito Rural             " },
                { "12", "Duplicata de Serviço              " },
                { "13", "Nota Promissória Rural            " },
                { "14", "Triplicata Mercantil              " },
                { "15", "Triplicata de Serviço             " },
                { "16", "Duplicata Rural                   " },
                { "17", "Recibo                            " },
                { "18", "Fatura                            " },
                { "19", "Nota de Débito                    " },
                { "20", "Apólice de Seguro                 " },
                { "21", "Mensalidade Escolar               " },
                { "22", "Parcela de Consórcio              " },
                { "23", "Nota Fiscal                       " },
                { "24", "Documento de Dívida               " },
                { "25", "Cédula de Produto Rural           " },
                { "26", "Nota de Crédito à Exportação      " },
                { "30", "Encargos Condominiais             " },
                { "31", "Cartão de Crédito                 " },
                { "32", "Boleto Proposta                   " }
            };
        }

        /// <summary>
        /// Returns the abbreviation for each species under the same 29 keys as
        /// ObterEspeciesDeDocumentos, so the two tables can be joined by key. For example, key "7"
        /// gives the padded "Duplicata Mercantil p/ Indicação" there and "DMI" here.
        /// </summary>
        public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            // Abbreviations are two or three letters with no padding, unlike the full names. "PC",
            // the value for key 22, is also an occurrence code in OcorrenciaBancarias, but the two
            // lookups are separate and share nothing.
            return new Dictionary<string, string>
            {
                { "1", "DM" },
                { "2", "NP" },
                { "3", "DS" },
                { "4", "CH" },
                { "5", "NS" },
                { "6", "LC" },
                { "7", "DMI" },
                { "8", "NCC" },
                { "9", "OU" },
                { "10", "NCI" },
                { "11", "NCR" },
                { "12", "DSI" },
                { "13", "NPR" },
                { "14", "TM" },
                { "15", "TS" },
                { "16", "DR" },
                { "17", "RC" },
                { "18", "FAT" },
                { "19", "ND" },
                { "20", "AP" },
                { "21", "ME" },
                { "22", "PC" },
                { "23", "NF" },
                { "24", "DD" },
                { "25", "CPR" },
                { "26", "NCE" },
                { "30", "EC" },
                { "31", "CC" },
                { "32", "BP" }
            };
        }

        /// <summary>
        /// Lists the remittance actions under two-digit, zero-padded keys "01" to "12", twelve in
        /// all. The key style differs from the species table, where "1" has no leading zero. Each
        /// key matches the occurrence with the same number that acknowledges it. For example,
        /// action 05 requests a due-date change and occurrence 05 reports it done.
        /// </summary>
        public override Dictionary<string, string> ObterAcoesDaRemessa()
        {
            // The same initializer rule as the species table applies: a repeated key throws
            // ArgumentException when the method runs. Texts are padded with trailing spaces, and
            // actions 11 and 12 differ only in the order of Protesto and Devolução.
            return new Dictionary<string, string>
            {
                { "01", "Entrada de Título                            " },
                { "02", "Pedido de Baixa                              " },
                { "03", "Concessão de Abatimento                      " },
                { "04", "Cancelamento de Abatimento                   " },
                { "05", "Alteração de Vencimento                      " },
                { "06", "Alteração do uso da Empresa                  " },
                { "07", "Alteração do Prazo de Protesto               " },
                { "08", "Alteração do Prazo de Devolução              " },
                { "09", "Alteração de outros dados                    " },
                { "10", "Alt de dados c/ emissão / emissão de boleto  " },
                { "11", "Alteração da opção de Protesto para Devolução" },
                { "12", "Alteração da opção de Devolução para Protesto" }
            };
        }
    }
}
