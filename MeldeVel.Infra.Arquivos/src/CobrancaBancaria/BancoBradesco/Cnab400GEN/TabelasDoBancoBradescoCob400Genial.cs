/*
 * Builds, on each request, a fixed table that turns the two-character occurrence codes of a bank
 * return record into a description and a title status. Each occurrence may also carry a list of
 * two-character reason codes, and every reason has its own description and its own status. The one
 * override fills a local list in ascending occurrence-code order and returns it, so no state is
 * kept between calls and each caller owns the list it gets. Every status comes from
 * StatusDeBoletoEnum and is stored as the int that the To<int>() extension returns, never as the
 * enum itself. A reason code means something only under its parent occurrence, so a lookup needs
 * both codes to find the right text and status.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN
{
    internal partial class TabelasDoBancoBradescoCob400Genial : TabelasDoBanco
    {
        /// <summary>
        /// Overrides the table method of TabelasDoBanco for this layout. The result is built from
        /// literals only, with no parameters, fields or I/O, so there is no input that can make it
        /// fail. Two calls return lists that are equal but separate. A caller that sorts, filters
        /// or adds entries changes only its own copy, and other callers are not affected. Nothing
        /// here caches the list, so every call rebuilds all forty occurrences and their nested
        /// reason lists; a caller that looks codes up often has to keep the result itself.
        /// </summary>
        public override List<OcorrenciaBancaria> OcorrenciaBancarias()
        {
            // The list lives only in this method and is returned at the end, which is why no state
            // is shared. Entries are added in ascending occurrence-code order from "02" to "74",
            // with gaps. Codes such as "04", "05", "11", "26", "36" and everything from "41" to
            // "54" get no entry, so a lookup for them finds nothing and the caller decides what
            // that means. Codes are strings because reason codes such as "P1", "A3", "B9" and "C0"
            // contain letters. String equality also keeps the leading zero: "2" will not match
            // "02".
            var lstOcorrenciaBancaria = new List<OcorrenciaBancaria>();

            // Occurrence "02" maps to Confirmado, and its reasons show the pattern most of the
            // table follows. Reason "00" carries Confirmado and every other reason in this block
            // carries Rejeitado, so a reason status can contradict its occurrence status. Example:
            // a record with occurrence "02" and reason "17" gets Confirmado from the occurrence
            // and Rejeitado from the reason. This method supplies both values and does not choose
            // between them. The reasons "P1" to "P8" are the only codes in this block that contain
            // letters. Most descriptions are padded with trailing spaces, and the padding is
            // stored exactly as written.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "02",
                Descricao = "Entrada Confirmada",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Ocorrência Aceita                                                                                                              ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "01", Descricao = "Código do Banco Inválido                                                                                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "02", Descricao = "Pendente de Autorização(Autorização Débito Automático)                                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "03", Descricao = "Pendente de Ação do Pagador(Autorização Débito Automático - Data Vencimento)                                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "04", Descricao = "Código do Movimento não Permitido para a Carteira                                                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "15", Descricao = "Características da Cobrança Incompatíveis                                                                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "17", Descricao = "Data de Vencimento Anterior à Data de Emissão                                                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "21", Descricao = "Espécie do Título Inválido                                                                                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "24", Descricao = "Data da Emissão Inválida                                                                                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "27", Descricao = "Valor / Taxa de Juros Mora Inválido                                                                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "38", Descricao = "Prazo para Protesto/ Negativação Inválido                                                                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "39", Descricao = "Pedido para Protesto/ Negativação não Permitido para o Título                                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "43", Descricao = "Prazo para Baixa e Devolução Inválido                                                                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "45", Descricao = "Nome do Pagador Inválido                                                                                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "46", Descricao = "Tipo / Num.de Inscrição do Pagador Inválidos                                                                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "47", Descricao = "Endereço do Pagador não Informado                                                                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "48", Descricao = "CEP Inválido                                                                                                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "50", Descricao = "CEP referente a Banco Correspondente                                                                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "53", Descricao = "Tipo / Nº de Inscrição do Pagador / Avalista Inválidos(CPF / CNPJ)                                                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "54", Descricao = "Beneficiário Final não Informado                                                                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "67", Descricao = "Débito Automático Agendado                                                                                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "68", Descricao = "Débito não Agendado -Erro nos Dados de Remessa                                                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "69", Descricao = "Débito não Agendado -Pagador não Consta no Cadastro de Autorizante                                                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "70", Descricao = "Débito não Agendado -Beneficiário não Autorizado pelo Pagador                                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "71", Descricao = "Débito não Agendado -Beneficiário não Participa da Modalidade de Déb.Automático                                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "72", Descricao = "Débito não Agendado -Código de Moeda Diferente de R$                                                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "73", Descricao = "Débito não Agendado -Data de Vencimento Inválida / Vencida                                                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "75", Descricao = "Débito não Agendado -Tipo do Número de Inscrição do Pagador Debitado Inválido                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "76", Descricao = "Pagador Eletrônico DDA -Esse motivo somente será disponibilizado no arquivo-retorno para as empresas cadastradas nessa condição", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "86", Descricao = "Seu Número do Documento Inválido                                                                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "87", Descricao = "Título Baixado por Coobrigação e Devolvido para Carteira                                                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "P1", Descricao = "Registrado com QR CODE PIX                                                                                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "P2", Descricao = "Registrado sem QR CODE PIX                                                                                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "P3", Descricao = "Chave Pix Inválida                                                                                                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "P4", Descricao = "Chave Pix sem Cadastro no DICT                                                                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "P5", Descricao = "Chave Pix não Compatível CNPJ/ CPF ou Agência/ Conta Informada                                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "P6", Descricao = "Identificador(TXID) em Duplicidade                                                                                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "P7", Descricao = "Identificador(TXID) Inválido ou Não Encontrado                                                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "P8", Descricao = "Alteração Não Permitida -QR CODE concluído, removido pelo PSP ou removido pelo usuário recebedor                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "03" maps to Rejeitado. Many of its reason codes also appear under "02",
            // but the wording can differ. For example, "45" here reads "Nome do Pagador não
            // Informado", while under "02" it reads "Nome do Pagador Inválido". A description must
            // therefore be looked up through its parent occurrence and never from the reason code
            // alone. "A3" and "A6" are the only codes in this block that contain letters. The
            // Motivos list is an ordinary List, so its entries stay in the order written here. The
            // padding in this block is narrower than in "02", so stored description lengths differ
            // from block to block.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "03",
                Descricao = "Entrada Rejeitada",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Ocorrência Aceita                                                      ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "02", Descricao = "Código do Registro Detalhe Inválido                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "03", Descricao = "Código da Ocorrência Inválida                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "04", Descricao = "Código de Ocorrência não Permitida para a Carteira                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Ocorrência Aceita                                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "02", Descricao = "Código do Registro Detalhe Inválido                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "03", Descricao = "Código da Ocorrência Inválida                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "04", Descricao = "Código de Ocorrência não Permitida para a Carteira                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "05", Descricao = "Código de Ocorrência não Numérico                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "07", Descricao = "Agência / Conta / Dígito Inválido                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "08", Descricao = "Nosso Número Inválido                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "09", Descricao = "Nosso Número Duplicado                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "10", Descricao = "Carteira Inválida                                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "13", Descricao = "Identificação da Emissão do Bloqueto Inválida                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "16", Descricao = "Data de Vencimento Inválida                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "18", Descricao = "Vencimento fora do Prazo de Operação                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "20", Descricao = "Valor do Título Inválido                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "21", Descricao = "Espécie do Título Inválida                                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "22", Descricao = "Espécie não Permitida para a Carteira                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "23", Descricao = "Tipo Pagamento não Contratado                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "24", Descricao = "Data de Emissão Inválida                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "27", Descricao = "Valor / Taxa de Juros Mora Inválido                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "28", Descricao = "Código do Desconto Inválido                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "29", Descricao = "Valor Desconto > ou = Valor Título                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "32", Descricao = "Valor do IOF Inválido                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "34", Descricao = "Valor do Abatimento Maior ou Igual ao Valor do Título                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "38", Descricao = "Prazo para Protesto/ Negativação Inválido                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "39", Descricao = "Pedido de Protesto/ Negativação não Permitida para o Título            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "44", Descricao = "Código da Moeda Inválido                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "45", Descricao = "Nome do Pagador não Informado                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "46", Descricao = "Tipo / Número de Inscrição do Pagador Inválidos                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "47", Descricao = "Endereço do Pagador não Informado                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "48", Descricao = "CEP Inválido                                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "49", Descricao = "CEP sem Praça de Cobrança                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "50", Descricao = "CEP Irregular - Banco Correspondente                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "53", Descricao = "Tipo / Número de Inscrição do Beneficiário Final Inválido              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "54", Descricao = "Sacador / Avalista(Beneficiário Final) não Informado                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "59", Descricao = "Valor / Percentual da Multa Inválido                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "63", Descricao = "Entrada para Título já Cadastrado                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "65", Descricao = "Limite Excedido                                                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "66", Descricao = "Número Autorização Inexistente                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "68", Descricao = "Débito não Agendado -Erro nos Dados de Remessa                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "69", Descricao = "Débito não Agendado -Pagador não Consta no Cadastro de Autorizante     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "70", Descricao = "Débito não Agendado -Beneficiário não Autorizado pelo Pagador          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "71", Descricao = "Débito não Agendado -Beneficiário não Participa do Débito Automático   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "72", Descricao = "Débito não Agendado -Código de Moeda Diferente de R$                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "73", Descricao = "Débito não Agendado -Data de Vencimento Inválida / Cadastro Vencido    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "74", Descricao = "Débito não Agendado -Conforme seu Pedido, Título não Registrado        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "75", Descricao = "Débito não Agendado -Tipo de Número de Inscrição do Debitado Inválido  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "79", Descricao = "Data de Juros de Mora Inválida                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "80", Descricao = "Data do Desconto Inválida                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "86", Descricao = "Seu Número Inválido                                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "A3", Descricao = "Benef.Final / Sacador / Pagador Devem ser iguais                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "A6", Descricao = "Esp.BDP / Depósito e Aporte, não Aceita Pgto Parcial                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}
            }
            });

            // Occurrence "06" maps to Baixado, yet its reasons still use the Confirmado/Rejeitado
            // split. Reason "00" (credit available) is Confirmado, and "15", "18" and "42" are
            // Rejeitado. Reason "15" here means credit unavailable, while the same code "15" under
            // "02" means incompatible collection characteristics. This shows why the key must be
            // the pair of occurrence code and reason code. Traced through: a "06" record with
            // reason "18" gets Baixado from the occurrence and Rejeitado from the reason. The
            // table leaves it to the consumer which of the two statuses it applies to the title.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "06",
                Descricao = "Liquidação Normal",
                StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Crédito Disponível                                      ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "15", Descricao = "Crédito Indisponível                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "18", Descricao = "Pagamento Parcial                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "42", Descricao = "Rateio não Efetuado, Cód. Cálculo 2 (VLR. Registro)     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "07" maps to NaoAlterar, and its reasons use only codes that contain
            // letters: "A0" carries Confirmado and "A1" carries Rejeitado. No "00" reason exists
            // under this occurrence, so a record that reports "07" with reason "00" finds no
            // reason entry. In that case the occurrence status NaoAlterar is the only status the
            // table offers for the record. Both descriptions are padded to the same width, which
            // is narrower than the padding used under "02" and "03".
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "07",
                Descricao = "Conf. Exc. Cadastro Pagador Débito",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "A0", Descricao = "Cadastro Excluído pelo Beneficiário    ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "A1", Descricao = "Cadastro Excluído pelo Pagador         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "08" maps to BaixaEmCartorio, the only place in the table where that
            // status is used. Its two reasons are listed as "C0" before "B9", so the reasons are
            // not sorted. "C0" carries Confirmado and "B9" carries Rejeitado. The "B9" description
            // starts with a space, so it is stored with a leading blank as well as trailing
            // padding. Code that trims only the end of the string will still see that blank. "C0"
            // appears again under "30", "37" and "39", where it carries Rejeitado.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "08",
                Descricao = "Rej. Ped. Exc. Cadastro de Pagador Débito",
                StatusTitulo = StatusDeBoletoEnum.BaixaEmCartorio.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "C0", Descricao = "Informações do Tipo 6 Inválidas    ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "B9", Descricao = " Cadastro Pagador não Localizado   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "09" maps to Baixado. Reason "00" carries Confirmado, and "10", "18" and
            // "19" carry Rejeitado. Reason "18" here describes a payer who did not accept an
            // automatic debit, while "18" under "06" means a partial payment. Both resolve to
            // Rejeitado, so only the description tells them apart. A consumer that keys on the
            // reason code alone would mix up a refused debit with a partial payment. Reason "10"
            // here reports a write-off ordered by the client, which is unrelated to "10" under
            // "03", where it means an invalid portfolio.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "09",
                Descricao = "Baixado Automat. via Arquivo",
                StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Ocorrência Aceita                                              ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "10", Descricao = "Baixa Comandada pelo Cliente                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "18", Descricao = "Pagador não Aceitou o Débito (Autorização Débito Automático)   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "19", Descricao = "Pendente de Ação do Pagador (Autorização Débito Automático)    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "10" also maps to Baixado, with "00" Confirmado and "14", "16" and "20"
            // Rejeitado. The text of reason "00" repeats the occurrence description word for word,
            // apart from capital letters, so a screen that shows both strings shows nearly the
            // same text twice. Reasons "14", "16" and "20" describe different events: protest,
            // write-off after the term ran out, and transfer to discount. The status field gives
            // all three the same Rejeitado. Anything finer than that has to come from testing the
            // reason code itself.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "10",
                Descricao = "Baixado conforme instruções da Agência",
                StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Baixado Conforme Instruções da Agência         ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "14", Descricao = "Título Protestado                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "16", Descricao = "Título Baixado pelo Banco por Decurso Prazo    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "20", Descricao = "Título Baixado e Transferido para Desconto     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "12" sets no Motivos in its initializer, so the property keeps whatever
            // default OcorrenciaBancaria gives it. Callers that read reasons for this code must
            // not assume there is a filled list. Its status is NaoAlterar. The description is
            // padded with trailing spaces to a wide field. Every entry in this table without a
            // reason list is padded this way, while every entry with a reason list has an unpadded
            // occurrence description. Comparisons on Descricao across entries therefore have to
            // allow for the padding.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "12",
                Descricao = "Abatimento Concedido                                                                           ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });

            // Occurrence "13" maps to Cancelado and has a single reason, "P8", which carries
            // Rejeitado. The same "P8" text appears under "14", while "P8" under "02" has longer
            // wording about a QR code being concluded or removed. The text shown therefore depends
            // on which occurrence the reason came with. With only one reason and no "00", any
            // other reason reported with "13" has no entry in this list. Example: "13" with "P8"
            // gives the pair Cancelado and Rejeitado, and "13" with "00" gives Cancelado only.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "13",
                Descricao = "Abatimento Cancelado",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "P8", Descricao = "Alteração não Permitida - QR CODE Pago ou Cancelado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "14" maps to NaoAlterar and has the same single "P8" reason as "13", but
            // the two parents differ in status. "13" gives Cancelado and "14" gives NaoAlterar,
            // while the reason gives Rejeitado under both. Example: "14" with "P8" gives the pair
            // NaoAlterar and Rejeitado. A consumer that takes its status only from the reason
            // treats both occurrences the same way. The "P8" object here is created separately
            // from the one under "13", so changing one does not change the other.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "14",
                Descricao = "Vencimento Alterado",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "P8", Descricao = "Alteração não Permitida - QR CODE Pago ou Cancelado", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "15" maps to Baixado and has two credit reasons: "00" (Confirmado) and
            // "15" (Rejeitado). They match the first two reasons of "06", and the reasons of "17",
            // in code, text and status. Each block builds its own OcorrenciaBancariaMotivo
            // objects, so editing the reasons of one block leaves the others unchanged. A wording
            // change meant for all three has to be made in each of them. Here the occurrence code
            // and one of its reason codes are the same, "15", but they come from separate code
            // spaces and never match each other.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "15",
                Descricao = "Liquidação em Cartório",
                StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Crédito Disponível                                      ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "15", Descricao = "Crédito Indisponível                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "16" maps to Confirmado and has no reason list, so the occurrence status
            // is the only one available. Whatever reason code the return record carries, this
            // table has nothing under "16" to match it against. Like the other entries without
            // reasons, its description is padded with trailing spaces. Any code that shows or
            // compares this text has to deal with the blanks that follow the visible words.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "16",
                Descricao = "Título Pago em Cheque - Vinculado                                                              ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });

            // Occurrence "17" maps to Baixado and has the same "00"/"15" credit pair as "15". The
            // occurrence status is Baixado whatever the reason, so a consumer that uses only the
            // occurrence's StatusTitulo treats "17" with "15" (credit unavailable) the same as
            // "17" with "00" (credit available). Only the reason status, Rejeitado against
            // Confirmado, tells the two apart. Baixado is used by "06", "09", "10", "15", "17" and
            // "66". Of these, "66" is the only one without reasons.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "17",
                Descricao = "Liquidação após Baixa ou Título não Registrado",
                StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Crédito Disponível                                      ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "15", Descricao = "Crédito Indisponível                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "18" maps to NaoAlterar and has no reasons. Entries of this kind make up
            // nearly half of the table: a code, a padded description and a status. They are the
            // simplest kind to add, since only those three properties are set. A new entry of this
            // kind inherits the default of Motivos just as "12" does, so nothing more needs to be
            // written to leave it without reasons.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "18",
                Descricao = "Acerto de Depositária                                                                          ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });

            // Occurrence "19" maps to Confirmado and has no reasons. "20" and "25" use the same
            // status and also have no reasons. The three differ only in their description text, so
            // the status alone cannot tell a protest instruction from a stay-of-protest
            // instruction or a bankruptcy-protest instruction. A consumer that has to react
            // differently to these cases must branch on the occurrence code.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "19",
                Descricao = "Confirmação Receb. Inst. de Protesto                                                           ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });

            // Occurrence "20" maps to Confirmado and has no reasons. Its visible text is longer
            // than that of most entries, but trailing spaces still pad it, so the stored length is
            // greater than the visible length. A consumer that writes the description into a
            // fixed-width column gets the padded length, not the length of the words.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "20",
                Descricao = "Confirmação Recebimento Instrução Sustação de Protesto                                         ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });

            // Occurrence "21" maps to NaoAlterar and has no reasons. NaoAlterar is used both on
            // occurrences with reason lists ("07", "14", "28", "29") and on occurrences without
            // them. Whether Motivos is filled therefore says nothing about which status an
            // occurrence has, and code must read StatusTitulo rather than infer it from the shape
            // of the entry.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "21",
                Descricao = "Acerto do Controle do Participante                                                             ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });

            // Occurrence "22" maps to Cancelado and has no reasons. Cancelado is used by "13",
            // "22", "35" and "69". Of these, only "13" and "35" carry reasons, and in both of them
            // every reason is Rejeitado. A cancelled occurrence therefore never comes with a
            // Confirmado reason in this table.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "22",
                Descricao = "Título com Pagamento Cancelado                                                                 ",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()
            });

            // Occurrence "23" maps to Confirmado and has no reasons. It sits between "22" and
            // "24", following the ascending order the whole list keeps. Nothing in this method
            // checks or relies on that order, so an entry added out of place would still be
            // returned. It would only make the table harder to read by eye.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "23",
                Descricao = "Entrada do Título em Cartório                                                                  ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });

            // Occurrence "24" maps to Rejeitado and lists "00" (Confirmado) and "48" and "49"
            // (Rejeitado). The codes "48" and "49", with the same wording, also appear under "03".
            // So a record with "24"/"48" and a record with "03"/"48" get the same reason text and
            // the same reason status, but through different parents. The padding here matches
            // neither the "03" block nor the "02" block, so stored lengths still differ between
            // them.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "24",
                Descricao = "Entrada Rejeitada por CEP Irregular",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Ocorrência Aceita                                                         ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "48", Descricao = "CEP Inválido                                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "49", Descricao = "CEP sem Praça de Cobrança                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "25" maps to Confirmado and has no reasons. Code "26" has no entry, so
            // the list goes straight from "25" to "27". A return record carrying "26" would find
            // no occurrence in this table.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "25",
                Descricao = "Confirmação Receb.Inst.de Protesto Falimentar                                                  ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });

            // Occurrence "27" maps to Rejeitado, with "00" Confirmado and every other reason
            // Rejeitado. Reason "15" here means an invalid portfolio, agency, account or number,
            // which differs from "15" under "02" and "06". Reason "42" here concerns the write-off
            // or return code, while "42" under "06" concerns a credit split. The pair key matters
            // here as well. The description of reason "77" fills the padded field exactly, so it
            // carries no trailing spaces.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "27",
                Descricao = "Baixa Rejeitada",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Ocorrência Aceita                                        ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "02", Descricao = "Código do Registro Detalhe Inválido                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "04", Descricao = "Código de Ocorrência não Permitido para a Carteira       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "07", Descricao = "Agência / Conta / Dígito Inválidos                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "08", Descricao = "Nosso Número Inválido                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "09", Descricao = "Nosso Número Duplicado                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "10", Descricao = "Carteira Inválida                                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "15", Descricao = "Carteira / Agência / Conta / Nosso Número Inválidos      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "16", Descricao = "Data Vencimento Inválida                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "18", Descricao = "Vencimento Fora do Prazo de Operação                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "20", Descricao = "Valor Título Inválido                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "40", Descricao = "Título com Ordem de Protesto Emitido                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "42", Descricao = "Código para Baixa/ Devolução Inválido                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "45", Descricao = "Nome do Sacado não Informado ou Inválido                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "46", Descricao = "Tipo / Número de Inscrição do Sacado Inválido            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "47", Descricao = "Endereço do Sacado não Informado                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "48", Descricao = "CEP Inválido                                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "60", Descricao = "Movimento para Título não Cadastrado                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "63", Descricao = "Entrada para Título já Cadastrado                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "77", Descricao = "Transferência para Desconto não Permitido para a Carteira", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "85", Descricao = "Título com Pagamento Vinculado                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "86", Descricao = "Seu Número Inválido                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}
            }
            });

            // Occurrence "28" maps to NaoAlterar, and each of its reasons is a fee or cost line
            // that carries Rejeitado. That includes the reasons without the "(*)" marker, such as
            // "08" and "55" to "58". There is no "00" reason, so a "28" record with "00" finds no
            // reason entry. This is the longest reason list in the table. Its codes rise in order
            // but with gaps: "05" to "07" and "09" to "11" are missing, among others. The "(*)"
            // marker is part of the stored description, not a separate field.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "28",
                Descricao = "Débito de Tarifas/ Custas",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "02", Descricao = "Tarifa de Permanência Título Cadastrado (*)                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "03", Descricao = "Tarifa de Sustação/Excl Negativação (*)                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "04", Descricao = "Tarifa de Protesto/Incl Negativação (*)                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "08", Descricao = "Custas de Protesto                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "12", Descricao = "Tarifa de Registro (*)                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "13", Descricao = "Tarifa Título Pago no Bradesco (*)                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "14", Descricao = "Tarifa Título Pago Compensação (*)                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "15", Descricao = "Tarifa Título Baixado não Pago (*)                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "16", Descricao = "Tarifa Alteração de Vencimento (*)                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "17", Descricao = "Tarifa Concessão Abatimento (*)                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "18", Descricao = "Tarifa Cancelamento de Abatimento (*)                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "19", Descricao = "Tarifa Concessão Desconto (*)                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "20", Descricao = "Tarifa Cancelamento Desconto (*)                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "21", Descricao = "Tarifa Título Pago CICS (*)                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "22", Descricao = "Tarifa Título Pago Internet (*)                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "23", Descricao = "Tarifa Título Pago Term. Gerencial Serviços (*)             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "24", Descricao = "Tarifa Título Pago Pag-Contas (*)                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "25", Descricao = "Tarifa Título Pago Fone Fácil (*)                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "26", Descricao = "Tarifa Título Déb. Postagem (*)                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "28", Descricao = "Tarifa Título Pago BDN (*)                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "29", Descricao = "Tarifa Título Pago Term. Multi Função (*)                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "32", Descricao = "Tarifa Título Pago PagFor (*)                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "33", Descricao = "Tarifa Reg/Pgto - Guichê Caixa (*)                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "34", Descricao = "Tarifa Título Pago Retaguarda (*)                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "35", Descricao = "Tarifa Título Pago Subcentro (*)                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "36", Descricao = "Tarifa Título Pago Cartão de Crédito (*)                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "37", Descricao = "Tarifa Título Pago Comp Eletrônica (*)                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "38", Descricao = "Tarifa Título Baix. Pg. Cartório (*)                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "39", Descricao = "Tarifa Título Baixado Acerto Bco (*)                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "40", Descricao = "Baixa Registro em Duplicidade (*)                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "41", Descricao = "Tarifa Título Baixado Decurso Prazo (*)                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "42", Descricao = "Tarifa Título Baixado Judicialmente (*)                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "43", Descricao = "Tarifa Título Baixado via Remessa (*)                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "44", Descricao = "Tarifa Título Baixado Rastreamento (*)                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "45", Descricao = "Tarifa Título Baixado Conf. Pedido (*)                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "46", Descricao = "Tarifa Título Baixado Protestado (*)                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "47", Descricao = "Tarifa Título Baixado p/ Devolução (*)                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "48", Descricao = "Tarifa Título Baixado Franco Pagto (*)                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "49", Descricao = "Tarifa Título Baixado Sust/Ret/Cartório (*)                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "50", Descricao = "Tarifa Título Baixado Sus/Sem/Rem/Cartório (*)              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "51", Descricao = "Tarifa Título Transferido Desconto (*)                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "54", Descricao = "Tarifa Baixa por Contabilidade (*)                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "55", Descricao = "Tr. Tentativa Cons Déb Aut                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "56", Descricao = "Tr. Crédito On-Line                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "57", Descricao = "Tarifa Reg/Pagto Bradesco Expresso                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "58", Descricao = "Tarifa Emissão Papeleta                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "78", Descricao = "Tarifa Cadastro Cartela Instrução Permanente (*)            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "80", Descricao = "Tarifa Parcial Pagamento Compensação (*)                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "81", Descricao = "Tarifa Reapresentação Automática Título (*)                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "82", Descricao = "Tarifa Registro Título Déb. Automático (*)                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "83", Descricao = "Tarifa Rateio de Crédito (*)                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "89", Descricao = "Tarifa Parcial Pagamento Bradesco (*)                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "96", Descricao = "Tarifa Reg. Pagto Outras Mídias (*)                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "97", Descricao = "Tarifa Reg/Pagto - Net Empresa (*)                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "98", Descricao = "Tarifa Título Pago Vencido (*)                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "99", Descricao = "Tr.Tít. Baixado por Decurso Prazo (*)                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "29" maps to NaoAlterar, with reasons "78" and "95", both Rejeitado. One
            // of them describes the payer disputing the billing and the other the payer accepting
            // it. The reason status does not separate these two outcomes, so code that must react
            // differently to acceptance and dispute has to test the reason code. Reason "78" under
            // "28" is a fee line, another case where the same code means something else under
            // another parent.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "29",
                Descricao = "Ocorrências do Pagador",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "78", Descricao = "Pagador Alega que Faturamento é Indevido                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "95", Descricao = "Pagador Aceita/Reconhece Faturamento                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "30" maps to Rejeitado, with "00" Confirmado and all other reasons
            // Rejeitado; the list ends with "C0" and "C1". Much of it mirrors the list of "32",
            // but the members differ. "30" has "57" and "58", while "32" has "06", "41" and "52",
            // which "30" lacks. A reason meant for both has to be added to each list separately.
            // Example: "30"/"57" finds an invalid-fine-code entry, while "32"/"57" finds nothing.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "30",
                Descricao = "Alteração de Outros Dados Rejeitados",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Ocorrência Aceita                                                         ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "01", Descricao = "Código do Banco Inválido                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "04", Descricao = "Código de Ocorrência não Permitido para a Carteira                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "05", Descricao = "Código de Ocorrência não Numérico                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "08", Descricao = "Nosso Número Inválido                                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "15", Descricao = "Características da Cobrança Incompatíveis                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "16", Descricao = "Data de Vencimento Inválida                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "17", Descricao = "Data de Vencimento Anterior à Data de Emissão                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "18", Descricao = "Vencimento Fora do Prazo de Operação                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "20", Descricao = "Valor do Título Inválido                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "21", Descricao = "Espécie do Título Inválida                                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "22", Descricao = "Espécie não Permitida para a Carteira                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "23", Descricao = "Tipo Pagamento não Contratado                                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "24", Descricao = "Data de Emissão Inválida                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "26", Descricao = "Código Juros Mora Inválido                                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "27", Descricao = "Valor / Taxa Juros Mira Inválido                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "28", Descricao = "Código de Desconto Inválido                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "29", Descricao = "Valor do Desconto Maior/ Igual ao Valor do Título                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "30", Descricao = "Desconto a Conceder não Confere                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "31", Descricao = "Concessão de Desconto -Já Existe Desconto Anterior                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "32", Descricao = "Valor do IOF Inválido                                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "33", Descricao = "Valor do Abatimento Inválido                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "34", Descricao = "Valor do Abatimento Maior/ Igual ao Valor do Título                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "36", Descricao = "Concessão Abatimento - Já Existe Abatimento Anterior                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "38", Descricao = "Prazo para Protesto/ Negativação Inválido                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "39", Descricao = "Pedido para Protesto/ Negativação não Permitido para o Título             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "40", Descricao = "Título com Ordem/ Pedido de Protesto/ Negativação Emitido                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "42", Descricao = "Código para Baixa/Devolução Inválido                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "43", Descricao = "Prazo para Baixa/Devolução Inválido                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "46", Descricao = "Tipo / Número de Inscrição do Pagador Inválidos                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "48", Descricao = "CEP Inválido                                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "53", Descricao = "Tipo de Inscrição do Pagador Avalista Inválidos                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "54", Descricao = "Pagador/Avalista não Informado                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "57", Descricao = "Código da Multa Inválido                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "58", Descricao = "Data da Multa Inválida                                                    ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "60", Descricao = "Movimento para Título não Cadastrado                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "79", Descricao = "Data de Juros de Mora Inválida                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "80", Descricao = "Data do Desconto Inválida                                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "85", Descricao = "Título com Pagamento Vinculado                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "C0", Descricao = "Informações do Tipo 6 Inválidas                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "C1", Descricao = "Informações do Tipo 6 Divergentes do Cadastro                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "31" maps to Confirmado and has no reasons. Occurrence "37" reports the
            // matching rejection and maps to Rejeitado, with reasons "C0" and "C1". The two
            // entries are independent objects, and their descriptions have to be kept in step by
            // hand.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "31",
                Descricao = "Confirmado Inclusão Cadastro Pagador                                                           ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });

            // Occurrence "32" maps to Rejeitado, with "00" Confirmado and every other reason
            // Rejeitado. Reasons "97", "98" and "99" here mean things unrelated to the same codes
            // under "28", where they are fees. Example: "32"/"98" gives Rejeitado with a
            // description about a court-ordered block, while "28"/"98" gives Rejeitado with a fee
            // description. Reason "41" has the longest description in this block and fills the
            // field with no padding.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "32",
                Descricao = "Instrução Rejeitada",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "00", Descricao = "Ocorrência Aceita                                                         ", StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "01", Descricao = "Código do Banco Inválido                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "02", Descricao = "Código Registro Detalhe Inválido                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "04", Descricao = "Código de Ocorrência não Permitido para a Carteira                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "05", Descricao = "Código de Ocorrência não Numérico                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "06", Descricao = "Espécie BDP, não Aceita Pagamento Parcial                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "07", Descricao = "Agência / Conta / Dígito Inválidos                                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "08", Descricao = "Nosso Número Inválido                                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "10", Descricao = "Carteira Inválida                                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "15", Descricao = "Características da Cobrança Incompatíveis                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "16", Descricao = "Data de Vencimento Inválida                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "17", Descricao = "Data de Vencimento Anterior à Data de Emissão                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "18", Descricao = "Vencimento Fora do Prazo de Operação                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "20", Descricao = "Valor do Título Inválido                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "21", Descricao = "Espécie do Título Inválida                                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "22", Descricao = "Espécie não Permitida para a Carteira                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "23", Descricao = "Tipo Pagamento não Contratado                                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "24", Descricao = "Data de Emissão Inválida                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "26", Descricao = "Código Juros Mora Inválido                                                ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "27", Descricao = "Valor / Taxa Juros Mira Inválido                                          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "28", Descricao = "Código de Desconto Inválido                                               ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "29", Descricao = "Valor do Desconto Maior/ Igual ao Valor do Título                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "30", Descricao = "Desconto a Conceder não Confere                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "31", Descricao = "Concessão de Desconto -Já Existe Desconto Anterior                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "33", Descricao = "Valor do Abatimento Inválido                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "34", Descricao = "Valor do Abatimento Maior/ Igual ao Valor do Título                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "36", Descricao = "Concessão Abatimento - Já Existe Abatimento Anterior                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "38", Descricao = "Prazo para Protesto/ Negativação Inválido                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "39", Descricao = "Pedido para Protesto/ Negativação não Permitido para o Título             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "40", Descricao = "Título com Ordem/ Pedido de Protesto/ Negativação Emitido                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "41", Descricao = "Pedido de Sustação/ Excl p / Título sem Instrução de Protesto/ Negativação", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "45", Descricao = "Nome do Pagador não Informado                                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "46", Descricao = "Tipo / Número de Inscrição do Pagador Inválidos                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "47", Descricao = "Endereço do Pagador não Informado                                         ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "48", Descricao = "CEP Inválido                                                              ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "50", Descricao = "CEP referente a um Banco Correspondente                                   ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "52", Descricao = "Unidade da Federação Inválida                                             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "53", Descricao = "Tipo de Inscrição do Pagador Avalista Inválidos                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "60", Descricao = "Movimento para Título não Cadastrado                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "65", Descricao = "Limite Excedido                                                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "66", Descricao = "Número Autorização Inexistente                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "85", Descricao = "Título com Pagamento Vinculado                                            ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "86", Descricao = "Seu Número Inválido                                                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "94", Descricao = "Título Cessão Fiduciária -Instrução Não Liberada pela Agência             ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "97", Descricao = "Instrução não Permitida Título Negativado                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "98", Descricao = "Inclusão Bloqueada face à Determinação Judicial                           ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "99", Descricao = "Telefone Beneficiário não Informado / Inconsistente                       ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}
            }
            });

            // Occurrence "33" maps to Confirmado, yet its only reason, "P8", carries Rejeitado. A
            // "33"/"P8" record therefore gets Confirmado from the occurrence and Rejeitado from
            // the reason. The "P8" text here is padded with trailing spaces, while the same words
            // under "13" and "14" are not. Comparing the three strings for equality gives a
            // mismatch unless the padding is removed first.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "33",
                Descricao = "Confirmação Pedido Alteração Outros Dados",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "P8", Descricao = "Alteração não Permitida - QR CODE Pago ou Cancelado                                 ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "34" maps to NaoAlterar and has no reasons. Without a reason list there
            // is no "00" fallback to check, so the occurrence status is all the table offers for
            // this code.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "34",
                Descricao = "Retirado de Cartório e Manutenção Carteira                                                     ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });

            // Occurrence "35" maps to Cancelado with reasons "81" to "84", each of them Rejeitado.
            // "82" and "83" have the same description text, so only the code tells them apart. The
            // "(*)" marker on "84" is stored as part of its description. "81" to "83" here have
            // nothing to do with the same codes under "28", where they are fee lines.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "35",
                Descricao = "Cancelamento do Agendamento do Débito Automático",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "81", Descricao = "Tentativas Esgotadas, Baixado                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "82", Descricao = "Tentativas Esgotadas, Pendente                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "83", Descricao = "Tentativas Esgotadas, Pendente                                     ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "84", Descricao = "Cancelado pelo Pagador e Baixado, Conforme Negociação (*)          ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "37" maps to Rejeitado and has "C0" and "C1", both Rejeitado. The list of
            // "39" has the same two codes with the same wording. "C0" also appears under "08" with
            // Confirmado and under "30" with Rejeitado. This is a traced case where the parent
            // changes the reason status: "08"/"C0" gives Confirmado, while "37"/"C0" gives
            // Rejeitado.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "37",
                Descricao = "Rejeitado Inclusão Cadastro Pagador",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "C0", Descricao = "Informações do Tipo 6 Inválidas                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "C1", Descricao = "Informações do Tipo 6 Divergentes do Cadastro                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "38" maps to Confirmado and has no reasons. The matching rejection, "39",
            // comes right after it with its own reason list.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "38",
                Descricao = "Confirmado Alteração Pagador                                                                   ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });

            // Occurrence "39" has reasons "C0" and "C1", both Rejeitado. Because "39" itself also
            // maps to Rejeitado, the occurrence status and the reason status agree for every
            // reason here. That differs from "02" or "33", where they can disagree.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "39",
                Descricao = "Rejeitado Alteração Cadastro Pagador",
                StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>(),
                Motivos = new List<OcorrenciaBancariaMotivo> {
            new OcorrenciaBancariaMotivo(){Codigo = "C0", Descricao = "Informações do Tipo 6 Inválidas                                      ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
            new OcorrenciaBancariaMotivo(){Codigo = "C1", Descricao = "Informações do Tipo 6 Divergentes do Cadastro                        ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()}

            }
            });

            // Occurrence "40" maps to NaoAlterar and has no reasons. After it the codes jump to
            // "55", and every code from "41" to "54" is absent from the table.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "40",
                Descricao = "Estorno de Pagamento                                                                           ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });

            // Occurrence "55" maps to NaoAlterar and has no reasons. Like the other entries
            // without reasons, its description is padded to the wide field.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "55",
                Descricao = "Sustado Judicial                                                                               ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });

            // Occurrence "66" maps to Baixado and has no reasons. It is the only entry without
            // reasons that uses Baixado, so for this code the occurrence status is the only signal
            // that the title was written off.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "66",
                Descricao = "Título Baixado por Pagamento via Pix                                                           ",
                StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()
            });

            // Occurrence "68" maps to NaoAlterar and has no reasons. Code "67" has no entry.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "68",
                Descricao = "Acerto dos Dados do Rateio de Crédito                                                          ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });

            // Occurrence "69" maps to Cancelado and has no reasons. It and "22" are the only
            // cancelled occurrences without a reason list.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "69",
                Descricao = "Cancelamento de Rateio                                                                         ",
                StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()
            });

            // Occurrence "73" maps to Confirmado and has no reasons. Codes "70" to "72" have no
            // entry.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "73",
                Descricao = "Confirmação Receb.Pedido de Negativação                                                        ",
                StatusTitulo = StatusDeBoletoEnum.Confirmado.To<int>()
            });

            // Occurrence "74" maps to NaoAlterar and has no reasons. It is the last entry and the
            // highest code in the table.
            lstOcorrenciaBancaria.Add(new OcorrenciaBancaria()
            {
                Codigo = "74",
                Descricao = "Confir Pedido de Excl de Negat                                                                 ",
                StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()
            });

            // The returned list is never null and always holds the forty entries added above, in
            // the order they were added. Each call hands over a new list, so the caller owns it
            // and may change it freely.
            return lstOcorrenciaBancaria;
        }
    }
}
