/*
 * Carries one credit card receipt line of an incoming payment: capture method, card and
 * installment data, amounts and user-defined fields. It has no mapping attributes, so its values
 * are set by callers.
 */
#region

using System;
using System.Collections.Generic;
#endregion

namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    public class ContaReceberCartao
    {
        public ContaReceberCartao()
        {
            // Starts user fields empty so callers can add entries at once.
            this.CamposDeUsuario = new Dictionary<string, object>();
        }

        public int LinhaId { get; set; }
        public string ContaContabil { get; set; }
        public string CreditAcct { get; set; }
        /// <summary>
        /// Typed by TipoRecebimentoCartaoEnum, the same enum wrapped by TipoRecebimentoCartao.
        /// </summary>
        public TipoRecebimentoCartaoEnum MeioCaptura { get; set; }

        public int CartaoId { get; set; }

        public string Comprovante { get; set; }

        public int MeioDePagamentoId { get; set; }
        public DateTime ValidadeCartao { get; set; }
        public string NumeroDoCartao { get; set; }

        /// <summary>
        /// Parcelas is the installment count and Parcela is a single installment number.
        /// </summary>
        public int Parcelas { get; set; }
        public int Parcela { get; set; }

        public DateTime VecimentoParcela1 { get; set; }

        public string NumeroNsu { get; set; }

        public decimal ValorRecebido { get; set; }

        /// <summary>
        /// The first installment amount is kept apart from the amount shared by the remaining
        /// installments.
        /// </summary>
        public decimal ValorParcela1 { get; set; }
        public decimal ValorDemaisParcelas { get; set; }

        public bool GerarComprovantes { get; set; }

        public DateTime DataTransacao { get; set; }

        public Dictionary<string, object> CamposDeUsuario { get; set; }
    }
}
