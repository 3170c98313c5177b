/*
 * Plain data classes that the bank's JSON responses are deserialized into: an error shape with
 * per-field messages, a paged query result whose data list holds full boleto records, and a
 * registration result with payer, boleto and QR code data. Property names mirror the JSON keys, so
 * renaming one stops that key from being filled. The query and registration shapes each have their
 * own nested classes and share no types, and similar fields differ in type between them; for
 * example, valor_titulo is decimal in one and string in the other.
 */
using System.Collections.Generic;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20BC.Retornos
{
    /// <summary>
    /// Error body: codigo and the message text come from the response, and campos lists the
    /// individual fields that failed.
    /// </summary>
    public class RetornoErroItauApiV20Bc
    {
        private string _messagem;

        public string codigo { get; set; }
        public string mensagem
        {
            // Falls back to message when mensagem is null or empty, so a body using either key
            // fills this; for example, {"message":"Token invalido"} reads back "Token invalido".
            // Setting mensagem never changes message.
            get => (!string.IsNullOrEmpty(_messagem) ? _messagem : message);
            set => _messagem = value;
        }
        public string message { get; set; }
        public List<RetornoErroCampoApiV20Bc> campos { get; set; }

        // Indica se uma das mensagens da lista de campos do erro faz referencia ao token, e que isso indique uma
        // necessidade de renovar o Token de autenticação.
        public bool ErroToken { get; set; }
    }

    /// <summary>
    /// One entry of campos: the field name, its message and a value, all as strings.
    /// </summary>
    public class RetornoErroCampoApiV20Bc
    {
        public string campo { get; set; }
        public string mensagem { get; set; }
        public string valor { get; set; }
    }

    /// <summary>
    /// Query result: data holds zero or more boletos, and page holds the paging position.
    /// </summary>
    public class RetornoSucessoConsultaItauApiV20BC
    {
        public List<Datum> data { get; set; }
        public Page page { get; set; }
    }


    /// <summary>
    /// A person kind code with both a company and an individual registry number field; the class
    /// does not enforce which one is filled.
    /// </summary>
    public class TipoPessoa
    {
        public string codigo_tipo_pessoa { get; set; }
        public string numero_cadastro_nacional_pessoa_juridica { get; set; }
        public string numero_cadastro_pessoa_fisica { get; set; }
    }

    public class AcoesPermitidas
    {
        public string emitir_segunda_via { get; set; }
        public string comandar_instrucao_alterar_dados_cobranca { get; set; }
    }

    public class Beneficiario
    {
        public string id_beneficiario { get; set; }
        public string nome_cobranca { get; set; }
        public TipoPessoa tipo_pessoa { get; set; }
        public Endereco endereco { get; set; }
    }

    /// <summary>
    /// Full boleto record of the query shape. The nested lists of individual boletos, history and
    /// payments stay null when absent from the JSON.
    /// </summary>
    public class DadoBoleto
    {
        public string descricao_instrumento_cobranca { get; set; }
        public string forma_envio { get; set; }
        public string tipo_boleto { get; set; }
        public string quantidade_parcelas { get; set; }
        public Pagador pagador { get; set; }
        public string codigo_carteira { get; set; }
        public List<DadosIndividuaisBoleto> dados_individuais_boleto { get; set; }
        public string codigo_especie { get; set; }
        public string descricao_especie { get; set; }
        public string codigo_aceite { get; set; }
        public string data_emissao { get; set; }
        public string pagamento_parcial { get; set; }
        public string quantidade_maximo_parcial { get; set; }
        public Juros juros { get; set; }
        public Multa multa { get; set; }
        public Desconto desconto { get; set; }
        public Negativacao negativacao { get; set; }
        public string codigo_tipo_vencimento { get; set; }
        public string texto_uso_beneficiario { get; set; }
        public List<Historico> historico { get; set; }
        public RecebimentoDivergente recebimento_divergente { get; set; }
        public string indicador_bloqueio { get; set; }
        public string indicador_descontado { get; set; }
        public Baixa baixa { get; set; }
        public List<PagamentoCobranca> pagamentos_cobranca { get; set; }
    }

    /// <summary>
    /// Days are int and amounts decimal, so a missing key reads as 0; the percentage stays a string
    /// and must be parsed by the caller.
    /// </summary>
    public class Juros
    {
        public string codigo_tipo_juros { get; set; }
        public int quantidade_dias_juros { get; set; }
        public decimal valor_juros { get; set; }
        public string percentual_juros { get; set; }
        public int numero_sequencial_instrucao_boleto_cobranca { get; set; }
        public string data_hora_inclusao_alteracao_juros { get; set; }
        public string codigo_usuario_inclusao_alteracao { get; set; }
    }

    /// <summary>
    /// Same layout as Juros, for the fine: int days, decimal amount and string percentage.
    /// </summary>
    public class Multa
    {
        public string codigo_tipo_multa { get; set; }
        public int quantidade_dias_multa { get; set; }
        public decimal valor_multa { get; set; }
        public string percentual_multa { get; set; }
        public int numero_sequencial_instrucao_boleto_cobranca { get; set; }
        public string data_hora_inclusao_alteracao_multa { get; set; }
        public string codigo_usuario_inclusao_alteracao { get; set; }
    }

    /// <summary>
    /// A discount type code plus a list of discount tiers, each with its own days, amount and
    /// percentage.
    /// </summary>
    public class Desconto
    {
        public string codigo_tipo_desconto { get; set; }
        public List<Descontos> descontos { get; set; }
    }

    public class Descontos
    {
        public int quantidade_dias_desconto { get; set; }
        public decimal valor_desconto { get; set; }
        public string percentual_desconto { get; set; }
        public int numero_sequencial_instrucao_boleto_cobranca { get; set; }
        public string data_hora_inclusao_alteracao_desconto { get; set; }
        public string codigo_usuario_inclusao_alteracao { get; set; }
    }

    /// <summary>
    /// Write-off date and reason, both kept as the strings received.
    /// </summary>
    public class Baixa
    {
        public string data_inclusao_alteracao_baixa { get; set; }
        public string motivo_baixa { get; set; }
    }

    /// <summary>
    /// One installment of a queried boleto. valor_titulo is decimal here, while dates, codes, the
    /// barcode and the digitable line stay strings.
    /// </summary>
    public class DadosIndividuaisBoleto
    {
        public string situacao_geral_boleto { get; set; }
        public string mensagem_status_retorno { get; set; }
        public string status_vencimento { get; set; }
        public string numero_nosso_numero { get; set; }
        public string data_vencimento { get; set; }
        public decimal valor_titulo { get; set; }
        public string texto_seu_numero { get; set; }
        public string dac_titulo { get; set; }
        public string codigo_barras { get; set; }
        public string numero_linha_digitavel { get; set; }
        public string data_limite_pagamento { get; set; }
    }

    /// <summary>
    /// One element of the query's data list, joining the boleto id with beneficiary, boleto data
    /// and allowed actions.
    /// </summary>
    public class Datum
    {
        public string id_boleto { get; set; }
        public Beneficiario beneficiario { get; set; }
        public DadoBoleto dado_boleto { get; set; }
        public AcoesPermitidas acoes_permitidas { get; set; }
    }

    /// <summary>
    /// Address used by both Beneficiario and Pagador in the query shape. The registration shape
    /// uses its own address class, which adds numero and complemento.
    /// </summary>
    public class Endereco
    {
        public string nome_logradouro { get; set; }
        public string nome_bairro { get; set; }
        public string nome_cidade { get; set; }
        public string sigla_UF { get; set; }
        public string numero_CEP { get; set; }
    }

    /// <summary>
    /// One change record: when it happened, which operation, who commanded it, the content before
    /// and after, and the originating channel.
    /// </summary>
    public class Historico
    {
        public string data { get; set; }
        public string operacao { get; set; }
        public string comandado_por { get; set; }
        public string conteudo_anterior { get; set; }
        public string conteudo_atual { get; set; }
        public string canal_origem { get; set; }
        public string descricao_canal_origem { get; set; }
    }

    /// <summary>
    /// The first, last, previous and next links, kept as strings and not followed here.
    /// </summary>
    public class Links
    {
        public string first { get; set; }
        public string last { get; set; }
        public string previous { get; set; }
        public string next { get; set; }
    }

    /// <summary>
    /// Declares no members, so nothing under the negativacao key is kept.
    /// </summary>
    public class Negativacao
    {
    }

    /// <summary>
    /// Payer in the query shape. pagador_eletronico_DDA and praca_protesto are strings here but
    /// bool in the registration shape's payer.
    /// </summary>
    public class Pagador
    {
        public Pessoa pessoa { get; set; }
        public Endereco endereco { get; set; }
        public string pagador_eletronico_DDA { get; set; }
        public string praca_protesto { get; set; }
    }

    /// <summary>
    /// Page number, totals and size all arrive as strings and must be parsed before arithmetic.
    /// </summary>
    public class Page
    {
        public Links links { get; set; }
        public string page { get; set; }
        public string total_pages { get; set; }
        public string total_elements { get; set; }
        public string page_size { get; set; }
    }

    public class Pessoa
    {
        public string nome_pessoa { get; set; }
        public TipoPessoa tipo_pessoa { get; set; }
    }

    /// <summary>
    /// Authorization code plus minimum and maximum value and percentage, all as strings.
    /// </summary>
    public class RecebimentoDivergente
    {
        public string codigo_tipo_autorizacao { get; set; }
        public string valor_minimo { get; set; }
        public string percentual_minimo { get; set; }
        public string valor_maximo { get; set; }
        public string percentual_maximo { get; set; }
    }

    /// <summary>
    /// One payment received. The total and its discount, fine, interest and rebate parts are
    /// decimals, while agency, date, institution and channel are strings.
    /// </summary>
    public class PagamentoCobranca
    {
        public string numero_agencia_recebedora { get; set; }
        public string data_inclusao_pagamento { get; set; }
        public decimal valor_pago_total_cobranca { get; set; }
        public string codigo_instituicao_financeira_pagamento { get; set; }
        public string descricao_canal_pagamento { get; set; }
        public string descricao_meio_pagamento { get; set; }
        public decimal valor_pago_desconto_cobranca { get; set; }
        public decimal valor_pago_multa_cobranca { get; set; }
        public decimal valor_pago_juro_cobranca { get; set; }
        public decimal valor_pago_abatimento_cobranca { get; set; }
    }

    /// <summary>
    /// Registration result. data has this same type, so a body that wraps its payload under a data
    /// key fills the nested instance, while an unwrapped body fills the top-level fields; either
    /// may be the one populated.
    /// </summary>
    public class RetornoSucessoItauApiV20Bc
    {
        public RetornoSucessoItauApiV20Bc data { get; set; }
        public string codigo_canal_operacao { get; set; }
        public string codigo_operador { get; set; }
        public string etapa_processo_boleto { get; set; }
        public RetornoSucessoBeneficiarioItauApiV20Bc beneficiario { get; set; }
        public RetornoSucessoDadoBoletoItauApiV20Bc dado_boleto { get; set; }
        public RetornoSucessoDadosQrCodeItauApiV20Bc dados_qrcode { get; set; }
    }

    public class RetornoSucessoBeneficiarioItauApiV20Bc
    {
        public string id_beneficiario { get; set; }
        public string nome_cobranca { get; set; }
        public RetornoSucessoTipoPessoaItauApiV20Bc tipo_pessoa { get; set; }
        public RetornoSucessoEnderecoItauApiV20Bc endereco { get; set; }
    }

    /// <summary>
    /// Payer of the registration shape, with its own person and address classes.
    /// </summary>
    public class RetornoSucessoPagadorItauApiV20Bc
    {
        public RetornoSucessoPessoaItauApiV20Bc pessoa { get; set; }
        public RetornoSucessoEnderecoItauApiV20Bc endereco { get; set; }
        public bool pagador_eletronico_DDA { get; set; }
        public bool praca_protesto { get; set; }
    }

    public class RetornoSucessoPessoaItauApiV20Bc
    {
        public string nome_pessoa { get; set; }
        public RetornoSucessoTipoPessoaItauApiV20Bc tipo_pessoa { get; set; }
    }

    public class RetornoSucessoTipoPessoaItauApiV20Bc
    {
        public string codigo_tipo_pessoa { get; set; }
        public string numero_cadastro_pessoa_fisica { get; set; }
        public string numero_cadastro_nacional_pessoa_juridica { get; set; }
    }

    /// <summary>
    /// Address of the registration shape, adding numero and complemento to the fields of Endereco.
    /// </summary>
    public class RetornoSucessoEnderecoItauApiV20Bc
    {
        public string nome_logradouro { get; set; }
        public string nome_bairro { get; set; }
        public string nome_cidade { get; set; }
        public string sigla_UF { get; set; }
        public string numero_CEP { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
    }

    /// <summary>
    /// Boleto data of the registration result. valor_total_titulo is a string, and
    /// desconto_expresso is a bool that reads false when the key is absent.
    /// </summary>
    public class RetornoSucessoDadoBoletoItauApiV20Bc
    {
        public string descricao_instrumento_cobranca { get; set; }
        public string tipo_boleto { get; set; }
        public RetornoSucessoPagadorItauApiV20Bc pagador { get; set; }
        public string codigo_carteira { get; set; }
        public string codigo_tipo_vencimento { get; set; }
        public string valor_total_titulo { get; set; }
        public List<RetornoSucessoDadoIndividualBoletoItauApiV20Bc> dados_individuais_boleto { get; set; }
        public string codigo_especie { get; set; }
        public string data_emissao { get; set; }
        public string pagamento_parcial { get; set; }
        public string quantidade_maximo_parcial { get; set; }
        public RetornoSucessoRecebimentoDivergenteItauApiV20Bc recebimento_divergente { get; set; }
        public bool desconto_expresso { get; set; }
    }

    /// <summary>
    /// Registration counterpart of RecebimentoDivergente: it adds codigo_tipo_recebimento and keeps
    /// only the percentage bounds.
    /// </summary>
    public class RetornoSucessoRecebimentoDivergenteItauApiV20Bc
    {
        public string codigo_tipo_autorizacao { get; set; }
        public string codigo_tipo_recebimento { get; set; }
        public string percentual_minimo { get; set; }
        public string percentual_maximo { get; set; }
    }

    /// <summary>
    /// One installment of the registration result. Unlike DadosIndividuaisBoleto, valor_titulo is a
    /// string, and it carries an individual id and a list of billing messages.
    /// </summary>
    public class RetornoSucessoDadoIndividualBoletoItauApiV20Bc
    {
        public string id_boleto_individual { get; set; }
        public string numero_nosso_numero { get; set; }
        public string dac_titulo { get; set; }
        public string data_vencimento { get; set; }
        public string valor_titulo { get; set; }
        public string texto_seu_numero { get; set; }
        public string codigo_barras { get; set; }
        public string numero_linha_digitavel { get; set; }
        public string data_limite_pagamento { get; set; }
        public List<string> lista_mensagens_cobranca { get; set; }
    }

    /// <summary>
    /// QR code data kept exactly as received; base64 holds Base64 text that is not decoded here.
    /// </summary>
    public class RetornoSucessoDadosQrCodeItauApiV20Bc
    {
        public string chave { get; set; }
        public string txid { get; set; }
        public string id_location { get; set; }
        public string location { get; set; }
        public string emv { get; set; }
        public string base64 { get; set; }
        public string tipo_cobranca { get; set; }
    }
}
