/*
 * Holds the fixed code tables for the BancoArtta collection layout, overriding the lookups that
 * TabelasDoBanco declares. One method lists the bank's occurrence codes: each code carries a
 * description, a boleto status and, for some codes, a nested list of reason codes with their own
 * descriptions and statuses. Three other methods return dictionaries keyed by two-digit codes:
 * document species names, their short acronyms, and remittance actions. No state is kept between
 * calls. Each method builds and returns a new collection every time it is called, so the methods
 * can be called in any order.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta
{
    /// <summary>
    /// Contains no fields and no constructor logic; every override is a self-contained factory for
    /// one table. All keys and codes are two-character strings such as "02", not integers, so a
    /// lookup made by string equality must use the zero-padded form. A value like "2" would not
    /// match.
    /// </summary>
    public class TabelasDoBancoArtta : TabelasDoBanco
    {
        /// <summary>
        /// Builds the occurrence table: 21 entries with distinct codes. Eleven of them ("02", "03",
        /// "06", "09", "10", "17", "24", "27", "28", "30", "32") set Motivos. The other ten ("11",
        /// "12", "13", "14", "18", "21", "22", "29", "33", "40") leave Motivos at whatever default
        /// OcorrenciaBancaria gives it. Callers reading Motivos must therefore handle both shapes.
        /// </summary>
        public override List<OcorrenciaBancaria> OcorrenciaBancarias()
        {
            // Every Descricao is padded with trailing spaces, and the padding width differs
            // between lists, so text compared or displayed elsewhere may need trimming.
            // StatusTitulo is an int taken from StatusDeBoletoEnum through To<int>(). Reason "00"
            // is mapped to Confirmado even when the parent occurrence is Rejeitado (as in "03",
            // "24", "27", "30", "32"). Example: occurrence "03" with reason "09" finds parent
            // Rejeitado and reason "Nosso número duplicado" Rejeitado. Occurrence "03" with reason
            // "00" finds parent Rejeitado but reason Confirmado. Which of the two statuses wins is
            // decided by the caller, not here.
            var ocorrenciaBancarias = new List<OcorrenciaBancaria>
            {
                new OcorrenciaBancaria{Codigo ="02", Descricao="Entrada Confirmada                              ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>(), Motivos=new List<OcorrenciaBancariaMotivo>{
                    new OcorrenciaBancariaMotivo(){Codigo="00", Descricao="Ocorrência Aceita                                                       ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="01", Descricao="Código do Banco inválido                                                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="02", Descricao="Pendente de Autorização (Autorização Débito Automático)                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="03", Descricao="Pendente de Ação do Pagador (Autorização Débito Automático - Vencimento)", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="04", Descricao="Código do movimento não permitido para a carteira                       ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="15", Descricao="Características da cobrança incompatíveis                               ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="17", Descricao="Data de vencimento anterior à data de emissão                           ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="21", Descricao="Espécie do título inválida                                              ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="24", Descricao="Data de emissão inválida                                                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="27", Descricao="Valor ou taxa de juros de mora inválido                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="43", Descricao="Prazo para baixa e devolução inválido                                   ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="45", Descricao="Nome do pagador inválido                                                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="46", Descricao="Tipo ou número de inscrição do pagador inválidos                        ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="47", Descricao="Endereço do pagador não informado                                       ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="48", Descricao="CEP inválido                                                            ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="50", Descricao="CEP referente a banco correspondente                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="53", Descricao="Número de inscrição do pagador ou avalista inválido (CPF/CNPJ)          ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="54", Descricao="Pagador ou avalista não informado                                       ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="86", Descricao="Seu número do documento inválido                                        ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="87", Descricao="Título baixado por coobrigação e devolvido para carteira                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                }},
                new OcorrenciaBancaria{Codigo ="03", Descricao="Entrada Rejeitada                               ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>(), Motivos=new List<OcorrenciaBancariaMotivo>{
                    new OcorrenciaBancariaMotivo(){Codigo="00", Descricao="Ocorrência Aceita                                                    ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="02", Descricao="Código do registro detalhe inválido                                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="03", Descricao="Código da ocorrência inválida                                        ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="04", Descricao="Código de ocorrência não permitida para a carteira                   ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="05", Descricao="Código de ocorrência não numérico                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="07", Descricao="Agência / Conta / Dígito inválido                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="08", Descricao="Nosso número inválido                                                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="09", Descricao="Nosso número duplicado                                               ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="10", Descricao="Carteira inválida                                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="13", Descricao="Identificação da emissão do bloqueto inválida                        ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="16", Descricao="Data de vencimento inválida                                          ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="18", Descricao="Vencimento fora do prazo de operação                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="20", Descricao="Valor do título inválido                                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="21", Descricao="Espécie do título inválida                                           ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="22", Descricao="Espécie não permitida para a carteira                                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="23", Descricao="Tipo de pagamento não contratado                                     ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="24", Descricao="Data de emissão inválida                                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="27", Descricao="Valor ou taxa de juros de mora inválido                              ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="28", Descricao="Código do desconto inválido                                          ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="29", Descricao="Valor do desconto maior ou igual ao valor do título                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="34", Descricao="Valor do abatimento maior ou igual ao valor do título                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="44", Descricao="Código da moeda inválido                                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="45", Descricao="Nome do pagador não informado                                        ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="46", Descricao="Tipo ou número de inscrição do pagador inválidos                     ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="47", Descricao="Endereço do pagador não informado                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="48", Descricao="CEP inválido                                                         ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="49", Descricao="CEP sem praça de cobrança                                            ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="50", Descricao="CEP irregular - Banco correspondente                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="59", Descricao="Valor ou percentual da multa inválido                                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="63", Descricao="Entrada para título já cadastrado                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="65", Descricao="Limite excedido                                                      ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="79", Descricao="Data de juros de mora inválida                                       ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="80", Descricao="Data do desconto inválida                                            ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="86", Descricao="Seu número inválido                                                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                }},
                new OcorrenciaBancaria{Codigo ="06", Descricao="Liquidação Normal                               ", StatusTitulo=StatusDeBoletoEnum.Baixado.To<int>(), Motivos=new List<OcorrenciaBancariaMotivo>{
                    new OcorrenciaBancariaMotivo(){Codigo="00", Descricao="Ocorrência Aceita                                                    ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="15", Descricao="Crédito Indisponíve                                                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="18", Descricao="Pagamento Parcial                                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                }},
                new OcorrenciaBancaria{Codigo ="09", Descricao="Baixado Automaticamente via Arquivo             ", StatusTitulo=StatusDeBoletoEnum.Baixado.To<int>(), Motivos=new List<OcorrenciaBancariaMotivo>{
                    new OcorrenciaBancariaMotivo(){Codigo="00", Descricao="Ocorrência Aceita                                                    ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="10", Descricao="Baixa Comandada pelo cliente                                         ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                }},
                new OcorrenciaBancaria{Codigo ="10", Descricao="Baixado conforme instruções da Agência          ", StatusTitulo=StatusDeBoletoEnum.Baixado.To<int>(), Motivos=new List<OcorrenciaBancariaMotivo>{
                    new OcorrenciaBancariaMotivo(){Codigo="00", Descricao="Baixado Conforme Instruções da Agência                               ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="14", Descricao="Título Protestado                                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="16", Descricao="Título Baixado pelo Banco por decurso Prazo                          ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="20", Descricao="Titulo Baixado e Transferido para Desconto                           ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                }},
                new OcorrenciaBancaria{Codigo ="11", Descricao="Em Ser - Arquivo de Títulos Pendentes           ", StatusTitulo=StatusDeBoletoEnum.NaoAlterar.To<int>()},
                new OcorrenciaBancaria{Codigo ="12", Descricao="Abatimento Concedido                            ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo ="13", Descricao="Abatimento Cancelado                            ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo ="14", Descricao="Vencimento Alterado                             ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo ="17", Descricao="Liquidação após baixa ou Título não registrado  ", StatusTitulo=StatusDeBoletoEnum.Baixado.To<int>(), Motivos=new List<OcorrenciaBancariaMotivo>{
                    new OcorrenciaBancariaMotivo(){Codigo="00", Descricao="Ocorrência Aceita                                                    ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="15", Descricao="Crédito Indisponíve                                                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                }},
                new OcorrenciaBancaria{Codigo ="18", Descricao="Acerto de Depositária                           ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo ="21", Descricao="Acerto do Controle do Participante              ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo ="22", Descricao="Título com Pagamento Cancelado                  ", StatusTitulo=StatusDeBoletoEnum.Cancelado.To<int>()},
                new OcorrenciaBancaria{Codigo ="24", Descricao="Entrada Rejeitada por CEP Irregular             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>(), Motivos=new List<OcorrenciaBancariaMotivo>{
                    new OcorrenciaBancariaMotivo(){Codigo="00", Descricao="Ocorrência Aceita                                                    ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="48", Descricao="CEP inválido                                                         ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="49", Descricao="CEP sem praça de Cobrança                                            ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                }},
                new OcorrenciaBancaria{Codigo ="27", Descricao="Baixa Rejeitada                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>(), Motivos=new List<OcorrenciaBancariaMotivo>{
                    new OcorrenciaBancariaMotivo(){Codigo="00", Descricao="Ocorrência Aceita                                                    ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="02", Descricao="Código do registro detalhe inválido                                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="04", Descricao="Código de ocorrência não permitido para a carteira                   ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="05", Descricao="Código da ocorrência não numérico                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="07", Descricao="Agência / Conta / Dígito inválidos                                   ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="08", Descricao="Nosso número inválido                                                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="09", Descricao="Nosso número duplicado                                               ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="10", Descricao="Carteira inválida                                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="15", Descricao="Carteira / Agência / Conta / Nosso número inválidos                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="16", Descricao="Data de vencimento inválida                                          ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="18", Descricao="Vencimento fora do prazo de operação                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="20", Descricao="Valor do título inválido                                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="40", Descricao="Título com ordem de protesto emitido                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="42", Descricao="Código para baixa ou devolução inválido                              ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="45", Descricao="Nome do sacado não informado ou inválido                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="46", Descricao="Tipo ou número de inscrição do sacado inválido                       ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="47", Descricao="Endereço do sacado não informado                                     ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="48", Descricao="CEP inválido                                                         ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="60", Descricao="Movimento para título não cadastrado                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="77", Descricao="Transferência para desconto não permitida para a carteira            ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="85", Descricao="Título com pagamento vinculado                                       ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="86", Descricao="Seu número inválido                                                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                }},
                new OcorrenciaBancaria{Codigo ="28", Descricao="Débito de Tarifas / Custas                      ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>(), Motivos=new List<OcorrenciaBancariaMotivo>{
                    new OcorrenciaBancariaMotivo(){Codigo="02", Descricao="Tarifa de permanência de título cadastrado                           ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="12", Descricao="Tarifa de registro                                                   ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="13", Descricao="Tarifa de título pago                                                ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="14", Descricao="Tarifa de título pago em compensação                                 ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="15", Descricao="Tarifa de título baixado não pago                                    ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="16", Descricao="Tarifa de alteração de vencimento                                    ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="17", Descricao="Tarifa de concessão de abatimento                                    ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="18", Descricao="Tarifa de cancelamento de abatimento                                 ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="19", Descricao="Tarifa de concessão de desconto                                      ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="20", Descricao="Tarifa de cancelamento de desconto                                   ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="40", Descricao="Baixa de registro em duplicidade                                     ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="41", Descricao="Tarifa de título baixado por decurso de prazo                        ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="43", Descricao="Tarifa de título baixado via remessa                                 ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="45", Descricao="Tarifa de título baixado conforme pedido                             ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="99", Descricao="Tarifa de título baixado por decurso de prazo                        ", StatusTitulo=StatusDeBoletoEnum.DespesaCartorio.To<int>()},
                }},
                new OcorrenciaBancaria{Codigo ="29", Descricao="Ocorrências do Pagador                          ", StatusTitulo=StatusDeBoletoEnum.NaoAlterar.To<int>()},
                new OcorrenciaBancaria{Codigo ="30", Descricao="Alteração de Outros Dados Rejeitados            ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>(), Motivos=new List<OcorrenciaBancariaMotivo>{
                    new OcorrenciaBancariaMotivo(){Codigo="00", Descricao="Ocorrência Aceita                                                    ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="01", Descricao="Código do banco inválido                                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="04", Descricao="Código de ocorrência não permitido para a carteira                   ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="05", Descricao="Código da ocorrência não numérico                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="08", Descricao="Nosso número inválido                                                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="15", Descricao="Característica da cobrança incompatível                              ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="16", Descricao="Data de vencimento inválida                                          ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="17", Descricao="Data de vencimento anterior à data de emissão                        ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="18", Descricao="Vencimento fora do prazo de operação                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="20", Descricao="Valor do título inválido                                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="21", Descricao="Espécie do título inválida                                           ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="22", Descricao="Espécie não permitida para a carteira                                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="23", Descricao="Tipo de pagamento não contratado                                     ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="24", Descricao="Data de emissão inválida                                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="26", Descricao="Código de juros de mora inválido                                     ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="27", Descricao="Valor ou taxa de juros de mora inválido                              ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="28", Descricao="Código de desconto inválido                                          ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="29", Descricao="Valor do desconto maior ou igual ao valor do título                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="30", Descricao="Desconto a conceder não confere                                      ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="31", Descricao="Concessão de desconto já existente                                   ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="33", Descricao="Valor do abatimento inválido                                         ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="34", Descricao="Valor do abatimento maior ou igual ao valor do título                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="36", Descricao="Concessão de abatimento inválida                                     ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="42", Descricao="Código para baixa ou devolução inválido                              ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="43", Descricao="Prazo para baixa ou devolução inválido                               ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="46", Descricao="Tipo ou número de inscrição do pagador inválidos                     ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="48", Descricao="CEP inválido                                                         ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="53", Descricao="Tipo ou número de inscrição do pagador ou avalista inválidos         ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="54", Descricao="Pagador ou avalista não informado                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="57", Descricao="Código da multa inválido                                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="58", Descricao="Data da multa inválida                                               ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="60", Descricao="Movimento para título não cadastrado                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="79", Descricao="Data de juros de mora inválida                                       ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="80", Descricao="Data do desconto inválida                                            ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="85", Descricao="Título com pagamento vinculado                                       ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="88", Descricao="E-mail do pagador não lido no prazo de 5 dias                        ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="91", Descricao="E-mail do pagador não recebido                                       ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                }},
                new OcorrenciaBancaria{Codigo ="32", Descricao="Instrução Rejeitada                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>(), Motivos=new List<OcorrenciaBancariaMotivo>{
                    new OcorrenciaBancariaMotivo(){Codigo="00", Descricao="Ocorrência Aceita                                                    ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="01", Descricao="Código do banco inválido                                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="02", Descricao="Código do registro detalhe inválido                                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="04", Descricao="Código de ocorrência não permitido para a carteira                   ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="05", Descricao="Código da ocorrência não numérico                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="08", Descricao="Nosso número inválido                                                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="10", Descricao="Carteira inválida                                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="15", Descricao="Características da cobrança incompatíveis                            ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="16", Descricao="Data de vencimento inválida                                          ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="17", Descricao="Data de vencimento anterior à data de emissão                        ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="18", Descricao="Vencimento fora do prazo de operação                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="20", Descricao="Valor do título inválido                                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="21", Descricao="Espécie do título inválida                                           ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="22", Descricao="Espécie não permitida para a carteira                                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="23", Descricao="Tipo de pagamento não contratado                                     ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="24", Descricao="Data de emissão inválida                                             ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="26", Descricao="Código de juros de mora inválido                                     ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="27", Descricao="Valor ou taxa de juros de mora inválido                              ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="28", Descricao="Código de desconto inválido                                          ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="29", Descricao="Valor do desconto maior ou igual ao valor do título                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="30", Descricao="Desconto a conceder não confere                                      ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="31", Descricao="Concessão de desconto já existente                                   ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="33", Descricao="Valor do abatimento inválido                                         ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="34", Descricao="Valor do abatimento maior ou igual ao valor do título                ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="36", Descricao="Concessão de abatimento já existente                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="45", Descricao="Nome do pagador não informado                                        ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="46", Descricao="Tipo ou número de inscrição do pagador inválidos                     ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="47", Descricao="Endereço do pagador não informado                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="48", Descricao="CEP inválido                                                         ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="50", Descricao="CEP referente a banco correspondente                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="52", Descricao="Unidade da federação inválida                                        ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="53", Descricao="Tipo de inscrição do pagador ou avalista inválido                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="60", Descricao="Movimento para título não cadastrado                                 ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="65", Descricao="Limite excedido                                                      ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="66", Descricao="Número de autorização inexistente                                    ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="85", Descricao="Título com pagamento vinculado                                       ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                    new OcorrenciaBancariaMotivo(){Codigo="86", Descricao="Seu número inválido                                                  ", StatusTitulo=StatusDeBoletoEnum.Rejeitado.To<int>()},
                }},
                new OcorrenciaBancaria{Codigo ="33", Descricao="Confirmação Pedido Alteração Outros Dados       ", StatusTitulo=StatusDeBoletoEnum.Confirmado.To<int>()},
                new OcorrenciaBancaria{Codigo ="40", Descricao="Estorno de Pagamento                            ", StatusTitulo=StatusDeBoletoEnum.Cancelado.To<int>()},
            };
            // Returns the list built on this call. A caller that adds, removes or edits entries
            // changes only its own copy; the next call rebuilds all 21 occurrences from the
            // literals above. In the "28" tariff group there is no "00" reason and every reason is
            // DespesaCartorio. Reasons "41" and "99" there share the same description, so a
            // description cannot be mapped back to one code.
            return ocorrenciaBancarias;
        }

        /// <summary>
        /// Maps document species codes to their full names. There are eleven keys: "01" to "05",
        /// "10" to "12", "31", "32" and "99". "99" is the catch-all "Outros". Reading with the
        /// indexer throws KeyNotFoundException for a code not listed here, such as "06";
        /// TryGetValue avoids that.
        /// </summary>
        public override Dictionary<string,string> ObterEspeciesDeDocumentos()
        {
            // A new dictionary is built on each call, so changes a caller makes to it do not carry
            // over. If a duplicate key is added to this initializer, the collection initializer's
            // Add throws ArgumentException when the method runs, not at compile time.
            return new Dictionary<string, string>
            {
                {"01","Duplicata"}
                ,{"02","Nota Promissória"}
                ,{"03","Nota de Seguro"}
                ,{"04","Cobrança Seriada"}
                ,{"05","Recibo"}
                ,{"10","Letras de Câmbio"}
                ,{"11","Nota de Débito"}
                ,{"12","Duplicata de Serviço"}
                ,{"31","Cartão de Crédito"}
                ,{"32","Boleto de Proposta"}
                ,{"99","Outros"}
            };
        }

        /// <summary>
        /// Maps the same eleven species codes as ObterEspeciesDeDocumentos to short acronyms. For
        /// example, "01" gives "DM" here and "Duplicata" there, and "99" gives "DIV" and "Outros".
        /// A code added to one of the two tables and not the other makes a lookup succeed in one
        /// and fail in the other, so both tables should keep the same key set.
        /// </summary>
        public override Dictionary<string,string> ObterSiglaEspeciesDeDocumentos()
        {
            // The values are unpadded, two or three characters long ("DIV" is the only
            // three-letter one). A new dictionary is returned on every call.
            return new Dictionary<string, string>
            {
                {"01","DM"}
                ,{"02","NP"}
                ,{"03","NS"}
                ,{"04","CS"}
                ,{"05","RC"}
                ,{"10","LC"}
                ,{"11","ND"}
                ,{"12","DS"}
                ,{"31","CC"}
                ,{"32","BP"}
                ,{"99","DIV"}
            };
        }

        /// <summary>
        /// Maps remittance action codes to labels. Only "01", "02", "04" and "06" are present, so
        /// any other action code misses the lookup. The labels are padded to a fixed width, but
        /// unevenly: "01" ends in five tab characters, while the others end in spaces.
        /// </summary>
        public override Dictionary<string,string> ObterAcoesDaRemessa()
        {
            // String.Trim() with no arguments strips both tabs and spaces, so it brings all four
            // labels to their bare text. Trimming only spaces would leave the tabs on "Remessa". A
            // fresh dictionary is built on each call.
            return new Dictionary<string, string>
            {
                {"01","Remessa\t\t\t\t\t"}
                ,{"02","Pedido de Baixa           "}
                ,{"04","Concessão de Abatimento   "}
                ,{"06","Alteração de Vencimento   "}
            };
        }
    }
}
