/*
 * Supplies the Bradesco Cob400NT values for the lookup tables declared by TabelasDoBanco. These
 * are a list of return occurrence codes and three string-to-string dictionaries: document species,
 * their abbreviations and remittance actions. Each occurrence carries a title status, and the
 * rejection codes 03, 27 and 32 also carry a list of reason codes. No state is kept between calls,
 * since every method builds and returns a new collection each time it runs, so a caller may change
 * what it receives without affecting later calls. The species and abbreviation dictionaries use
 * the same twelve keys, so a key added to only one of them would resolve in one and miss in the
 * other.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT
{
    using MeldeVel.Infra.Tipos.Extensoes;
    using System.Collections.Generic;

    /// <summary>
    /// Tabelas do Banco Bradesco.
    /// </summary>
    public class TabelasDoBancoBradescoCob400NT : TabelasDoBanco
    {
        /// <summary>
        /// Ocorrências bancárias.
        /// </summary>
        /// <returns>Lista de ocorrência.</returns>
        public override List<Bancos.Ocorrencias.OcorrenciaBancaria> OcorrenciaBancarias()
        {
            // The list starts empty on each call and is filled in source order, so the result
            // always holds sixteen occurrences in this order: 01, 02, 03, 06, 09, 10, 12, 13, 14,
            // 15, 17, 19, 20, 23, 27, 32. List does not reject repeated values. A second entry
            // with an existing Codigo would sit beside the first, and a lookup that stops at the
            // first match would never reach it.
            var ocorrencias = new List<Bancos.Ocorrencias.OcorrenciaBancaria>();

            // Occurrence codes are two-character zero-padded strings, so matching by string
            // equality needs "01" and not "1". Code 01 maps to the same Confirmado status as 02,
            // so a title reported under either code ends with one status value and the status
            // alone cannot tell them apart. Descricao values in this list carry trailing spaces,
            // so a caller that compares or prints them sees that padding unless it trims first.
            // Entry 01 leaves Motivos unset, like every occurrence except 03, 27 and 32.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "01",
                Descricao = "Pedido de Entrada                                     ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>(),
            });

            // Code 02 is a plain confirmation with no reason list. Motivos is not assigned here,
            // so it keeps whatever default OcorrenciaBancaria gives the property. Any code that
            // walks Motivos for every occurrence has to cope with that default for this entry and
            // for the other entries built the same way. These are 01, 06, 09, 10, 12, 13, 14, 15,
            // 17, 19, 20 and 23.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "02",
                Descricao = "Entrada Confirmada                                    ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>(),
            });

            // Code 03 stores Rejeitado and is the first of three occurrences that carry a Motivos
            // list. This list holds 52 reasons in three groups: 0000 to 0060 (22 codes), 0101 to
            // 0150 (17 codes, each description ending in " *"), and 9001 to 9013 (13 codes about
            // the file name, header, detail, trailer and barcode). Every reason repeats the
            // Rejeitado status, so the resulting status never depends on which reason the bank
            // sends. The list is built inline here and is not shared with the lists under 27 and
            // 32, which hold the same entries. A change to one must be repeated in the others to
            // keep them matching.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "03",
                Descricao = "Entrada Rejeitada                                     ",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<Bancos.Ocorrencias.OcorrenciaBancariaMotivo>
                {
                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        // Reason codes are four-character zero-padded strings and are unique only
                        // within one occurrence's list. The same "0000" appears again under 27 and
                        // 32, so a reason lookup must first pick the parent occurrence and then
                        // search its Motivos. Reason descriptions are padded with trailing spaces
                        // to a wider width than the occurrence descriptions. Each reason stores
                        // its own StatusTitulo, which in all three lists is Rejeitado, the same
                        // status its parent occurrence stores.
                        Codigo = "0000",
                        Descricao = "Instrução aprovada                                                       ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0002",
                        Descricao = "Código do registro de detalhe inválido                                   ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0003",
                        Descricao = "Código de ocorrência inválido                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0004",
                        Descricao = "Código de ocorrência não permitida para esta carteira                    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0005",
                        Descricao = "Código de ocorrência não numérico                                        ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0007",
                        Descricao = "Código da Empresa Inválido                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0008",
                        Descricao = "Nosso número inválido                                                    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0009",
                        Descricao = "Nosso número duplicado                                                   ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0010",
                        Descricao = "Carteira Inválida                                                        ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0016",
                        Descricao = "Data de vencimento inválida                                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0021",
                        Descricao = "Espécie do título inválida                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0022",
                        Descricao = "Espécie do título não permitida para a carteira                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0024",
                        Descricao = "Data de emissão inválida                                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0029",
                        Descricao = "Valor do desconto inválido                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0031",
                        Descricao = "Concessão de desconto já existente                                       ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0033",
                        Descricao = "Valor do abatimento inválido                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0034",
                        Descricao = "Concessão de abatimento já existente                                     ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0038",
                        Descricao = "Prazo para protesto inválido                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0039",
                        Descricao = "Pedido de protesto não permitido para o título                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0040",
                        Descricao = "Título com ordem de protesto emitido                                     ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0041",
                        Descricao = "Pedido de cancelamento/sustação para título sem instrução de protesto    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0060",
                        Descricao = "Movimento para título não cadastrado                                     ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0101",
                        Descricao = "CGC ou CPF inválido *                                                    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0102",
                        Descricao = "CEP Inválido *                                                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0103",
                        Descricao = "Número do título não inválido *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0104",
                        Descricao = "Valor do título não informado *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0105",
                        Descricao = "Data de emissão não informada *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0106",
                        Descricao = "Data de vencimento inválida *                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0107",
                        Descricao = "Espécie do título inválida *                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0108",
                        Descricao = "Nosso número inválido *                                                  ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0109",
                        Descricao = "Código do registro de detalhe inválido *                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0110",
                        Descricao = "Código de ocorrência inválido *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0111",
                        Descricao = "Sacado com título protestado *                                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0112",
                        Descricao = "Sacado com cheque devolvido *                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0113",
                        Descricao = "Sacado com limite de crédito ultrapassado *                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0114",
                        Descricao = "Título com prazo longo *                                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0115",
                        Descricao = "Cedente com limite de crédito ultrapassado *                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0116",
                        Descricao = "Nome do sacado inválido *                                                ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0150",
                        Descricao = "Titulo recusado na operação *                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9001",
                        Descricao = "Nome do arquivo inválido *                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9002",
                        Descricao = "Identificação do registro header inválido *                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9003",
                        Descricao = "Código de serviço inválido *                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9004",
                        Descricao = "Tamanho do registro inválido *                                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9005",
                        Descricao = "Código do Cliente no header inválido *                                   ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9006",
                        Descricao = "Data da gravação inválida *                                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9007",
                        Descricao = "Sequencial do registro header inválido *                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9008",
                        Descricao = "Código do cliente no registro detalhe inválido *                         ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9009",
                        Descricao = "Sequencial do registro detalhe inválido *                                ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9010",
                        Descricao = "Sequencial do registro trailler inválido *                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9011",
                        Descricao = "Registro inválido *                                                      ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9012",
                        Descricao = "Código de barras inválido *                                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9013",
                        Descricao = "Título já existe com o código informado *                                ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },
                },
            });

            // Code 06, normal settlement, is the only occurrence mapped to Baixado. Write-offs by
            // file or by the bank (09 and 10) map to Cancelado instead, and settlement at the
            // notary office (15) has its own BaixaEmCartorio value. A paid title therefore ends in
            // a status distinct from a title removed without payment. Settlement after write-off,
            // or of an unregistered title (17), maps to NaoAlterar and not to Baixado. Moving any
            // of these codes to another status changes how paid and removed titles are told apart.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "06",
                Descricao = "Liquidação normal                                     ",
                StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>(),
            });

            // Code 09, automatic write-off via file, maps to Cancelado together with code 10.
            // These are the only two Cancelado entries in the list. Since both share one status
            // value, the stored status cannot show whether the write-off came through a file or
            // from the bank itself. Only the Codigo kept alongside it can show that. Neither entry
            // sets Motivos, so no reason codes are looked up for either of them.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "09",
                Descricao = "Baixado Automat. via Arquivo                          ",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>(),
            });

            // Code 10 maps to Cancelado like 09. Its Descricao has less trailing padding than the
            // entries around it, so its length differs from theirs. Code that slices or aligns
            // descriptions by a fixed length gets a shorter string here than for 09 or 12. Code
            // that trims before use sees no difference.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "10",
                Descricao = "Baixado pelo Banco                ",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>(),
            });

            // Code 12, abatement granted, maps to Confirmado. Code 13, abatement cancelled, maps
            // to the same status, so the stored status stays the same whether an abatement was
            // granted or withdrawn. Only Codigo records which of the two happened. Neither entry
            // carries Motivos.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "12",
                Descricao = "Abatimento Concedido                                  ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>(),
            });

            // Code 13 is the cancellation counterpart of 12 and stores the same Confirmado value.
            // Under this table, receiving 12 followed by 13 for one title therefore leaves its
            // status value where it was. Any change in amounts has to come from data outside this
            // table, since nothing here holds a value beyond code, description and status.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "13",
                Descricao = "Abatimento Cancelado                                  ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>(),
            });

            // Code 14, due date changed, also maps to Confirmado. Confirmado is the status stored
            // by most entries in this list: 01, 02, 12, 13, 14, 19, 20 and 23, eight of the
            // sixteen. A change to the Confirmado value in StatusDeBoletoEnum would therefore
            // affect each of these entries at once through the To<int>() conversion.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "14",
                Descricao = "Vencimento Alterado                                   ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>(),
            });

            // Code 15, settlement at the notary office, is the only occurrence mapped to
            // BaixaEmCartorio. A notary settlement is therefore kept apart from normal settlement
            // (06, Baixado) and from entry of the title at the notary office (23, Confirmado).
            // Removing or remapping this entry would leave no code in this table producing
            // BaixaEmCartorio.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "15",
                Descricao = "Liquidação em Cartório                                ",
                StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>(),
            });

            // Code 17 covers settlement after write-off or of a title that was not registered. It
            // is the only entry mapped to NaoAlterar. What that value leads to is decided by
            // whatever code reads StatusTitulo, not by this table. Here it only separates this
            // case from the Baixado of a normal settlement (06).
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "17",
                Descricao = "Liquidação após baixa ou Título não registrado        ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
            });

            // Code 19, confirmation that a protest instruction was received, maps to Confirmado.
            // Code 20, the confirmation for a protest-suspension instruction, stores the same
            // value. The stored status therefore does not show whether a protest was requested or
            // suspended. Codigo keeps that distinction.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "19",
                Descricao = "Confirmação Receb. Inst. de Protesto                  ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>(),
            });

            // Code 20's Descricao is 54 characters long and is the only occurrence description
            // here with no trailing spaces. Its length is the longest in the list, and the other
            // descriptions are padded with spaces. Like 19, it maps to Confirmado and sets no
            // Motivos.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "20",
                Descricao = "Confirmação Recebimento Instrução Sustação de Protesto",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>(),
            });

            // Code 23, entry of the title at the notary office, maps to Confirmado and not to
            // BaixaEmCartorio. BaixaEmCartorio is used only by code 15, settlement at the notary
            // office. A title that has entered the notary office but has not been settled there
            // keeps a confirmed status under this table.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "23",
                Descricao = "Entrada do Título em Cartório                         ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>(),
            });

            // Code 27, write-off rejected, stores Rejeitado and carries its own Motivos list. That
            // list has the same 52 reason codes and descriptions as under 03, built here as new
            // objects. Editing a reason under 03 does not change it here, and this list has to be
            // updated on its own to keep the three copies alike. Rejeitado is stored by 03, 27 and
            // 32, the three occurrences with Motivos.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "27",
                Descricao = "Baixa Rejeitada                                       ",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<Bancos.Ocorrencias.OcorrenciaBancariaMotivo>
                {
                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        // First entry of the second reason list. It repeats code "0000", its
                        // description and its Rejeitado status exactly as under 03. Lookups by
                        // reason code need the parent occurrence's Codigo to tell the copies
                        // apart, since the same four-character code appears in all three lists.
                        Codigo = "0000",
                        Descricao = "Instrução aprovada                                                       ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0002",
                        Descricao = "Código do registro de detalhe inválido                                   ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0003",
                        Descricao = "Código de ocorrência inválido                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0004",
                        Descricao = "Código de ocorrência não permitida para esta carteira                    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0005",
                        Descricao = "Código de ocorrência não numérico                                        ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0007",
                        Descricao = "Código da Empresa Inválido                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0008",
                        Descricao = "Nosso número inválido                                                    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0009",
                        Descricao = "Nosso número duplicado                                                   ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0010",
                        Descricao = "Carteira Inválida                                                        ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0016",
                        Descricao = "Data de vencimento inválida                                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0021",
                        Descricao = "Espécie do título inválida                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0022",
                        Descricao = "Espécie do título não permitida para a carteira                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0024",
                        Descricao = "Data de emissão inválida                                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0029",
                        Descricao = "Valor do desconto inválido                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0031",
                        Descricao = "Concessão de desconto já existente                                       ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0033",
                        Descricao = "Valor do abatimento inválido                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0034",
                        Descricao = "Concessão de abatimento já existente                                     ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0038",
                        Descricao = "Prazo para protesto inválido                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0039",
                        Descricao = "Pedido de protesto não permitido para o título                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0040",
                        Descricao = "Título com ordem de protesto emitido                                     ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0041",
                        Descricao = "Pedido de cancelamento/sustação para título sem instrução de protesto    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0060",
                        Descricao = "Movimento para título não cadastrado                                     ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0101",
                        Descricao = "CGC ou CPF inválido *                                                    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0102",
                        Descricao = "CEP Inválido *                                                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0103",
                        Descricao = "Número do título não inválido *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0104",
                        Descricao = "Valor do título não informado *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0105",
                        Descricao = "Data de emissão não informada *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0106",
                        Descricao = "Data de vencimento inválida *                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0107",
                        Descricao = "Espécie do título inválida *                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0108",
                        Descricao = "Nosso número inválido *                                                  ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0109",
                        Descricao = "Código do registro de detalhe inválido *                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0110",
                        Descricao = "Código de ocorrência inválido *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0111",
                        Descricao = "Sacado com título protestado *                                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0112",
                        Descricao = "Sacado com cheque devolvido *                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0113",
                        Descricao = "Sacado com limite de crédito ultrapassado *                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0114",
                        Descricao = "Título com prazo longo *                                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0115",
                        Descricao = "Cedente com limite de crédito ultrapassado *                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0116",
                        Descricao = "Nome do sacado inválido *                                                ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0150",
                        Descricao = "Titulo recusado na operação *                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9001",
                        Descricao = "Nome do arquivo inválido *                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9002",
                        Descricao = "Identificação do registro header inválido *                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9003",
                        Descricao = "Código de serviço inválido *                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9004",
                        Descricao = "Tamanho do registro inválido *                                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9005",
                        Descricao = "Código do Cliente no header inválido *                                   ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9006",
                        Descricao = "Data da gravação inválida *                                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9007",
                        Descricao = "Sequencial do registro header inválido *                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9008",
                        Descricao = "Código do cliente no registro detalhe inválido *                         ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9009",
                        Descricao = "Sequencial do registro detalhe inválido *                                ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9010",
                        Descricao = "Sequencial do registro trailler inválido *                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9011",
                        Descricao = "Registro inválido *                                                      ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9012",
                        Descricao = "Código de barras inválido *                                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9013",
                        Descricao = "Título já existe com o código informado *                                ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },
                },
            });

            // Code 32, instruction rejected, is the last occurrence added. It stores Rejeitado and
            // carries the third copy of the 52-entry reason list, the same as under 03 and 27 and
            // again built as separate objects. Any reason code added, removed or reworded in one
            // of the three lists has to be changed here as well, or the lists drift apart.
            ocorrencias.Add(new Bancos.Ocorrencias.OcorrenciaBancaria
            {
                Codigo = "32",
                Descricao = "Instrução Rejeitada                                   ",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<Bancos.Ocorrencias.OcorrenciaBancariaMotivo>
                {
                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        // First entry of the third reason list, again "0000" with the Rejeitado
                        // status. As in the other two copies, the codes run from 0000 to 0060,
                        // then 0101 to 0150, then 9001 to 9013. That order is the order in which a
                        // caller iterating Motivos will meet them.
                        Codigo = "0000",
                        Descricao = "Instrução aprovada                                                       ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0002",
                        Descricao = "Código do registro de detalhe inválido                                   ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0003",
                        Descricao = "Código de ocorrência inválido                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0004",
                        Descricao = "Código de ocorrência não permitida para esta carteira                    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0005",
                        Descricao = "Código de ocorrência não numérico                                        ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0007",
                        Descricao = "Código da Empresa Inválido                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0008",
                        Descricao = "Nosso número inválido                                                    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0009",
                        Descricao = "Nosso número duplicado                                                   ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0010",
                        Descricao = "Carteira Inválida                                                        ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0016",
                        Descricao = "Data de vencimento inválida                                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0021",
                        Descricao = "Espécie do título inválida                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0022",
                        Descricao = "Espécie do título não permitida para a carteira                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0024",
                        Descricao = "Data de emissão inválida                                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0029",
                        Descricao = "Valor do desconto inválido                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0031",
                        Descricao = "Concessão de desconto já existente                                       ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0033",
                        Descricao = "Valor do abatimento inválido                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0034",
                        Descricao = "Concessão de abatimento já existente                                     ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0038",
                        Descricao = "Prazo para protesto inválido                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0039",
                        Descricao = "Pedido de protesto não permitido para o título                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0040",
                        Descricao = "Título com ordem de protesto emitido                                     ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0041",
                        Descricao = "Pedido de cancelamento/sustação para título sem instrução de protesto    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0060",
                        Descricao = "Movimento para título não cadastrado                                     ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0101",
                        Descricao = "CGC ou CPF inválido *                                                    ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0102",
                        Descricao = "CEP Inválido *                                                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0103",
                        Descricao = "Número do título não inválido *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0104",
                        Descricao = "Valor do título não informado *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0105",
                        Descricao = "Data de emissão não informada *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0106",
                        Descricao = "Data de vencimento inválida *                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0107",
                        Descricao = "Espécie do título inválida *                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0108",
                        Descricao = "Nosso número inválido *                                                  ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0109",
                        Descricao = "Código do registro de detalhe inválido *                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0110",
                        Descricao = "Código de ocorrência inválido *                                          ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0111",
                        Descricao = "Sacado com título protestado *                                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0112",
                        Descricao = "Sacado com cheque devolvido *                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0113",
                        Descricao = "Sacado com limite de crédito ultrapassado *                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0114",
                        Descricao = "Título com prazo longo *                                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0115",
                        Descricao = "Cedente com limite de crédito ultrapassado *                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0116",
                        Descricao = "Nome do sacado inválido *                                                ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "0150",
                        Descricao = "Titulo recusado na operação *                                            ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9001",
                        Descricao = "Nome do arquivo inválido *                                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9002",
                        Descricao = "Identificação do registro header inválido *                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9003",
                        Descricao = "Código de serviço inválido *                                             ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9004",
                        Descricao = "Tamanho do registro inválido *                                           ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9005",
                        Descricao = "Código do Cliente no header inválido *                                   ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9006",
                        Descricao = "Data da gravação inválida *                                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9007",
                        Descricao = "Sequencial do registro header inválido *                                 ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9008",
                        Descricao = "Código do cliente no registro detalhe inválido *                         ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9009",
                        Descricao = "Sequencial do registro detalhe inválido *                                ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9010",
                        Descricao = "Sequencial do registro trailler inválido *                               ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9011",
                        Descricao = "Registro inválido *                                                      ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9012",
                        Descricao = "Código de barras inválido *                                              ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },

                    new Bancos.Ocorrencias.OcorrenciaBancariaMotivo
                    {
                        Codigo = "9013",
                        Descricao = "Título já existe com o código informado *                                ",
                        StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    },
                },
            });

            // Returns the list built above. Because it is created anew on each call, the caller
            // owns it outright: adding, removing or editing entries affects only that caller's
            // copy and never the next call's result. Each call also allocates all sixteen
            // occurrences and the three reason lists again, which a caller that uses the table
            // often may want to keep rather than rebuild.
            return ocorrencias;
        }

        /// <summary>
        /// Espécies de documento do boleto para upload da ordem de pagamento.
        /// </summary>
        /// <returns>Espécies para upload.</returns>
        public override Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            // Maps species keys to display names for this bank: twelve entries, three with letter
            // keys (D, N, C) and nine with two-digit keys. The default string comparer is ordinal
            // and case-sensitive, so "d" or "3" do not match "D" or "03". TryGetValue returns
            // false for them and the indexer throws KeyNotFoundException. The collection
            // initializer calls Add for each pair, so a repeated key would throw ArgumentException
            // each time the method runs. Values carry uneven trailing padding and should be
            // trimmed before comparing.
            return new Dictionary<string, string>
            {
                { "D", "Duplicata Mercantil" },
                { "N", "Nota Promissória   " },
                { "C", "Cheque             " },
                { "03", "Nota de Seguro    " },
                { "04", "Cobrança Seriada  " },
                { "05", "Recibo            " },
                { "10", "Letras de Câmbio  " },
                { "11", "Nota de Débito    " },
                { "12", "Duplicata de Serv." },
                { "31", "Cartão de Crédito " },
                { "32", "Boleto de Proposta" },
                { "99", "Outros            " },
            };
        }

        /// <summary>
        /// Siglas das espécies de documentos.
        /// </summary>
        /// <returns>Lista das espécies.</returns>
        public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            // Abbreviations for the same twelve keys used by ObterEspeciesDeDocumentos, so the two
            // dictionaries can be read side by side with one key. For example, "12" gives
            // "Duplicata de Serv." there and "DS" here, and "D" gives "Duplicata Mercantil" and
            // "DM". Ten values are two letters, while "32" and "99" give the three-letter BDP and
            // OUT. None carry trailing spaces. As with the species table, keys are case-sensitive
            // and a repeated key would make Add throw.
            return new Dictionary<string, string>
            {
                { "D", "DM" },
                { "N", "NP" },
                { "C", "CH" },
                { "03", "NS" },
                { "04", "CS" },
                { "05", "RC" },
                { "10", "LC" },
                { "11", "ND" },
                { "12", "DS" },
                { "31", "CC" },
                { "32", "BDP" },
                { "99", "OUT" },
            };
        }

        /// <summary>
        /// Ações da remessa.
        /// </summary>
        /// <returns>Lista das ações.</returns>
        public override Dictionary<string, string> ObterAcoesDaRemessa()
        {
            // Remittance action codes for this bank: 23 two-digit string keys from 01 to 69, with
            // gaps. An action code not listed, such as "10" or "25", is absent: TryGetValue
            // returns false and the indexer throws KeyNotFoundException. Entries 21 and 22 fill 40
            // characters with no trailing space, while the other values are padded with spaces, so
            // a caller should trim before comparing or displaying. The collection initializer uses
            // Add, so repeating a key would throw ArgumentException whenever this method is
            // called.
            return new Dictionary<string, string>
            {
                { "01", "Remessa                                 " },
                { "02", "Pedido de baixa                         " },
                { "03", "Pedido de Protesto Falimentar           " },
                { "04", "Concessão de abatimento                 " },
                { "05", "Cancelamento de abatimento concedido    " },
                { "06", "Alteração de vencimento                 " },
                { "07", "Alteração do controle do participante   " },
                { "08", "Alteração de seu número                 " },
                { "09", "Pedido de protesto                      " },
                { "18", "Sustar protesto e baixar Título         " },
                { "19", "Sustar protesto e manter em carteira    " },
                { "20", "Alteração de valor*                     " },
                { "21", "Alteração de valor com emissão de Boleto" },
                { "22", "Transferência Cessão crédito ID. Prod.10" },
                { "23", "Transferência entre Carteiras           " },
                { "24", "Dev. Transferência entre Carteiras      " },
                { "31", "Alteração de outros dados               " },
                { "32", "Instrução de Negativação                " },
                { "45", "Pedido de Negativação                   " },
                { "46", "Excluir Negativação com baixa           " },
                { "47", "Excluir negativação e manter pendente   " },
                { "68", "Acerto nos dados do rateio de crédito   " },
                { "69", "Cancelamento do rateio de crédito       " },
            };
        }
    }
}
