using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixAutomaticoV14.Retornos;

// Class containing a response for a successful PIX automático registration
public class RetornoSucessoRegistroBTGPixAutoV14
{
    // Unique identifier for the recurring payment authorization request
    public string authorizationId { get; set; }

    // Date when the recurring payment authorization request was created
    public string createdAt { get; set; }

    // Initial date of the recurring payment authorization
    public string initialDate { get; set; }

    // Final date of the recurring payment authorization
    public string finalDate { get; set; }

    // Information about the merchant and debtor for the recurring payment analysis
    public LinkRecorrenciaPix link { get; set; }

    // Amount of each installment of the recurring payment
    public string amount { get; set; }

    // Retry policy for the recurring payment analysis
    public string retryPolicy { get; set; }

    // Description of the recurring payment periodicity
    public string period { get; set; }

    // Date when the recurring payment authorization data was last updated
    public string updatedAt { get; set; }

    // List of charge requests
    public List<RequestRecorrenciaPix> requests { get; set; }

    // Current status of the recurring payment authorization request
    public string status { get; set; }

    // Total number of installments in the recurring payment
    public string totalInstallments { get; set; }

    // Information about the recipient of the recurring payment
    public PayeeRecorrenciaPix payee { get; set; }

    // Information about how the recurring payment was confirmed
    public ActivationRecorrenciaPix activation { get; set; }

    // Origin of the recurring payment analysis
    public string origin { get; set; }

    // Information about the location of the recurring payment
    public LocationRecorrenciaPix location { get; set; }

    // Information about the QR Code generated for the recurring payment
    public QrCodeInfoRecorrenciaPix qrCodeInfo { get; set; }
}

// Class related to the merchant and debtor involved in the recurring payment analysis
public class LinkRecorrenciaPix
{
    // Reference to the recurring payment contract
    public string contract { get; set; }

    // Description of the recurring payment
    public string description { get; set; }

    // Details of the debtor involved in the recurring payment
    public DebtorRecorrenciaPix debtor { get; set; }
}

// Class containing the details of the debtor involved in the recurring payment
public class DebtorRecorrenciaPix
{
    // Taxpayer ID of the debtor
    public string taxId { get; set; }

    // Name of the debtor
    public string name { get; set; }

    // Type of person for the debtor (individual or corporate)
    public string personType { get; set; }
}

// Class containing the requests for collections in recurring payment transactions
public class RequestRecorrenciaPix
{
    // Unique identifier for the recurring payment request
    public string requestId { get; set; }

    // Authorization that enables the recurring charges
    public string authorizationId { get; set; }

    // Date when the recurring payment request was created
    public string createdAt { get; set; }

    // Expiration date for the recurring payment request
    public string expirationDate { get; set; }

    // Source of the recurring payment request (PAYEE or PAYER)
    public string origin { get; set; }

    // Details of the recipient of the recurring payment request
    public RecipientRecorrenciaPix recipient { get; set; }

    // Status of the recurring payment request
    public string status { get; set; }
}

// Class containing details of the debtor involved in the recurring payment request
public class RecipientRecorrenciaPix
{
    // Taxpayer ID of the debtor
    public string taxId { get; set; }

    // Name of the debtor
    public string name { get; set; }

    // Type of person for the debtor (individual or corporate)
    public string personType { get; set; }

    // Account details of the debtor
    public AccountRecorrenciaPix account { get; set; }
}

// Class describing the debtor's account details
public class AccountRecorrenciaPix
{
    // Institutional Payment System number of the participant
    public string ispbParticipant { get; set; }

    // Account number
    public string number { get; set; }

    // Branch number
    public string branch { get; set; }
}

// Class representing the recipient involved in the recurring payment analysis
public class PayeeRecorrenciaPix
{
    // Name of the recipient
    public string name { get; set; }

    // Type of person for the recipient (individual or corporate)
    public string personType { get; set; }

    // Taxpayer ID of the recipient
    public string taxId { get; set; }

    // Account details of the recipient
    public PayeeAccountRecorrenciaPix account { get; set; }
}

// Class representing the details of the recipient's account
public class PayeeAccountRecorrenciaPix
{
    // Account number
    public string number { get; set; }

    // Branch number
    public string branch { get; set; }
}

// Class describing how the recurring payment was confirmed
public class ActivationRecorrenciaPix
{
    // Type of journey used by the client to confirm the payment
    public string journeyType { get; set; }

    // Transaction identifier for the recurring payment confirmation via personal session
    public string txId { get; set; }
}

// Class describing the location information of the recurring payment
public class LocationRecorrenciaPix
{
    // Identifier of the location
    public string locationId { get; set; }

    // Taxpayer ID of the person receiving the payment
    public string payeeTaxId { get; set; }

    // Indicates the type of charge
    public string typeCob { get; set; }

    // Date when the record was created
    public string createdAt { get; set; }

    // Description of the object being informed
    public string description { get; set; }
}

// Class describing the QR code information of the recurring payment
public class QrCodeInfoRecorrenciaPix
{
    // QR Code in EMV format (Tag-Length-Value)
    public string emv { get; set; }

    // Type of journey used by the client to trigger the QR Code
    public string journeyType { get; set; }
}
