/*
 * Success payload of the Itaú boleto registration, read from JSON into classes whose lower-case
 * properties match the response field names. The root holds the beneficiary, the boleto data with
 * its payer and individual installments, and the Pix QR code data. Most amounts, dates and codes
 * are kept as strings exactly as received, so any conversion is left to the caller.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV20.Retornos
{
    public class RetornoSucessoItauApiV20
    {
        /// <summary>
        /// The root type nests itself so one class can be filled whether the response puts its
        /// fields at the top level or wraps them under "data"; callers may need to check both
        /// places.
        /// </summary>
        public RetornoSucessoItauApiV20 data { get; set; }

        public string codigo_canal_operacao { get; set; }
        public string codigo_operador { get; set; }
        public string etapa_processo_boleto { get; set; }

        public RetornoSucessoBeneficiarioItauApiV20 beneficiario { get; set; }

        public RetornoSucessoDadoBoletoItauApiV20 dado_boleto { get; set; }
        public RetornoSucessoDadosQrCodeItauApiV20 dados_qrcode { get; set; }
    }

    public class RetornoSucessoBeneficiarioItauApiV20
    {
        public string id_beneficiario { get; set; }
        public string nome_cobranca { get; set; }

        public RetornoSucessoTipoPessoaItauApiV20 tipo_pessoa { get; set; }

        public RetornoSucessoEnderecoItauApiV20 endereco { get; set; }
    }

    public class RetornoSucessoPagadorItauApiV20
    {
        public RetornoSucessoPessoaItauApiV20 pessoa { get; set; }

        public RetornoSucessoEnderecoItauApiV20 endereco { get; set; }

        /// <summary>
        /// Flags from the response are plain bools, so a field missing from the JSON reads as
        /// false.
        /// </summary>
        public bool pagador_eletronico_DDA { get; set; }
        public bool praca_protesto { get; set; }
    }

    public class RetornoSucessoPessoaItauApiV20
    {
        public string nome_pessoa { get; set; }

        public RetornoSucessoTipoPessoaItauApiV20 tipo_pessoa { get; set; }
    }

    public class RetornoSucessoTipoPessoaItauApiV20
    {
        public string codigo_tipo_pessoa { get; set; }
        public string numero_cadastro_pessoa_fisica { get; set; }
        public string numero_cadastro_nacional_pessoa_juridica { get; set; }
    }

    public class RetornoSucessoEnderecoItauApiV20
    {
        public string nome_logradouro { get; set; }
        public string nome_bairro { get; set; }
        public string nome_cidade { get; set; }
        public string sigla_UF { get; set; }
        public string numero_CEP { get; set; }

        public string numero { get; set; }
        public string complemento { get; set; }
    }


    public class RetornoSucessoDadoBoletoItauApiV20
    {
        public string descricao_instrumento_cobranca { get; set; }
        public string tipo_boleto { get; set; }

        public RetornoSucessoPagadorItauApiV20 pagador { get; set; }

        public string codigo_carteira { get; set; }
        public string codigo_tipo_vencimento { get; set; }
        /// <summary>
        /// Total amount stays as the raw text from the response; no parsing or currency format is
        /// applied here.
        /// </summary>
        public string valor_total_titulo { get; set; }

        /// <summary>
        /// One entry per individual boleto; the barcode, digitable line, our-number and due date
        /// sit in these entries, not on the parent.
        /// </summary>
        public List<RetornoSucessoDadoIndividualBoletoItauApiV20> dados_individuais_boleto { get; set; }

        public string codigo_especie { get; set; }

        public string data_emissao { get; set; }
        public string pagamento_parcial { get; set; }
        public string quantidade_maximo_parcial { get; set; }
        public RetornoSucessoRecebimentoDivergenteItauApiV20 recebimento_divergente { get; set; }

        /// <summary>
        /// The only non-string scalar here besides the payer flags; a missing field becomes false.
        /// </summary>
        public bool desconto_expresso { get; set; }
    }

    public class RetornoSucessoRecebimentoDivergenteItauApiV20
    {
        public string codigo_tipo_autorizacao { get; set; }
        public string codigo_tipo_recebimento { get; set; }
        public string percentual_minimo { get; set; }
        public string percentual_maximo { get; set; }
    }

    public class RetornoSucessoDadoIndividualBoletoItauApiV20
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

        /// <summary>
        /// Free-text charge messages, kept in the order the response lists them.
        /// </summary>
        public List<string> lista_mensagens_cobranca { get; set; }
    }

    public class RetornoSucessoDadosQrCodeItauApiV20
    {
        /// <summary>
        /// Pix data for the BoleCode: "emv" holds the copy-and-paste payload and "base64" the QR
        /// image text, both as received.
        /// </summary>
        public string chave { get; set; }
        public string txid { get; set; }
        public string id_location { get; set; }
        public string location { get; set; }
        public string emv { get; set; }
        public string base64 { get; set; }
    }
}
