/*
 * Supplies one bank's lookup tables through four overrides of TabelasDoBanco. The first is an
 * occurrence list: each occurrence code carries a status for the título, and thirteen of them also
 * carry nested reason codes with statuses of their own. Two dictionaries map the same eleven
 * document-species codes to a full name and to an abbreviation. A fourth maps remittance action
 * codes to space-padded labels. Nothing is cached or shared between calls: each method builds and
 * returns a new collection every time, over two hundred objects for the occurrence list alone. No
 * method takes input or calls another, so call order does not matter.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx
{
    /// <summary>
    /// Declares no fields. All of its data lives in literals inside the overriding methods, so
    /// changing a code, a text or a status means editing the matching initializer below.
    /// </summary>
    public class TabelasDoBancoVortxCob: TabelasDoBanco
    {

        /// <summary>
        /// Builds the occurrence table from scratch. Each OcorrenciaBancaria gets a two-digit
        /// Codigo, a Descricao and a parent StatusTitulo; where the bank sends reason codes it also
        /// gets a motive list, and then it is appended to the result. The 30 occurrences are added
        /// in ascending numeric order, from "02" to "94". A motive's StatusTitulo can differ from
        /// its parent's, so a reader needing the finer outcome has to look at the motive as well as
        /// the occurrence.
        /// </summary>
        public override List<OcorrenciaBancaria> OcorrenciaBancarias()
        {
            // A new list is created on every call. List<T> does not reject duplicates, so an
            // occurrence added twice with the same Codigo would produce two entries here without
            // any error. Each occurrence code currently appears once.
            List<OcorrenciaBancaria> ocorrencias = new List<OcorrenciaBancaria>();
            
            // Occurrence "02" (entry confirmed) has Confirmado as its overall status. Its 20
            // motives mix Confirmado, Rejeitado and NaoAlterar, so the parent status alone does
            // not tell whether a given reason was accepted.
            OcorrenciaBancaria ocorrencia02 = new OcorrenciaBancaria {
                Codigo = "02",
                Descricao = "Entrada confirmada.",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            };
            
            // Motivos gets its own new list before any Add, and every occurrence with reason codes
            // repeats this step. Occurrences without reason codes never assign the property, so it
            // keeps whatever default OcorrenciaBancaria defines.
            ocorrencia02.Motivos = new List<OcorrenciaBancariaMotivo>();
            // Motive "00" is the accepted case and shares the parent's Confirmado. The same code
            // "00" appears under other occurrences with other statuses (Rejeitado under "03",
            // Baixado under "06", Cancelado under "09"), so a motive code only means something
            // together with its occurrence code.
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "00", Descricao = "Ocorrência aceita", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Motive "01" turns this confirmation into a rejection: its status is Rejeitado even
            // though the parent occurrence is Confirmado.
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "01", Descricao = "Código do Banco inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motives "02" and "03" both describe an authorization still pending. They map to
            // NaoAlterar, unlike the Rejeitado entries that follow them.
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "02", Descricao = "Pendente de Autorização (Autorização Débito Automático)", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "03", Descricao = "Pendente de Ação do Pagador (Autorização Débito Automático - Data Vencimento)", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "04", Descricao = "Código do movimento não permitido para a carteira", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "15", Descricao = "Características da cobrança incompatíveis", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "17" (due date before issue date) recurs with the same text and status under
            // "30" and "32".
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "17", Descricao = "Data de vencimento anterior à data de emissão", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "21", Descricao = "Espécie do Título inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "24", Descricao = "Data da emissão inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "27", Descricao = "Valor/taxa de juros mora inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "43", Descricao = "Prazo para baixa e devolução inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "45", Descricao = "Nome do Pagador inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "46", Descricao = "Tipo/número de inscrição do Pagador inválidos", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "47", Descricao = "Endereço do Pagador não informado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "48", Descricao = "CEP inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "50", Descricao = "CEP referente a Banco correspondente", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "53", Descricao = "Número de inscrição do Pagador/avalista inválidos (CPF/CNPJ)", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "54", Descricao = "Pagador/avalista não informado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "86", Descricao = "Seu número do documento inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "87" is the last entry under "02". Besides "02" and "03", it is the only one
            // here mapped to NaoAlterar; every other motive except "00" is Rejeitado.
            ocorrencia02.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "87", Descricao = "Título baixado por Coobrigação e devolvido para carteira", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            // Every block follows the same sequence: create the occurrence, fill its motives if
            // any, then append it to ocorrencias.
            ocorrencias.Add(ocorrencia02);

            // Occurrence "03" is a rejection at both levels. The parent and all 38 motives are
            // Rejeitado, including motive "00", whose text says the occurrence was accepted.
            OcorrenciaBancaria ocorrencia03 = new OcorrenciaBancaria {
                Codigo = "03",
                Descricao = "Entrada rejeitada.",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            };
            
            ocorrencia03.Motivos = new List<OcorrenciaBancariaMotivo>();
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "00", Descricao = "Ocorrência aceita", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "02", Descricao = "Código do registro detalhe inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "03", Descricao = "Código da ocorrência inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "04", Descricao = "Código de ocorrência não permitida para a carteira", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "05", Descricao = "Código de ocorrência não numérico", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "07", Descricao = "Agência/conta/dígito inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "08", Descricao = "Nosso número inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "09" reports a duplicated Nosso número. It, "08" and "10" recur with the same
            // texts and status under occurrence "27".
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "09", Descricao = "Nosso número duplicado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "10", Descricao = "Carteira inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "13", Descricao = "Identificação da emissão do bloqueto inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "16", Descricao = "Data de vencimento inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "18", Descricao = "Vencimento fora do prazo de operação", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "20", Descricao = "Valor do Título inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "21", Descricao = "Espécie do Título inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "22", Descricao = "Espécie não permitida para a carteira", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "23", Descricao = "Tipo Pagamento não contratado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "24", Descricao = "Data de emissão inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "27", Descricao = "Valor/taxa de juros mora inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Under "03", motive "28" means a discount of zero. Under "30" and "32" the same code
            // means an invalid discount code, again showing that motive texts are scoped by
            // occurrence.
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "28", Descricao = "Valor desconto igual a zero", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "29", Descricao = "Valor desconto maior ou igual ao valor do título", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "30" here refers to discount plus abatement reaching the título value. Under
            // "30" and "32" the same code says the discount to grant does not match.
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "30", Descricao = "Valor desconto e abatimento maior ou igual ao valor do título", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "34", Descricao = "Valor do abatimento maior ou igual ao valor do título", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "44", Descricao = "Código da moeda inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "45", Descricao = "Nome do pagador não informado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "46", Descricao = "Tipo/número de inscrição do pagador inválidos", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "47", Descricao = "Endereço do pagador não informado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "48", Descricao = "CEP inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "49" (CEP without a collection location) appears only here and under "24",
            // the occurrence for CEP rejections.
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "49", Descricao = "CEP sem praça de cobrança", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "50", Descricao = "CEP irregular - Banco correspondente", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "59", Descricao = "Valor/percentual da multa inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "60", Descricao = "Movimento para Título não cadastrado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "63" (entry for an already registered título) appears only under "03".
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "63", Descricao = "Entrada para Título já cadastrado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "65" (limit exceeded) appears only under "03" and "32".
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "65", Descricao = "Limite excedido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "79", Descricao = "Data de juros de mora inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "80", Descricao = "Data do desconto inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "86" (seu número invalid) appears under "02", "03", "27" and "32" with
            // slightly varying wording, and it is Rejeitado in every case.
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "86", Descricao = "Seu número inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "98", Descricao = "Conta não habilitada para a instrução", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "99" closes this list with a generic processing error. Under occurrence "28"
            // the same code "99" names a fee, which is why lookups have to pair the motive with
            // its occurrence.
            ocorrencia03.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "99", Descricao = "Erro no processamento - boleto não registrado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencias.Add(ocorrencia03);

            // Occurrence "06" is normal settlement and maps to Baixado. Four of its five motives
            // keep that status; the exception is partial payment.
            OcorrenciaBancaria ocorrencia06 = new OcorrenciaBancaria {
                Codigo = "06",
                Descricao = "Liquidação normal.",
                StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
            };

            ocorrencia06.Motivos = new List<OcorrenciaBancariaMotivo>();
            ocorrencia06.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "00", Descricao = "Crédito disponível", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
            });
            // Motive "15" reports credit not yet available but still maps to Baixado, the same as
            // "00". Whether the credit is available does not change the status recorded here.
            ocorrencia06.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "15", Descricao = "Crédito indisponível", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
            });
            // Motive "18" (partial payment) maps to NaoAlterar instead of Baixado. A partially
            // paid título therefore does not receive the settled status through this motive, even
            // though it arrives under a settlement occurrence.
            ocorrencia06.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "18", Descricao = "Pagamento parcial", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            // Motives "88" and "89" are further settlement channels and also map to Baixado.
            ocorrencia06.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "88", Descricao = "Liquidação de Título cedido (Titularidades)", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
            });
            ocorrencia06.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "89", Descricao = "Liquidação via Pix QR Code", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
            });
            ocorrencias.Add(ocorrencia06);

            // Occurrences "09" and "10" both map to Cancelado. A write-off requested through the
            // file and one done under the agency's instructions differ only by code and text.
            OcorrenciaBancaria ocorrencia09 = new OcorrenciaBancaria {
                Codigo = "09",
                Descricao = "Baixado automaticamente via arquivo.",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()
            };

            ocorrencia09.Motivos = new List<OcorrenciaBancariaMotivo>();
            // Under "09", motive "00" maps to Cancelado, matching the parent rather than marking a
            // plain acceptance.
            ocorrencia09.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "00", Descricao = "Ocorrência aceita", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()
            });
            // Motive "10" marks a write-off commanded by the client. Both motives under "09" lead
            // to the same Cancelado status.
            ocorrencia09.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "10", Descricao = "Baixa comandada pelo cliente", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()
            });
            ocorrencias.Add(ocorrencia09);

            OcorrenciaBancaria ocorrencia10 = new OcorrenciaBancaria {
                Codigo = "10",
                Descricao = "Baixado conforme instruções da Agência.",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()
            };

            ocorrencia10.Motivos = new List<OcorrenciaBancariaMotivo>();
            // Motive "00" repeats the parent's description, without the final period, and its
            // status.
            ocorrencia10.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "00", Descricao = "Baixado conforme instruções da Agência", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()
            });
            // Motive "14" (protested) maps to Cancelado, not BaixaEmCartorio; this table uses
            // BaixaEmCartorio only for occurrence "15".
            ocorrencia10.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "14", Descricao = "Título protestado", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()
            });
            ocorrencia10.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "16", Descricao = "Título baixado pelo Banco por decurso de prazo", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()
            });
            // Motive "20" (written off and transferred to discount) is the only motive under "10"
            // mapped to NaoAlterar; the other three keep Cancelado.
            ocorrencia10.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "20", Descricao = "Título baixado e transferido para desconto", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencias.Add(ocorrencia10);

            // Occurrence "11" lists títulos still pending and maps to NaoAlterar. This one and
            // "12" through "15" after it carry no motives.
            OcorrenciaBancaria ocorrencia11 = new OcorrenciaBancaria {
                Codigo = "11",
                Descricao = "Em ser - arquivo de Títulos pendentes.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };
            // Motivos is never assigned for this occurrence. Code that reads it has to cope with
            // whatever default OcorrenciaBancaria provides, and the same holds for the 16 other
            // occurrences here without a motive block.
            ocorrencias.Add(ocorrencia11);

            // Occurrences "12", "13" and "14" (abatement granted, abatement cancelled, due date
            // changed) all map to Confirmado, the same status as an accepted entry.
            OcorrenciaBancaria ocorrencia12 = new OcorrenciaBancaria {
                Codigo = "12",
                Descricao = "Abatimento concedido.",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            };
            ocorrencias.Add(ocorrencia12);

            OcorrenciaBancaria ocorrencia13 = new OcorrenciaBancaria {
                Codigo = "13",
                Descricao = "Abatimento cancelado.",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            };
            ocorrencias.Add(ocorrencia13);

            OcorrenciaBancaria ocorrencia14 = new OcorrenciaBancaria {
                Codigo = "14",
                Descricao = "Vencimento alterado.",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            };
            ocorrencias.Add(ocorrencia14);

            // Occurrence "15", settlement at the notary office, is the only occurrence in the list
            // mapped to BaixaEmCartorio.
            OcorrenciaBancaria ocorrencia15 = new OcorrenciaBancaria {
                Codigo = "15",
                Descricao = "Liquidação em cartório.",
                StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>()
            };
            ocorrencias.Add(ocorrencia15);

            // Occurrence "17" covers settlement after a write-off or for an unregistered título.
            // It maps to NaoAlterar at every level, so unlike "06" it never changes the status
            // through this table.
            OcorrenciaBancaria ocorrencia17 = new OcorrenciaBancaria {
                Codigo = "17",
                Descricao = "Liquidação após baixa ou Título não registrado.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };

            // These motives reuse codes "00" and "15" from "06" with the same texts, but
            // NaoAlterar replaces Baixado.
            ocorrencia17.Motivos = new List<OcorrenciaBancariaMotivo>();
            ocorrencia17.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "00", Descricao = "Crédito disponível", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia17.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "15", Descricao = "Crédito indisponível", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencias.Add(ocorrencia17);

            // Occurrence "18" adjusts the depository and maps to NaoAlterar with no motives.
            OcorrenciaBancaria ocorrencia18 = new OcorrenciaBancaria {
                Codigo = "18",
                Descricao = "Acerto de depositária.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };
            ocorrencias.Add(ocorrencia18);

            // Occurrences "19" and "20" use single-letter motive codes instead of two digits. Code
            // that parses motive codes as two-digit numbers will not match "A" or "D".
            OcorrenciaBancaria ocorrencia19 = new OcorrenciaBancaria {
                Codigo = "19",
                Descricao = "Confirmação recebimento instrução de protesto.",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            };

            ocorrencia19.Motivos = new List<OcorrenciaBancariaMotivo>();
            // Motive "A" (protest accepted) keeps the parent's Confirmado.
            ocorrencia19.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "A", Descricao = "Protesto aceito sem erros", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            // Motive "D" (protest returned with an error) turns the confirmation into Rejeitado.
            ocorrencia19.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "D", Descricao = "Protesto devolvido com erro", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencias.Add(ocorrencia19);

            // Occurrence "20" mirrors "19" for stopping a protest, with the same split: "A" is
            // Confirmado and "D" is Rejeitado.
            OcorrenciaBancaria ocorrencia20 = new OcorrenciaBancaria {
                Codigo = "20",
                Descricao = "Confirmação recebimento instrução de sustação de protesto.",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            };

            ocorrencia20.Motivos = new List<OcorrenciaBancariaMotivo>();
            ocorrencia20.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "A", Descricao = "Cancelamento aceito", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });
            ocorrencia20.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "D", Descricao = "Cancelamento devolvido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencias.Add(ocorrencia20);

            // Occurrence "21" adjusts the participant control field and maps to NaoAlterar with no
            // motives.
            OcorrenciaBancaria ocorrencia21 = new OcorrenciaBancaria {
                Codigo = "21",
                Descricao = "Acerto do controle do participante.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };
            ocorrencias.Add(ocorrencia21);

            // Occurrence "22", payment cancelled, maps to Cancelado with no motives. In contrast,
            // "09" and "10" reach Cancelado together with motive lists.
            OcorrenciaBancaria ocorrencia22 = new OcorrenciaBancaria {
                Codigo = "22",
                Descricao = "Título com pagamento cancelado.",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()
            };
            ocorrencias.Add(ocorrencia22);

            // Occurrence "23", entry at the notary office, maps to Confirmado. The later notary
            // events "36" and "41" map to NaoAlterar.
            OcorrenciaBancaria ocorrencia23 = new OcorrenciaBancaria {
                Codigo = "23",
                Descricao = "Entrada do Título em cartório.",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            };
            ocorrencias.Add(ocorrencia23);

            // Occurrence "24" narrows "03" to CEP problems. Its three motives appear under "03"
            // with the same texts and, like them, are all Rejeitado.
            OcorrenciaBancaria ocorrencia24 = new OcorrenciaBancaria {
                Codigo = "24",
                Descricao = "Entrada rejeitada por CEP irregular.",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            };

            ocorrencia24.Motivos = new List<OcorrenciaBancariaMotivo>();
            ocorrencia24.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "00", Descricao = "Ocorrência aceita", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia24.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "48", Descricao = "CEP inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia24.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "49", Descricao = "CEP sem praça de cobrança", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencias.Add(ocorrencia24);

            // Occurrence "27" rejects a write-off request; the parent and all 21 motives map to
            // Rejeitado. Motive "40" here says a protest order was already issued, while under
            // "28" the same code is a duplicate-registration write-off.
            OcorrenciaBancaria ocorrencia27 = new OcorrenciaBancaria {
                Codigo = "27",
                Descricao = "Baixa rejeitada.",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            };

            ocorrencia27.Motivos = new List<OcorrenciaBancariaMotivo>();
            // Motive "00" under "27" is Rejeitado, matching the parent, as it is under "03", "24"
            // and "32".
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "00", Descricao = "Ocorrência aceita", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "02", Descricao = "Código do registro detalhe inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "04", Descricao = "Código de ocorrência não permitido para a carteira", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "07", Descricao = "Agência/conta/dígito inválidos", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "08", Descricao = "Nosso número inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "09", Descricao = "Nosso número duplicado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "10", Descricao = "Carteira inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "15" here means an invalid carteira/agência/conta/nosso número. Under "02",
            // "30" and "32" the same code means incompatible collection characteristics.
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "15", Descricao = "Carteira/agência/conta/nosso número inválidos", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "16", Descricao = "Data de vencimento inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "18", Descricao = "Vencimento fora do prazo de operação", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "20", Descricao = "Valor do Título inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "40", Descricao = "Título com ordem de protesto emitido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "42", Descricao = "Código para baixa/devolução inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "45", Descricao = "Nome do sacado não informado ou inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "46", Descricao = "Tipo/número de inscrição do sacado inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "47", Descricao = "Endereço do sacado não informado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "48", Descricao = "CEP inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "60", Descricao = "Movimento para Título não cadastrado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "77", Descricao = "Transferência para desconto não permitido para a carteira", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "85", Descricao = "Título com pagamento vinculado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia27.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "86", Descricao = "Seu número inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencias.Add(ocorrencia27);

            // Occurrence "28" reports debited fees and costs. The parent is NaoAlterar, and its 17
            // motives identify which charge was debited.
            OcorrenciaBancaria ocorrencia28 = new OcorrenciaBancaria {
                Codigo = "28",
                Descricao = "Débito de tarifas/custas.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };

            ocorrencia28.Motivos = new List<OcorrenciaBancariaMotivo>();
            // Motive "02" is the fee for keeping a registered título. Like most fees here it
            // leaves the status unchanged.
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "02", Descricao = "Tarifa de permanência Título cadastrado", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            // Motives "03" (stop-protest fee) and "04" (protest fee) are the only entries in the
            // whole table mapped to DespesaCartorio. Every other motive under "28" stays
            // NaoAlterar.
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "03", Descricao = "Tarifa de sustação", StatusTitulo = StatusDeBoletoEnum.DespesaCartorio.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "04", Descricao = "Tarifa de protesto", StatusTitulo = StatusDeBoletoEnum.DespesaCartorio.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "12", Descricao = "Tarifa de registro", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "13", Descricao = "Tarifa Título pago", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "14", Descricao = "Tarifa Título pago compensação", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "15", Descricao = "Tarifa Título baixado não pago", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "16", Descricao = "Tarifa alteração de vencimento", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "17", Descricao = "Tarifa concessão abatimento", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "18", Descricao = "Tarifa cancelamento de abatimento", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "19", Descricao = "Tarifa concessão desconto", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "20", Descricao = "Tarifa cancelamento desconto", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            // Motive "40" is the one entry under "28" not worded as a fee (a
            // duplicate-registration write-off). It still maps to NaoAlterar.
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "40", Descricao = "Baixa registro em duplicidade", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "41", Descricao = "Tarifa Título baixado decurso prazo", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "43", Descricao = "Tarifa Título baixado via remessa", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "45", Descricao = "Tarifa Título baixado conforme pedido", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            // Motives "99" and "41" both name the fee for a write-off by lapse of time, in
            // slightly different wording. Both map to NaoAlterar, so either code yields the same
            // status.
            ocorrencia28.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "99", Descricao = "Tarifa Título baixado por decurso prazo", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencias.Add(ocorrencia28);

            // Occurrence "29" reports payer events and maps to NaoAlterar with no motives.
            OcorrenciaBancaria ocorrencia29 = new OcorrenciaBancaria {
                Codigo = "29",
                Descricao = "Ocorrências do Pagador.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };
            ocorrencias.Add(ocorrencia29);

            // Occurrence "30" reports rejected changes to other data, yet its own status is
            // NaoAlterar. The rejection is carried by the motives: 34 of its 37 entries are
            // Rejeitado.
            OcorrenciaBancaria ocorrencia30 = new OcorrenciaBancaria {
                Codigo = "30",
                Descricao = "Alteração de outros dados rejeitados.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };

            ocorrencia30.Motivos = new List<OcorrenciaBancariaMotivo>();
            // Motive "00" keeps NaoAlterar, so an accepted change leaves the título's status as it
            // was.
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "00", Descricao = "Ocorrência aceita", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            // From motive "01" onward, entries switch the status to Rejeitado even though the
            // parent stays NaoAlterar.
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "01", Descricao = "Código do Banco inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "04", Descricao = "Código de ocorrência não permitido para a carteira", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "05", Descricao = "Código da ocorrência não numérico", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "08", Descricao = "Nosso número inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "15", Descricao = "Característica da cobrança incompatível", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "16", Descricao = "Data de vencimento inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "17", Descricao = "Data de vencimento anterior à data de emissão", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "18", Descricao = "Vencimento fora do prazo de operação", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "20", Descricao = "Valor Título inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "21", Descricao = "Espécie Título inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "22", Descricao = "Espécie não permitida para a carteira", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "23", Descricao = "Tipo pagamento não contratado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "24", Descricao = "Data de emissão inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "26", Descricao = "Código de juros de mora inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "27", Descricao = "Valor/taxa de juros de mora inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "28", Descricao = "Código de desconto inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "29", Descricao = "Valor do desconto maior/igual ao valor do Título", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "30", Descricao = "Desconto a conceder não confere", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "31", Descricao = "Concessão de desconto já existente (desconto anterior)", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "33", Descricao = "Valor do abatimento inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "34", Descricao = "Valor do abatimento maior/igual ao valor do Título", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "36", Descricao = "Concessão abatimento", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "42", Descricao = "Código para baixa/devolução inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "43", Descricao = "Prazo para baixa/devolução inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "46", Descricao = "Tipo/número de inscrição do pagador inválidos", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "48", Descricao = "CEP inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "53", Descricao = "Tipo/número de inscrição do pagador/avalista inválidos", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "54", Descricao = "Pagador/avalista não informado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "57", Descricao = "Código da multa inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "58", Descricao = "Data da multa inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "60", Descricao = "Movimento para Título não cadastrado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "79", Descricao = "Data de juros de mora inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "80", Descricao = "Data do desconto inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "85", Descricao = "Título com pagamento vinculado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motives "88" and "91" report e-mail delivery problems to the payer. Unlike the
            // data-validation codes before them, they stay at NaoAlterar.
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "88", Descricao = "E-mail Pagador não lido no prazo de 5 dias", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencia30.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "91", Descricao = "E-mail Pagador não recebido", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });
            ocorrencias.Add(ocorrencia30);

            // Occurrence "32" rejects an instruction. As under "03" and "27", every motive,
            // including "00", maps to Rejeitado. Its 37 codes largely overlap those under "30",
            // which keeps "00", "88" and "91" at NaoAlterar.
            OcorrenciaBancaria ocorrencia32 = new OcorrenciaBancaria {
                Codigo = "32",
                Descricao = "Instrução rejeitada.",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            };

            ocorrencia32.Motivos = new List<OcorrenciaBancariaMotivo>();
            // Motive "00" is Rejeitado here despite its accepted wording, matching the parent.
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "00", Descricao = "Ocorrência aceita", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "01", Descricao = "Código do Banco inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "02", Descricao = "Código registro detalhe inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "04", Descricao = "Código de ocorrência não permitido para a carteira", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "05", Descricao = "Código de ocorrência não numérico", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "08", Descricao = "Nosso número inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "10", Descricao = "Carteira inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "15", Descricao = "Características da cobrança incompatíveis", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "16", Descricao = "Data de vencimento inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "17", Descricao = "Data de vencimento anterior à data de emissão", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "18", Descricao = "Vencimento fora do prazo de operação", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "20", Descricao = "Valor do título inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "21", Descricao = "Espécie do Título inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "22", Descricao = "Espécie não permitida para a carteira", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "23", Descricao = "Tipo pagamento não contratado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "24", Descricao = "Data de emissão inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "26", Descricao = "Código juros mora inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "27", Descricao = "Valor/taxa juros mora inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "28", Descricao = "Código de desconto inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "29", Descricao = "Valor do desconto maior/igual ao valor do Título", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "30", Descricao = "Desconto a conceder não confere", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "31", Descricao = "Concessão de desconto - já existe desconto anterior", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "33", Descricao = "Valor do abatimento inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "34", Descricao = "Valor do abatimento maior/igual ao valor do Título", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "36" here adds that an earlier abatement already exists. Under "30" the same
            // code reads only "Concessão abatimento", with the same Rejeitado status.
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "36", Descricao = "Concessão abatimento - já existe abatimento anterior", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "45", Descricao = "Nome do Pagador não informado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "46", Descricao = "Tipo/número de inscrição do Pagador inválidos", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "47", Descricao = "Endereço do Pagador não informado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "48", Descricao = "CEP inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "50", Descricao = "CEP referente a um Banco correspondente", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "52" (invalid federation unit) appears only under "32".
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "52", Descricao = "Unidade da Federação inválida", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "53", Descricao = "Tipo de inscrição do pagador avalista inválidos", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "60", Descricao = "Movimento para Título não cadastrado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "65", Descricao = "Limite excedido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            // Motive "66" (nonexistent authorization number) also appears only under "32".
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "66", Descricao = "Número autorização inexistente", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "85", Descricao = "Título com pagamento vinculado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencia32.Motivos.Add(new OcorrenciaBancariaMotivo {
                Codigo = "86", Descricao = "Seu número inválido", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()
            });
            ocorrencias.Add(ocorrencia32);

            // Occurrences "33" through "94" below carry no motives, and all of them map to
            // NaoAlterar.
            OcorrenciaBancaria ocorrencia33 = new OcorrenciaBancaria {
                Codigo = "33",
                Descricao = "Confirmação pedido alteração outros dados.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };
            ocorrencias.Add(ocorrencia33);

            OcorrenciaBancaria ocorrencia36 = new OcorrenciaBancaria {
                Codigo = "36",
                Descricao = "Título em cartório protestado.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };
            ocorrencias.Add(ocorrencia36);

            // Occurrence "40", a payment reversal, maps to NaoAlterar, so no status is assigned
            // through this table when a payment is reversed.
            OcorrenciaBancaria ocorrencia40 = new OcorrenciaBancaria {
                Codigo = "40",
                Descricao = "Estorno de pagamento.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };
            ocorrencias.Add(ocorrencia40);

            OcorrenciaBancaria ocorrencia41 = new OcorrenciaBancaria {
                Codigo = "41",
                Descricao = "Título devolvido pelo cartório.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };
            ocorrencias.Add(ocorrencia41);

            // Occurrences "77" and "78" pair a titularidades event with its return, both
            // NaoAlterar. Remittance actions "23" and "33" further down carry matching texts.
            OcorrenciaBancaria ocorrencia77 = new OcorrenciaBancaria {
                Codigo = "77",
                Descricao = "Grafeno Titularidades.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };
            ocorrencias.Add(ocorrencia77);

            OcorrenciaBancaria ocorrencia78 = new OcorrenciaBancaria {
                Codigo = "78",
                Descricao = "Devolução Grafeno Titularidades.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };
            ocorrencias.Add(ocorrencia78);

            // Occurrence "94", future registration, is the last and highest code in the list.
            OcorrenciaBancaria ocorrencia94 = new OcorrenciaBancaria {
                Codigo = "94",
                Descricao = "Registro futuro do Título.",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            };
            ocorrencias.Add(ocorrencia94);

            // Returns 30 occurrences holding 190 motive entries in total. The list is referenced
            // only by this local variable, so whatever the caller does with it cannot affect later
            // calls.
            return ocorrencias;
        }

        /// <summary>
        /// Maps each document-species code to its full name. The keys are two-digit strings and are
        /// not contiguous: 01 to 05, 10 to 12, 31, 32 and 99. A collection initializer calls Add
        /// for each entry, so a repeated key here would throw ArgumentException when the method
        /// runs, not at compile time.
        /// </summary>
        public override Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            // A new dictionary per call with the default string comparer, which is ordinal:
            // lookups are exact, so "1" will not find "01".
            return new Dictionary<string, string>
            {
                { "01", "Duplicata" },
                { "02", "Nota promissória" },
                { "03", "Nota de seguro" },
                { "04", "Cobrança Seriada" },
                { "05", "Recibo" },
                { "10", "Letras de câmbio" },
                { "11", "Nota de débito" },
                { "12", "Duplicata de serviço" },
                { "31", "Cartão de crédito" },
                { "32", "Boleto de proposta" },
                { "99", "Outros" }
            };
        }

        /// <summary>
        /// Gives the abbreviation for each species code, keyed exactly like
        /// ObterEspeciesDeDocumentos so the two can be joined by code. A species added to only one
        /// of them leaves a code that only one lookup can resolve.
        /// </summary>
        public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            // Abbreviations are two letters except "BDP" and "OUT", which have three. Code that
            // writes them into a fixed-width field has to allow for both lengths.
            return new Dictionary<string, string>
            {
                { "01", "DM" },
                { "02", "NP" },
                { "03", "NS" },
                { "04", "CS" },
                { "05", "RC" },
                { "10", "LC" },
                { "11", "ND" },
                { "12", "DS" },
                { "31", "CC" },
                { "32", "BDP" },
                { "99", "OUT" }
            };
        }

        /// <summary>
        /// Maps remittance action codes to labels. The keys skip many numbers, such as "03" and
        /// "05", so a missing key is expected rather than an error in the table. Every label
        /// carries trailing spaces, so a comparison against unpadded text fails unless the caller
        /// trims, and a displayed label includes the padding.
        /// </summary>
        public override Dictionary<string, string> ObterAcoesDaRemessa()
        {
            // The comma after the last entry is legal in a C# collection initializer and adds
            // nothing. As in the other dictionaries, a repeated key would throw at runtime when
            // Add is called.
            return new Dictionary<string, string>
            {
                { "01", "Remessa                                             " },
                { "02", "Pedido de baixa                                     " },
                { "04", "Concessão de abatimento                             " },
                { "06", "Alteração de vencimento                             " },
                { "07", "Atualização/Inclusão do Nº Controle do Participante  " },
                { "08", "Atualização Número de Documento (Seu Número)        " },
                { "09", "Instrução para protesto                             " },
                { "10", "Atualização/Inclusão da Chave da NF                 " },
                { "19", "Desistência/Cancelamento de protesto                " },
                { "23", "Instrução para Grafeno Titularidades                " },
                { "33", "Devolução Titularidades                             " },
            };
        }
    }
}
