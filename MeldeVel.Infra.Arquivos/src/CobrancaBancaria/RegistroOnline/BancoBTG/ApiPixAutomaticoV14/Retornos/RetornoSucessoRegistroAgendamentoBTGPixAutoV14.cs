namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixAutomaticoV14.Retornos;

// Class containing recurring payment scheduling information
public class RetornoSucessoRegistroAgendamentoBTGPixAutoV14
{
    // Unique identifier for the recurring payment scheduling request
    public string id { get; set; }

    // Identifier of the recurring payment authorization to which the scheduling belongs
    public string authorizationId { get; set; }

    // Date when the recurrence request was created
    public string createdAt { get; set; }

    // Installment number to which the recurring payment is related
    public string installmentNumber { get; set; }

    // Date when the recurring payment should occur
    public string scheduledDate { get; set; }

    // Amount to be deducted for the recurring payment of the installment
    public string amount { get; set; }

    // Relevant additional information about the recurring payment of the installment
    public string additionalInformation { get; set; }

    // Date of the last update made
    public string updatedAt { get; set; }

    // Status of the recurring payment scheduling request
    public string status { get; set; }

    // Information about the start of the validity period for the recurring payment installment
    public string periodInitialDate { get; set; }

    // Information about the end of the validity period for the recurring payment installment
    public string periodFinalDate { get; set; }

    // Information about the recipient of the recurring payment
    public PayeeRecorrenciaPix payee { get; set; }

    // Origin of the recurring payment
    public string origin { get; set; }

    // Date when the recurring payment was canceled
    public string canceledAt { get; set; }

    // Reason code for canceling the recurring payment
    public string cancellationCode { get; set; }

    // Reason description for canceling the recurring payment
    public string cancellationDescription { get; set; }

    // Date when the recurring payment was settled
    public string settledAt { get; set; }

    // Date when the recurring payment was confirmed by the debtor
    public string paidAt { get; set; }

    // Date when the recurring payment was rejected
    public string rejectedAt { get; set; }

    // Reason code for rejecting the recurring payment
    public string rejectionCode { get; set; }

    // Reason description for rejecting the recurring payment
    public string rejectionDescription { get; set; }
}
