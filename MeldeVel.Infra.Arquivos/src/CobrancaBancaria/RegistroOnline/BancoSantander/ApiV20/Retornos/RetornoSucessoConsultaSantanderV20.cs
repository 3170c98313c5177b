/*
 * Typed shape of the slip query reply: status and due date as text, plus a list of settlements and
 * a list of write-offs, each null when the reply omits it.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV20.Retornos
{
    /// <summary>
    /// Query reply: status and due date (yyyy-MM-dd) of the slip, its settlements and write-offs.
    /// </summary>
    public class RetornoSucessoConsultaSantanderV20
    {
        public string status { get; set; }
        public string dueDate { get; set; }
        public List<LiquidacaoSantanderV20> settlementData { get; set; }
        public List<BaixaSantanderV20> writeOffData { get; set; }
    }

    public class LiquidacaoSantanderV20
    {
        /// <summary>
        /// These dates are nullable and stay null when the reply has none, unlike the decimal
        /// amounts below, which fall back to 0.
        /// </summary>
        public DateTime? settlementDate { get; set; }
        public DateTime? settlementCreditDate { get; set; }
        public decimal settlementValue { get; set; }
        public decimal interestValue { get; set; }
        public decimal discountValue { get; set; }
        public decimal settlementCreditedValue { get; set; }
    }

    public class BaixaSantanderV20
    {
        public DateTime? writeOffDate { get; set; }
        public string writeOffDescription { get; set; }
    }
}
