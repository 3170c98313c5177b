/*
 * Holds the shape of a Santander billing webhook notification. It has two fixed uppercase strings,
 * a payload class with payer, beneficiary and boleto fields, and a Pix entry class held in the
 * payload as a list. The classes hold data only and contain no logic.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Santander
{
    public class FuncoesWebHookSantanderCobranca
    {
        /// <summary>
        /// Uppercase literals, so comparing against them with == is case-sensitive.
        /// </summary>
        public const string Pagamento = "PAGAMENTO";
        public const string Estorno = "ESTORNO";
    }
    public class RetornoSantanderWebHookCobranca
    {
        public string message { get; set; }
        public string function { get; set; }
        public string paymentType { get; set; }
        /// <summary>
        /// Dates in this class stay as unparsed strings, while the Pix horario is a DateTime.
        /// </summary>
        public string issueDate { get; set; }
        public string paymentDate { get; set; }
        public string bankCode { get; set; }
        public string paymentChannel { get; set; }
        public string paymentKind { get; set; }
        public string covenant { get; set; }
        public string typeOfPersonAgreement { get; set; }
        public string agreementDocument { get; set; }
        public string bankNumber { get; set; }
        public string clientNumber { get; set; }
        public string participantCode { get; set; }
        public string txId { get; set; }
        public string payerDocumentType { get; set; }
        public string payerDocumentNumber { get; set; }
        public string payerName { get; set; }
        public string finalBeneficiaryrDocumentType { get; set; }
        public string finalBeneficiaryDocumentNumber { get; set; }
        public string finalBeneficiaryName { get; set; }
        public string dueDate { get; set; }
        /// <summary>
        /// Amounts are decimal, so cents add up without binary floating-point rounding.
        /// </summary>
        public decimal nominalValue { get; set; }
        public decimal payedValue { get; set; }
        public decimal interestValue { get; set; }
        public decimal fine { get; set; }
        public decimal deductionValue { get; set; }
        public decimal rebateValue { get; set; }
        public decimal iofValue { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null unless something fills it.
        /// </summary>
        public List<RetornoSantanderWebHookCobrancaPix> pix { get; set; }
    }
    public class RetornoSantanderWebHookCobrancaPix
    {
        public string endToEndId { get; set; }
        public string txid { get; set; }
        public decimal valor { get; set; }
        public DateTime horario { get; set; }
    }

}
