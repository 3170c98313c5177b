/*
 * Supplies fixed lookup tables for one bank's boleto collection files. The main table is a
 * catalogue of return occurrence codes, each optionally broken down into motive codes. Three
 * further code-to-text dictionaries cover document species, their abbreviations and remittance
 * actions. Every method builds its table afresh from literals on each call and keeps no state, so
 * calls can come in any order and a caller that changes what it receives does not affect later
 * results. Each occurrence and motive entry holds a text and a StatusTitulo value taken from
 * StatusDeBoletoEnum through To<int>(). A motive code only has meaning beside its occurrence code,
 * because the same motive code recurs under several occurrences with different texts and statuses.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis
{
    /// <summary>
    /// Overrides the TabelasDoBanco members to fill in this bank's tables. It declares no fields
    /// and no constructor, so instances are interchangeable and every override returns a newly
    /// built collection. Editing a code or a status here changes only the values returned, never
    /// stored state. All codes and keys are strings, so zero padding matters: "02" and "2" are
    /// different keys in the dictionaries and different Codigo values in the list, and a caller
    /// comparing them as numbers would have to convert them itself.
    /// </summary>
    public class TabelasDoBancoFinaxisCob : TabelasDoBanco
    {
        /// <summary>
        /// Builds the full occurrence catalogue in ascending order of occurrence code, from "02" up
        /// to "74", with gaps where no entry is defined; for example, there is no "01", "04", "05",
        /// "07", "08", "26" or "31". Fourteen entries set a Motivos list and twenty set none. Those
        /// twenty leave Motivos at whatever OcorrenciaBancaria gives it by default, so code that
        /// walks the motives must handle entries without a list. At the occurrence level,
        /// StatusTitulo is Confirmado only for "02", Rejeitado for "03" and "24", Baixado for "06",
        /// "09" and "10", BaixaEmCartorio for "15", and NaoAlterar for every other entry.
        /// </summary>
        public override List<OcorrenciaBancaria> OcorrenciaBancarias()
        {
            // A List is used rather than a dictionary, so nothing enforces unique codes. A second
            // entry with an existing Codigo would compile and run, and which entry a caller sees
            // would then depend on how it searches. Keeping occurrences, and the motives inside
            // each one, in ascending code order, as they are now, makes a duplicate easy to spot
            // by eye. Each occurrence and motive is a new object on every call, so the list and
            // everything in it belong solely to the caller that received it.
            var listaOcorrencias = new List<OcorrenciaBancaria>()
            {
                #region 02 Entrada confirmada.
                new OcorrenciaBancaria
                {
                    // Occurrence codes are two-character strings with a leading zero, like the
                    // motive codes and dictionary keys in this class. A numeric comparison or an
                    // unpadded value such as "2" would not match this entry. "02" is the only
                    // occurrence whose own status is Confirmado, yet its motives do not all share
                    // that status. The occurrence-level StatusTitulo and the motive-level
                    // StatusTitulo are therefore two independent values that can disagree for the
                    // same returned record.
                    Codigo = "02",
                    Descricao = "Entrada confirmada.",
                    StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // Within "02" the motives split three ways. "00" and "67" keep
                            // Confirmado. "01", "04", "15", "27", "68" to "73" and "75" carry
                            // Rejeitado. The rest, such as "17", "21", "24", "38", "39", "43",
                            // "45" to "48", "50", "53", "54", "76", "86", "89" and "90", carry
                            // NaoAlterar. For example, occurrence "02" with motive "00" gives
                            // Confirmado at both levels, while "02" with motive "27" gives
                            // Confirmado for the occurrence but Rejeitado for the motive. Motive
                            // "74" is absent here even though "73" and "75" are present.
                            Codigo  = "00",
                            Descricao = "Ocorrência aceita",
                            StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "01",
                            Descricao = "Código do banco inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "04",
                            Descricao = "Código do movimento não permitido para a carteira",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "15",
                            Descricao = "Características da cobrança incompatíveis",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "17",
                            Descricao = "Data de vencimento anterior à data de emissão",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "21",
                            Descricao = "Espécie do título inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "24",
                            Descricao = "Data da emissão inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "27",
                            Descricao = "Valor/taxa de juros mora inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "38",
                            Descricao = "Prazo para protesto/negativação inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "39",
                            Descricao = "Pedido para protesto/negativação não permitido para o título",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "43",
                            Descricao = "Prazo para baixa e devolução inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "45",
                            Descricao = "Nome do pagador inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "46",
                            Descricao = "Tipo/número de inscrição do pagador inválidos",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "47",
                            Descricao = "Endereço do pagador não informado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "48",
                            Descricao = "CEP inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "50",
                            Descricao = "CEP referente a banco correspondente",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "53",
                            Descricao = "Nº de inscrição do pagador/avalista inválidos (CPF/CNPJ)",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "54",
                            Descricao = "Pagador/avalista não informado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "67",
                            Descricao = "Débito automático agendado",
                            StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "68",
                            Descricao = "Débito não agendado - erro nos dados de remessa",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "69",
                            Descricao = "Débito não agendado - pagador não consta no cadastro de autorizante",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "70",
                            Descricao = "Débito não agendado - beneficiário não autorizado pelo pagador",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "71",
                            Descricao = "Débito não agendado - beneficiário não participa da modalidade de débito automático",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "72",
                            Descricao = "Débito não agendado - código de moeda diferente de R$",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "73",
                            Descricao = "Débito não agendado - data de vencimento inválida/vencida",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "75",
                            Descricao = "Débito não agendado - tipo do número de inscrição do pagador debitado inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "76",
                            Descricao = "Pagador eletrônico DDA",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "86",
                            Descricao = "Seu número do documento inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "89",
                            Descricao = "E-mail pagador não enviado - título com débito automático",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "90",
                            Descricao = "E-mail pagador não enviado - título de cobrança sem registro",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                    }
                },
                #endregion
                #region 03 Entrada rejeitada.
                new OcorrenciaBancaria
                {
                    Codigo = "03",
                    Descricao = "Entrada rejeitada.",
                    StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // Every motive under "03" carries Rejeitado, the same as the
                            // occurrence, so for this occurrence the motive never yields a
                            // different status. Several of these motive codes also appear under
                            // "02" with another status. "21", "24" and "48" are NaoAlterar under
                            // "02" but Rejeitado here. A motive code therefore has to be looked up
                            // within its own occurrence's list rather than in one merged table.
                            // This is also the only motive list in the catalogue that contains
                            // "74".
                            Codigo  = "02",
                            Descricao = "Código do registro detalhe inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "03",
                            Descricao = "Código da ocorrência inválida",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "04",
                            Descricao = "Código de ocorrência não permitida para a carteira",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "05",
                            Descricao = "Código de ocorrência não numérico",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "07",
                            Descricao = "Agência/conta/dígito inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "08",
                            Descricao = "Nosso número inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "09",
                            Descricao = "Nosso número duplicado",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "10",
                            Descricao = "Carteira inválida",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "13",
                            Descricao = "Identificação da emissão do bloqueto inválida",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "16",
                            Descricao = "Data de vencimento inválida",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "18",
                            Descricao = "Vencimento fora do prazo de operação",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "20",
                            Descricao = "Valor do título inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "21",
                            Descricao = "Espécie do título inválida",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "22",
                            Descricao = "Espécie não permitida para a carteira",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "24",
                            Descricao = "Data de emissão inválida",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "28",
                            Descricao = "Código do desconto inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "38",
                            Descricao = "Prazo para protesto/negativação inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "44",
                            Descricao = "Agência beneficiário não prevista",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "45",
                            Descricao = "Nome do pagador não informado",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "46",
                            Descricao = "Tipo/número de inscrição do pagador inválidos",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "47",
                            Descricao = "Endereço do pagador não informado",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "48",
                            Descricao = "CEP inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "50",
                            Descricao = "CEP irregular - banco correspondente",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "63",
                            Descricao = "Entrada para título já cadastrado",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "65",
                            Descricao = "Limite excedido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "66",
                            Descricao = "Número autorização inexistente",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "68",
                            Descricao = "Débito não agendado - erro nos dados de remessa",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "69",
                            Descricao = "Débito não agendado - pagador não consta no cadastro de autorizante",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "70",
                            Descricao = "Débito não agendado - beneficiário não autorizado pelo pagador",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "71",
                            Descricao = "Débito não agendado - beneficiário não participa do débito automático",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "72",
                            Descricao = "Débito não agendado - código de moeda diferente de R$",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "73",
                            Descricao = "Débito não agendado - data de vencimento inválida",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "74",
                            Descricao = "Débito não agendado - conforme seu pedido, título não registrado",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "75",
                            Descricao = "Débito não agendado - tipo de número de inscrição do debitado inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        },
                    }
                },
                #endregion
                #region 06 Liquidação normal.
                new OcorrenciaBancaria
                {
                    Codigo = "06",
                    Descricao = "Liquidação normal.",
                    StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // All three motives of "06" carry Baixado, matching the occurrence.
                            // Motives "00" and "15" distinguish cash from cheque payment.
                            // Occurrences "15" and "17" reuse the same pair of codes and texts,
                            // but the status differs by occurrence: Baixado under "06",
                            // BaixaEmCartorio under "15" and NaoAlterar under "17". Motive "42"
                            // here concerns an apportionment that was not made. It shares its code
                            // with the invalid write-off code reason listed as "42" under "27",
                            // "30" and "32".
                            Codigo  = "00",
                            Descricao = "Título pago com dinheiro",
                            StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "15",
                            Descricao = "Título pago com cheque",
                            StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "42",
                            Descricao = "Rateio não efetuado, cód. cálculo 2",
                            StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
                        },
                    }
                },
                #endregion
                #region 09 Baixado automaticamente via arquivo.
                new OcorrenciaBancaria
                {
                    Codigo = "09",
                    Descricao = "Baixado automaticamente via arquivo.",
                    StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // Both motives of "09" carry Baixado. Its "00" reads as an acceptance,
                            // like "00" under "02", but that entry yields Confirmado. Motive "10"
                            // here is a write-off ordered by the client, while "10" under "03",
                            // "27" and "32" is an invalid portfolio. The same two digits therefore
                            // name unrelated reasons depending on which occurrence they sit under,
                            // and a lookup keyed only by motive code would mix them up.
                            Codigo  = "00",
                            Descricao = "Ocorrência aceita",
                            StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "10",
                            Descricao = "Baixa comandada pelo cliente",
                            StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
                        },
                    }
                },
                #endregion
                #region 10 Baixado conforme instruções da agência.
                new OcorrenciaBancaria
                {
                    Codigo = "10",
                    Descricao = "Baixado conforme instruções da agência.",
                    StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // Five of the six motives under "10" carry Baixado. The exception is
                            // "14", title protested, which carries NaoAlterar even though the
                            // occurrence itself is Baixado. For example, "10" with motive "16"
                            // gives Baixado at both levels, but "10" with motive "14" gives
                            // Baixado for the occurrence and NaoAlterar for the motive. Editing
                            // either value changes which status a caller gets for a protested
                            // title reported under this occurrence.
                            Codigo  = "00",
                            Descricao = "Baixado conforme instruções da agência",
                            StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "14",
                            Descricao = "Título protestado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "15",
                            Descricao = "Título excluído",
                            StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "16",
                            Descricao = "Título baixado pelo banco por decurso de prazo",
                            StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "17",
                            Descricao = "Título baixado e transferido de carteira",
                            StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "20",
                            Descricao = "Título baixado e transferido para desconto",
                            StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
                        },
                    }
                },
                #endregion
                #region 11 Em ser - arquivo de títulos pendentes.
                new OcorrenciaBancaria
                {
                    Codigo = "11",
                    Descricao = "Em ser - arquivo de títulos pendentes.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 12 Abatimento concedido.
                new OcorrenciaBancaria
                {
                    Codigo = "12",
                    Descricao = "Abatimento concedido.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 13 Abatimento cancelado.
                new OcorrenciaBancaria
                {
                    Codigo = "13",
                    Descricao = "Abatimento cancelado.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 14 Vencimento alterado.
                new OcorrenciaBancaria
                {
                    Codigo = "14",
                    Descricao = "Vencimento alterado.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 15 Liquidação em cartório.
                new OcorrenciaBancaria
                {
                    Codigo = "15",
                    Descricao = "Liquidação em cartório.",
                    StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // Occurrence "15" is the only place BaixaEmCartorio appears, both at
                            // the occurrence level and on both of its motives: "00" for cash and
                            // "15" for cheque. The motive code "15" repeats the occurrence's own
                            // code. They are separate properties on separate objects, Codigo on
                            // OcorrenciaBancaria and Codigo on OcorrenciaBancariaMotivo, so
                            // matching one does not imply the other.
                            Codigo  = "00",
                            Descricao = "Título pago com dinheiro",
                            StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "15",
                            Descricao = "Título pago com cheque",
                            StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>()
                        },
                    }
                },
                #endregion
                #region 16 Título pago em cheque - vinculado.
                new OcorrenciaBancaria
                {
                    Codigo = "16",
                    Descricao = "Título pago em cheque - vinculado.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 17 Liquidação após baixa ou título não registrado.
                new OcorrenciaBancaria
                {
                    Codigo = "17",
                    Descricao = "Liquidação após baixa ou título não registrado.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // Although "17" reports a payment by cash ("00") or cheque ("15"), the
                            // occurrence and both motives carry NaoAlterar. This differs from the
                            // Baixado of "06" and the BaixaEmCartorio of "15" for those same
                            // motive codes and texts. The status here depends on the occurrence
                            // text, settlement after write-off or of an unregistered title, not on
                            // the payment form named by the motive.
                            Codigo  = "00",
                            Descricao = "Título pago com dinheiro",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "15",
                            Descricao = "Título pago com cheque",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                    }
                },
                #endregion
                #region 18 Acerto de depositária.
                new OcorrenciaBancaria
                {
                    Codigo = "18",
                    Descricao = "Acerto de depositária.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 19 Confirmação receb. instrução de protesto.
                new OcorrenciaBancaria
                {
                    Codigo = "19",
                    Descricao = "Confirmação receb. instrução de protesto.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 20 Confirmação recebimento instrução sustação de protesto.
                new OcorrenciaBancaria
                {
                    Codigo = "20",
                    Descricao = "Confirmação recebimento instrução sustação de protesto.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 21 Acerto do controle do participante.
                new OcorrenciaBancaria
                {
                    Codigo = "21",
                    Descricao = "Acerto do controle do participante.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 22 Título com pagamento cancelado.
                new OcorrenciaBancaria
                {
                    Codigo = "22",
                    Descricao = "Título com pagamento cancelado.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 23 Entrada do título em cartório.
                new OcorrenciaBancaria
                {
                    Codigo = "23",
                    Descricao = "Entrada do título em cartório.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 24 Entrada rejeitada por CEP irregular.
                new OcorrenciaBancaria
                {
                    Codigo = "24",
                    Descricao = "Entrada rejeitada por CEP irregular.",
                    StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // Occurrence "24" holds a single motive, "48", with Rejeitado at both
                            // levels. The same motive code "48" with the same CEP text also
                            // appears under "02", "03", "30" and "32". It carries Rejeitado under
                            // "03" and NaoAlterar under "02", "30" and "32". So an invalid postal
                            // code leads to different statuses depending on which occurrence code
                            // arrives with it. Together with "03", this is one of only two
                            // occurrences whose own status is Rejeitado.
                            Codigo  = "48",
                            Descricao = "CEP inválido",
                            StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
                        }
                    }
                },
                #endregion
                #region 25 Confirmação receb. instrução de protesto falimentar.
                new OcorrenciaBancaria
                {
                    Codigo = "25",
                    Descricao = "Confirmação receb. instrução de protesto falimentar.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 27 Baixa rejeitada.
                new OcorrenciaBancaria
                {
                    Codigo = "27",
                    Descricao = "Baixa rejeitada.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // All ten motives of the rejected write-off "27" carry NaoAlterar, as
                            // does the occurrence, so none of them yields a different status.
                            // Several of these codes, "04", "07", "08" and "10", also appear under
                            // "03" carrying Rejeitado; the difference follows the occurrence, not
                            // the motive code. Motive "15" here is an invalid portfolio, agency,
                            // account and number combination, unlike "15" under "02", "06", "15",
                            // "17" or "30".
                            Codigo  = "04",
                            Descricao = "Código de ocorrência não permitido para a carteira",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "07",
                            Descricao = "Agência/conta/dígito inválidos",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "08",
                            Descricao = "Nosso número inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "10",
                            Descricao = "Carteira inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "15",
                            Descricao = "Carteira/agência/conta/nosso número inválidos",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "40",
                            Descricao = "Título com ordem de protesto emitido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "42",
                            Descricao = "Código para baixa/devolução inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "60",
                            Descricao = "Movimento para título não cadastrado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "77",
                            Descricao = "Transferência para desconto não permitido para a carteira",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "85",
                            Descricao = "Título com pagamento vinculado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                    }
                },
                #endregion
                #region 28 Débito de tarifas/custas.
                new OcorrenciaBancaria
                {
                    Codigo = "28",
                    Descricao = "Débito de tarifas/custas.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // Occurrence "28" lists debits of fees and costs. Six of its seven
                            // motives carry NaoAlterar. Only "08", protest costs, carries
                            // DespesaCartorio, the single use of that enum member in the
                            // catalogue. For example, "28" with motive "12" gives NaoAlterar at
                            // both levels, while "28" with "08" gives NaoAlterar for the
                            // occurrence and DespesaCartorio for the motive. Only the motive-level
                            // value tells protest costs apart from the other charges. Motive "07"
                            // is absent from this list.
                            Codigo  = "02",
                            Descricao = "Tarifa de permanência título cadastrado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "03",
                            Descricao = "Tarifa de sustação/exclusão de negativação",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "04",
                            Descricao = "Tarifa de protesto/inclusão de negativação",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "05",
                            Descricao = "Tarifa de outras instruções",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "06",
                            Descricao = "Tarifa de outras ocorrências",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "08",
                            Descricao = "Custas de protesto",
                            StatusTitulo = StatusDeBoletoEnum.DespesaCartorio.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "12",
                            Descricao = "Tarifa de registro",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                    }
                },
                #endregion
                #region 29 Ocorrências do pagador.
                new OcorrenciaBancaria
                {
                    Codigo = "29",
                    Descricao = "Ocorrências do pagador.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // Both payer-reported motives under "29" carry NaoAlterar, like the
                            // occurrence: "78", disputing the billing, and "95", accepting it.
                            // Whichever the bank sends, the status values returned for this
                            // occurrence are the same.
                            Codigo  = "78",
                            Descricao = "Pagador alega que faturamento é indevido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "95",
                            Descricao = "Pagador aceita/reconhece o faturamento",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                    }
                },
                #endregion
                #region 30 Alteração de outros dados rejeitados.
                new OcorrenciaBancaria
                {
                    Codigo = "30",
                    Descricao = "Alteração de outros dados rejeitados.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // All motives of "30", rejected change of other data, carry
                            // NaoAlterar, matching the occurrence. Many of its texts mirror
                            // rejection reasons of "03" and "32" under the same codes, but "03"
                            // gives Rejeitado while "30" and "32" do not. "26", "57", "58", "79",
                            // "80", "88" and "91" appear as motives only here in the catalogue.
                            // Motive "32", invalid IOF value, also appears only here, and it
                            // shares its digits with the occurrence code "32" without being
                            // related to it.
                            Codigo  = "01",
                            Descricao = "Código do banco inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "04",
                            Descricao = "Código de ocorrência não permitido para a carteira",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "05",
                            Descricao = "Código da ocorrência não numérico",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "08",
                            Descricao = "Nosso número inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "15",
                            Descricao = "Característica da cobrança incompatível",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "16",
                            Descricao = "Data de vencimento inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "17",
                            Descricao = "Data de vencimento anterior à data de emissão",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "18",
                            Descricao = "Vencimento fora do prazo de operação",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "24",
                            Descricao = "Data de emissão inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "26",
                            Descricao = "Código de juros de mora inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "27",
                            Descricao = "Valor/taxa de juros de mora inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "28",
                            Descricao = "Código de desconto inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "29",
                            Descricao = "Valor do desconto maior/igual ao valor do título",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "30",
                            Descricao = "Desconto a conceder não confere",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "31",
                            Descricao = "Concessão de desconto já existente (desconto anterior)",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "32",
                            Descricao = "Valor do IOF inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "33",
                            Descricao = "Valor do abatimento inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "34",
                            Descricao = "Valor do abatimento maior/igual ao valor do título",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "38",
                            Descricao = "Prazo para protesto/negativação inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "39",
                            Descricao = "Pedido para protesto/negativação não permitido para o título",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "40",
                            Descricao = "Título com ordem/pedido de protesto/negativação emitido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "42",
                            Descricao = "Código para baixa/devolução inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "46",
                            Descricao = "Tipo/número de inscrição do pagador inválidos",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "48",
                            Descricao = "CEP inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "53",
                            Descricao = "Tipo/número de inscrição do pagador/avalista inválidos",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "54",
                            Descricao = "Pagador/avalista não informado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "57",
                            Descricao = "Código da multa inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "58",
                            Descricao = "Data da multa inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "60",
                            Descricao = "Movimento para título não cadastrado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "79",
                            Descricao = "Data de juros de mora inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "80",
                            Descricao = "Data do desconto inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "85",
                            Descricao = "Título com pagamento vinculado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "88",
                            Descricao = "E-mail pagador não lido no prazo de 5 dias",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "91",
                            Descricao = "E-mail pagador não recebido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                    }
                },
                #endregion
                #region 32 Instrução rejeitada.
                new OcorrenciaBancaria
                {
                    Codigo = "32",
                    Descricao = "Instrução rejeitada.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // Occurrence "32", instruction rejected, has the longest motive list
                            // in the catalogue. Every entry carries NaoAlterar, like the
                            // occurrence. It shares most of its codes with "03" and "30", but
                            // "36", "41", "94", "97", "98" and "99" appear only here. For example,
                            // motive "20", invalid title value, gives Rejeitado under "03" but
                            // NaoAlterar here. Moving a reason from one of these occurrences to
                            // another therefore changes the status it yields.
                            Codigo  = "01",
                            Descricao = "Código do banco inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "02",
                            Descricao = "Código do registro detalhe inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "03",
                            Descricao = "Código da ocorrência inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "04",
                            Descricao = "Código de ocorrência não permitido para a carteira",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "05",
                            Descricao = "Código de ocorrência não numérico",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "07",
                            Descricao = "Agência/conta/dígito inválidos",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "08",
                            Descricao = "Nosso número inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "10",
                            Descricao = "Carteira inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "15",
                            Descricao = "Características da cobrança incompatíveis",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "16",
                            Descricao = "Data de vencimento inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "17",
                            Descricao = "Data de vencimento anterior à data de emissão",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "18",
                            Descricao = "Vencimento fora do prazo de operação",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "20",
                            Descricao = "Valor do título inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "21",
                            Descricao = "Espécie do título inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "22",
                            Descricao = "Espécie não permitida para a carteira",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "24",
                            Descricao = "Data de emissão inválida",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "28",
                            Descricao = "Código de desconto inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "29",
                            Descricao = "Valor do desconto maior/igual ao valor do título",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "30",
                            Descricao = "Desconto a conceder não confere",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "31",
                            Descricao = "Concessão de desconto - já existe desconto anterior",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "33",
                            Descricao = "Valor do abatimento inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "34",
                            Descricao = "Valor do abatimento maior/igual ao valor do título",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "36",
                            Descricao = "Concessão de abatimento - já existe abatimento anterior",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "38",
                            Descricao = "Prazo para protesto/negativação inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "39",
                            Descricao = "Pedido para protesto/negativação não permitido para o título",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "40",
                            Descricao = "Título com ordem/pedido de protesto/negativação emitido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "41",
                            Descricao = "Pedido de sustação/exclusão para título sem instrução de protesto/negativação",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "42",
                            Descricao = "Código para baixa/devolução inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "45",
                            Descricao = "Nome do pagador não informado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "46",
                            Descricao = "Tipo/número de inscrição do pagador inválidos",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "47",
                            Descricao = "Endereço do pagador não informado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "48",
                            Descricao = "CEP inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "50",
                            Descricao = "CEP referente a um banco correspondente",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "53",
                            Descricao = "Tipo de inscrição do pagador avalista inválidos",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "60",
                            Descricao = "Movimento para título não cadastrado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "85",
                            Descricao = "Título com pagamento vinculado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "86",
                            Descricao = "Seu número inválido",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "94",
                            Descricao = "Título penhorado - instrução não liberada pela agência",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "97",
                            Descricao = "Instrução não permitida a título negativado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "98",
                            Descricao = "Inclusão bloqueada face a determinação judicial",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "99",
                            Descricao = "Telefone do beneficiário não informado/inconsistente",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                    }
                },
                #endregion
                #region 33 Confirmação pedido alteração outros dados.
                new OcorrenciaBancaria
                {
                    Codigo = "33",
                    Descricao = "Confirmação pedido alteração outros dados.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 34 Retirado de cartório e manutenção em carteira.
                new OcorrenciaBancaria
                {
                    Codigo = "34",
                    Descricao = "Retirado de cartório e manutenção em carteira.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 35 Desagendamento do débito automático.
                new OcorrenciaBancaria
                {
                    Codigo = "35",
                    Descricao = "Desagendamento do débito automático.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                    Motivos = new List<OcorrenciaBancariaMotivo>() {
                        new OcorrenciaBancariaMotivo {
                            // The four motives of "35", automatic-debit unscheduling, all carry
                            // NaoAlterar. That includes "81" and "84", whose texts say the title
                            // was written off. What each entry carries is the StatusTitulo value
                            // set on it, not anything inferred from its text. The codes "81" to
                            // "84" are used by no other occurrence in the catalogue.
                            Codigo  = "81",
                            Descricao = "Tentativas esgotadas, baixado",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "82",
                            Descricao = "Tentativas esgotadas, pendente",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "83",
                            Descricao = "Cancelado pelo pagador e mantido pendente, conforme negociação",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                        new OcorrenciaBancariaMotivo {
                            Codigo  = "84",
                            Descricao = "Cancelado pelo pagador e baixado, conforme negociação",
                            StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
                        },
                    }
                },
                #endregion
                #region 40 Estorno de pagamento.
                new OcorrenciaBancaria
                {
                    Codigo = "40",
                    Descricao = "Estorno de pagamento.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 55 Sustado judicial.
                new OcorrenciaBancaria
                {
                    Codigo = "55",
                    Descricao = "Sustado judicial.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 68 Acerto dos dados do rateio de crédito.
                new OcorrenciaBancaria
                {
                    Codigo = "68",
                    Descricao = "Acerto dos dados do rateio de crédito.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 69 Cancelamento dos dados do rateio.
                new OcorrenciaBancaria
                {
                    Codigo = "69",
                    Descricao = "Cancelamento dos dados do rateio.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 73 Confirmação de recebimento de pedido de negativação.
                new OcorrenciaBancaria
                {
                    Codigo = "73",
                    Descricao = "Confirmação de recebimento de pedido de negativação.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
                #region 74 Confirmação de pedido de exclusão de negativado.
                new OcorrenciaBancaria
                {
                    Codigo = "74",
                    Descricao = "Confirmação de pedido de exclusão de negativado.",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                },
                #endregion
            };

            // Returns the list built above. Nothing is cached, so every call allocates all
            // thirty-four occurrences and their motive lists again. A caller that adds, removes or
            // edits entries changes only its own copy and never the results of later calls.
            return listaOcorrencias;
        }

        /// <summary>
        /// Maps document species codes to their names. The keys are "01" to "05", "10" to "12",
        /// "30" and "99". They are exactly the keys of ObterSiglaEspeciesDeDocumentos, so a code
        /// found in one table is found in the other; adding a species to only one of them breaks
        /// that pairing. Reading a missing key with the indexer throws KeyNotFoundException, so a
        /// caller holding a code of unknown origin needs TryGetValue or ContainsKey.
        /// </summary>
        public override Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            // A new Dictionary is built on each call. The collection initializer calls Add for
            // each pair, so a repeated key would throw ArgumentException when the method runs, not
            // at compile time. Keys must stay two characters wide, because "1" would be a
            // different key from "01".
            return new Dictionary<string, string>
            {
                {"01", "Duplicata"},
                {"02", "Nota Promissória"},
                {"03", "Nota de Seguro"},
                {"04", "Cobrança Seriadas"},
                {"05", "Recibo"},
                {"10", "Letras de Câmbio"},
                {"11", "Nota de Débito"},
                {"12", "Duplicata de Serviço"},
                {"30", "Boleto de Proposta"},
                {"99", "Outros"}
            };
        }
        /// <summary>
        /// Gives the abbreviation for each species code, using the same ten keys as
        /// ObterEspeciesDeDocumentos. Most values are two letters, but "30" maps to "BDP" and "99"
        /// to "OUT", so the values do not share one length. For example, key "12" gives "DS" here
        /// and "Duplicata de Serviço" in the other table.
        /// </summary>
        public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            // Built anew on each call with the same Add behaviour, so a duplicate key throws at
            // run time. The inline notes repeat the long names from ObterEspeciesDeDocumentos;
            // callers get back only the value strings, not those notes.
            return new Dictionary<string, string>
            {
                {"01", "DM"}, //Duplicata
                {"02", "NP"},
                {"03", "NS"}, //Nota de seguro
                {"04", "CS"}, //Cobrança seriadas
                {"05", "RC"}, //Recibo
                {"10", "LC"}, //Letra de câmbio
                {"11", "ND"}, //Nota de débito
                {"12", "DS"}, //Duplicata de serviço
                {"30", "BDP"},//Boleto de Proposta
                {"99", "OUT"} // 99 - Outros
            };
        }

        /// <summary>
        /// Maps remittance action codes to their descriptions: "01" to "09", then "18", "19" and
        /// "31", twelve in all. These codes are a numbering separate from the occurrence codes of
        /// OcorrenciaBancarias. For example, "09" here is a protest request, while occurrence "09"
        /// is an automatic write-off. Some texts pair with occurrences by meaning rather than by
        /// code, such as action "04" with occurrence "12", action "06" with occurrence "14", and
        /// action "31" with occurrences "30" and "33".
        /// </summary>
        public override Dictionary<string, string> ObterAcoesDaRemessa()
        {
            // Returned as a new Dictionary on each call. As with the other tables, reading a
            // missing key through the indexer throws KeyNotFoundException, and a duplicate key in
            // this initializer would throw ArgumentException at run time. Codes "10" to "17" and
            // "20" to "30" have no entry, so a lookup for any of them fails the same way.
            return new Dictionary<string, string>()
            {
                { "01", "Remessa" },
                { "02", "Pedido de baixa" },
                { "03", "Pedido de Protesto Falimentar" },
                { "04", "Concessão de abatimento" },
                { "05", "Cancelamento de abatimento concedido" },
                { "06", "Alteração de vencimento" },
                { "07", "Alteração do controle do participante" },
                { "08", "Alteração de seu número" },
                { "09", "Pedido de protesto" },
                { "18", "Suster protesto e baixar Título" },
                { "19", "Suster protesto e manter em carteira" },
                { "31", "Alteração de outros dados" }
            };
        }
    }
}
