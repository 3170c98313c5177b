/*
 * Response shapes for slip queries, slip registration and tokens, with lowercase property names
 * mirroring the JSON keys. Dates, counts and most codes stay strings, so deserialization enforces
 * no format on them. Only amounts, arrears values and discount values are decimal.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiV14.Retornos
{
    /// <summary>
    /// Holds both top-level single-slip fields and paging plus a data list; whichever part the
    /// payload lacks stays null.
    /// </summary>
    public class RetornoSucessoConsultaBTGV14
    {
        public string correlationId { get; set; }
        public string bankSlipId { get; set; }
        public string status { get; set; }
        public string digitableLine { get; set; }
        public string barCode { get; set; }
        public string ourNumber { get; set; }
        public string ourNumberDigit { get; set; }
        /// <summary>
        /// Here pixInfo is a string, while the registration response models it as a PixInfo object.
        /// </summary>
        public string pixInfo { get; set; }

        public Paging paging { get; set; }
        public List<Data> data { get; set; }

        public class Paging
        {
            /// <summary>
            /// Paging numbers are strings and must be parsed before any arithmetic.
            /// </summary>
            public string total { get; set; }
            public string limit { get; set; }
            public string offset { get; set; }
        }


        public class Address
        {
            public string zipCode { get; set; }
            public string city { get; set; }
            public string state { get; set; }
            public string street { get; set; }
            public string number { get; set; }
        }

        public class Payer
        {
            public string name { get; set; }
            public string email { get; set; }
            public string taxId { get; set; }
            public string phoneNumber { get; set; }
            public Address address { get; set; }
        }
        public class Arrears
        {
            /// <summary>
            /// Arrears value is decimal but the Penalty value below is a string, so only arrears is
            /// numeric after deserialization.
            /// </summary>
            public decimal value { get; set; }
            public string type { get; set; }
            public string dueDate { get; set; }
        }
        public class Penalty
        {
            public string value { get; set; }
            public string type { get; set; }
            public string dueDate { get; set; }
        }
        public class Discount
        {
            public decimal value { get; set; }
            public string type { get; set; }
        }
        public class Interest
        {
            public Arrears arrears { get; set; }
            public Penalty penalty { get; set; }
            /// <summary>
            /// Discounts is a list, so one slip can carry several discount entries.
            /// </summary>
            public List<Discount> discounts { get; set; }
        }

        public class Data
        {
            public string bankSlipId { get; set; }
            public string correlationId { get; set; }
            public string createdAt { get; set; }
            public string updatedAt { get; set; }
            public string paidAt { get; set; }
            public string settledAt { get; set; }

            public Payer payer { get; set; }

            public string referenceNumber { get; set; }
            public string digitableLine { get; set; }
            public string barCode { get; set; }
            /// <summary>
            /// amount is the only decimal on Data; its timestamps stay strings.
            /// </summary>
            public decimal amount { get; set; }
            public string status { get; set; }
            public string dueDate { get; set; }

            public Interest interest { get; set; }

            public string ourNumber { get; set; }
        }

    }

    public class RetornoSucessoRegistroBTGV14
    {
        public string correlationId { get; set; }
        public string bankSlipId { get; set; }
        public string status { get; set; }
        public string digitableLine { get; set; }
        public string barCode { get; set; }
        public string ourNumber { get; set; }
        public string ourNumberDigit { get; set; }
        public PixInfo pixInfo { get; set; }
    }

    /// <summary>
    /// Pix data returned with a registered slip: the emv payload, the key and the txId.
    /// </summary>
    public class PixInfo
    {
        public string emv { get; set; }
        public string key { get; set; }
        public string txId { get; set; }
    }

    public class TokenBTGV14
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string scope { get; set; }
        public string id_token { get; set; }
        public string session_id { get; set; }
        /// <summary>
        /// Both session_id and sessionId exist, so either spelling in the payload fills a property.
        /// </summary>
        public string sessionId { get; set; }
        public string token_type { get; set; }
        /// <summary>
        /// expires_in is the token lifetime in seconds, as in OAuth token responses.
        /// </summary>
        public int expires_in { get; set; }
    }
}
