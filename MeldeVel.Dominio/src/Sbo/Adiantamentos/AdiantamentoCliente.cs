using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Adiantamentos
{
    /// <summary>
    /// This type has no table mapping. CamposDeUsuario holds user-field values keyed by field name.
    /// </summary>
    public class AdiantamentoCliente
    {
        public AdiantamentoCliente()
        {
            // The dictionary is created here so user-field writes do not need a null check;
            // assigning null later undoes this.
            CamposDeUsuario = new Dictionary<string, object>();
        }

        /// <summary>
        /// Id da filial relacionada ao Entrada de nota
        /// </summary>
        public int FilialId { get; set; }
        /// <summary>
        /// Codigo do parceiro
        /// </summary>
        public string ParceiroCodigo { get; set; }
        /// <summary>
        /// Nome do parceiro
        /// </summary>
        public string ParceiroNome { get; set; }
        /// <summary>
        /// Data do documento
        /// </summary>
        public DateTime DataDocumento { get; set; }
        /// <summary>
        /// Data de lançamento
        /// </summary>
        public DateTime DataLancamento { get; set; }
        /// <summary>
        /// Data de vencimento
        /// </summary>
        public DateTime DataVencimento { get; set; }
        /// <summary>
        /// Id da conta contábil
        /// </summary>
        public string ContaContabil { get; set; }
        /// <summary>
        /// Codigo do item
        /// </summary>
        public string ItemCodigo { get; set; }
        /// <summary>
        /// Valor referente ao pagamento
        /// </summary>
        public decimal ValorPago { get; set; }
        /// <summary>
        /// Dicionario com os campos de usuários dentro do documento
        /// </summary>
        public Dictionary<string, object> CamposDeUsuario { get; set; }
        /// <summary>
        /// Codigo da forma de pagamento
        /// </summary>
        public string FormaDePagamento { get; set; }
        /// <summary>
        /// Comantiros relacionados ao documento
        /// </summary>
        public string Comentarios { get; set; }
        /// <summary>
        /// Referente ao Id do documento caso não vai criar o documento
        /// </summary>
        public int DocumentoId { get; set; }
        /// <summary>
        /// Referente ao tipo do documento caso não vai criar o documento
        /// </summary>
        public int TipoDocumento { get; set; }
    }
}
