/*
 * Holds one payment record from a SisPag V10 response. It carries the payee, the bank data, the
 * amount, the batch and entry numbers, the status and the rejection reasons.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau.SisPagV10.Retornos
{
    public class DadosPagamentoSisPagV10
    {
        public string id_pagamento { get; set; }
        public string cod_tipo_pessoa { get; set; }
        public string cpf_cnpj_favorecido { get; set; }
        public string cod_banco_favorecido { get; set; }
        public string nome_banco_favorecido { get; set; }
        public string numero_agencia_favorecido { get; set; }
        public string numero_conta_favorecido { get; set; }
        public string nome_favorecido { get; set; }
        /// <summary>
        /// Typed as decimal, unlike the identifiers around it, which are all strings, so the amount
        /// must arrive as a number.
        /// </summary>
        public decimal valor_pagamento { get; set; }
        public string numero_lote { get; set; }
        public string numero_lancamento { get; set; }
        public string referencia_empresa { get; set; }
        /// <summary>
        /// Typed as DateTime here, while HistoricoPagamentoSisPagItauV10 keeps its date as a plain
        /// string.
        /// </summary>
        public DateTime data_pagamento { get; set; }
        public string status { get; set; }
        public string descricao_pagamento { get; set; }
        public string identificacao_comprovante { get; set; }
        public string codigo_isbp { get; set; }
        public string descricao_finalidade { get; set; }
        public string modalidade_pagto { get; set; }
        public string tipo_pagamento { get; set; }
        public string indicador_motivo { get; set; }
        /// <summary>
        /// Each dados_* block is typed as object, so its nested structure stays untyped and callers
        /// must cast or reserialize it to read its fields.
        /// </summary>
        public object dados_ted { get; set; }
        public object dados_doc { get; set; }
        public object dados_darf { get; set; }
        public object dados_cheque { get; set; }
        public object dados_op { get; set; }
        public object dados_gps { get; set; }
        public object dados_iptu_inss { get; set; }
        public object dados_gare_icms_sp { get; set; }
        public object dados_gare_icms_sp_importacao { get; set; }
        public object dados_gnre_icms_sp_importacao { get; set; }
        public object dados_ipva { get; set; }
        public object dados_fgts { get; set; }
        public object dados_dpvat { get; set; }
        public object dados_licenciamento { get; set; }
        public object dados_multa { get; set; }
        public object dados_trib_cod_barras { get; set; }
        /// <summary>
        /// Not initialized here, so it is null unless the deserializer fills it; check before
        /// iterating.
        /// </summary>
        public List<MotivoRejeicaoSisPagItauV10> motivo_rejeicao { get; set; }
    }
}
