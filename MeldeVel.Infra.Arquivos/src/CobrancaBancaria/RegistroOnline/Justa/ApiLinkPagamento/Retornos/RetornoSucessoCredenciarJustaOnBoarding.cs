/*
 * Receives the reply to a merchant onboarding call to Justa: the merchant's identity and limits,
 * with its address, owner, bank account and plans as nested objects. All scalar fields are
 * strings, so dates and limits need parsing before use.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento.Retornos
{
    public class RetornoSucessoCredenciarJustaOnBoarding
    {
        public string integratorId { get; set; }
        public string tradeName { get; set; }
        public string aliasName { get; set; }
        public string corporateName { get; set; }
        public string legalDocument { get; set; }
        public string businessActivityId { get; set; }
        public string type { get; set; }
        /// <summary>
        /// The constitution date is kept as the raw text of the reply.
        /// </summary>
        public string constitutionDate { get; set; }
        public AddressJustaOnBoarding address { get; set; }
        public OwnerJustaOnBoarding owner { get; set; }
        public AccountBankJustaOnBoarding accountBank { get; set; }
        public string cnae { get; set; }
        /// <summary>
        /// The three limits arrive as text and must be parsed before any check against amounts.
        /// </summary>
        public string globalLimitWeb { get; set; }
        public string dailyLimitWeb { get; set; }
        public string transactionLimitWeb { get; set; }
        /// <summary>
        /// A merchant can have several plans, each given by id and type.
        /// </summary>
        public List<PlansJustaOnBoarding> plans { get; set; }
        /// <summary>
        /// The id assigned to the merchant comes back with the reply.
        /// </summary>
        public string id { get; set; }
    }

    /// <summary>
    /// Holds the merchant's address, with the city and state given by name.
    /// </summary>
    public class AddressJustaOnBoarding
    {
        public string street { get; set; }
        public string number { get; set; }
        public string postalCode { get; set; }
        public string district { get; set; }
        public string cityName { get; set; }
        public string stateName { get; set; }
        public string complement { get; set; }
    }

    /// <summary>
    /// Holds the merchant's owner, with separate phone, cellphone and whatsapp numbers.
    /// </summary>
    public class OwnerJustaOnBoarding
    {
        public string name { get; set; }
        public string email { get; set; }
        public string legalDocument { get; set; }
        public string cellphone { get; set; }
        public string birthdate { get; set; }
        public string phone { get; set; }
        public string rg { get; set; }
        public string whatsapp { get; set; }
    }

    /// <summary>
    /// Holds the account that receives the merchant's funds; both bankId and bankCode are present
    /// and kept apart.
    /// </summary>
    public class AccountBankJustaOnBoarding
    {
        public string bankId { get; set; }
        public string agency { get; set; }
        public string number { get; set; }
        public string dv { get; set; }
        public string ownerName { get; set; }
        public string type { get; set; }
        public string legalDocument { get; set; }
        public string operation { get; set; }
        public string bankCode { get; set; }
    }

    public class PlansJustaOnBoarding
    {
        public string id { get; set; }
        public string type { get; set; }
    }
}
