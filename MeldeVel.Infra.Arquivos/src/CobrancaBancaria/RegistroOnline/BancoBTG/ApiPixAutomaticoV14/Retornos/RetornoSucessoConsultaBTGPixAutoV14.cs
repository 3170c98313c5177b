using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixAutomaticoV14.Retornos;

// Class containing pagination for payment authorization list
public class RetornoSucessoConsultaBTGPixAutoV14
{
    /// <summary>
    /// Authorization payload; the same DataAutorizacaoPix shape is returned for each consulted
    /// authorization.
    /// </summary>
    public DataAutorizacaoPix data { get; set; }
    /// <summary>
    /// Pagination links; previous or next may be null on the first or last page, so check before
    /// following href.
    /// </summary>
    public LinksAutorizacaoPix _links { get; set; }
}

// Class containing information about payment authorization
public class DataAutorizacaoPix
{
    // Unique request identifier
    public string id { get; set; }

    // Date authorization request was created
    public string createdAt { get; set; }

    // Initial date of authorization
    public string initialDate { get; set; }

    // Authorization approval date
    public string approvedAt { get; set; }

    // Authorization cancellation date
    public string canceledAt { get; set; }

    // Cancellation reason code
    public string cancellationCode { get; set; }

    // Cancellation reason description
    public string cancellationDescription { get; set; }

    // Authorization rejection date
    public string rejectedAt { get; set; }

    // Rejection reason code
    public string rejectionCode { get; set; }

    // Rejection reason description
    public string rejectionDescription { get; set; }

    // End date of authorization
    public string finalDate { get; set; }

    // Link to contract and debtor data
    public LinkRecorrenciaPix link { get; set; }

    // Amount per installment
    public string amount { get; set; }

    // Retry policy
    public string retryPolicy { get; set; }

    // Recurring period
    public string period { get; set; }

    // Date authorization data was last updated
    public string updatedAt { get; set; }

    // List of charge requests
    public List<RequestRecorrenciaPix> requests { get; set; }

    // Current status of the recurring payment authorization request
    public string status { get; set; }

    // Total number of installments
    public string totalInstallments { get; set; }

    // Recipient information
    public PayeeRecorrenciaPix payee { get; set; }

    // Debtor details
    public PayerAutorizacaoPix payer { get; set; }

    // Confirmation method and date
    public ActivationRecorrenciaPix activation { get; set; }

    // Origin of the recurring request
    public string origin { get; set; }

    // Location information for the PIX charge
    public LocationRecorrenciaPix location { get; set; }

    // QR Code information for the PIX charge
    public QrCodeInfoRecorrenciaPix qrCodeInfo { get; set; }

    // Identifier of the external system that initiated the PIX Automático authorization
    public string externalId { get; set; }
}

// Class containing debtor details
public class PayerAutorizacaoPix
{
    // Debtor's taxpayer ID
    public string taxId { get; set; }

    // Debtor's person type (individual or corporate)
    public string personType { get; set; }

    // Account details
    public AccountRecorrenciaPix account { get; set; }
}

// Class containing pagination links
public class LinksAutorizacaoPix
{
    // Previous page link
    public LinkHref previous { get; set; }

    // Next page link
    public LinkHref next { get; set; }
}

// Class containing HREF information
public class LinkHref
{
    // URL of the resource
    public string href { get; set; }

    // Type of request method
    public string method { get; set; }

    // Type of return file
    public string type { get; set; }

    // Link description
    public string rel { get; set; }
}
