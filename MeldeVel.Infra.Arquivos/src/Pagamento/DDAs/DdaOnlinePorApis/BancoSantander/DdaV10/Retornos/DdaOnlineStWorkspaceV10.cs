/*
 * Data holders for a workspace record: its id, type, status, creation time, main and additional
 * debit accounts, tags, description, webhook address and an on/off flag for each payment kind.
 * None of these classes has logic.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BancoSantander.DdaV10.Retornos
{
    public class RetornoSucessoSantanderWorkspaceDdaV10
    {
        public string id { get; set; }
        public string type { get; set; }
        public string status { get; set; }
        public DateTime creationDate { get; set; }
        /// <summary>
        /// The main account and each additional account carry only a branch and a number, both kept
        /// as text, so leading zeros survive.
        /// </summary>
        public MainDebitAccountDda mainDebitAccount { get; set; }
        public List<AdditionalDebitAccountDda> additionalDebitAccounts { get; set; }
        public List<string> tags { get; set; }
        public string description { get; set; }
        public string webhookURL { get; set; }
        public bool pixPaymentsActive { get; set; }
        public bool barCodePaymentsActive { get; set; }
        public bool bankSlipPaymentsActive { get; set; }
        public bool bankSlipAvailableActive { get; set; }
        public bool taxesByFieldPaymentsActive { get; set; }
        public bool vehicleTaxesPaymentsActive { get; set; }
        public bool bankSlipAvailableWebhookActive { get; set; }
    }

    public class AdditionalDebitAccountDda
    {
        public string branch { get; set; }
        public string number { get; set; }
    }

    public class MainDebitAccountDda
    {
        public string branch { get; set; }
        public string number { get; set; }
    }
}
