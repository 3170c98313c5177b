namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Asa.Cobranca
{
    /// <summary>
    /// Event names sent by the provider in its webhook payloads. Values equal their constant names,
    /// so they can be compared directly with the event field.
    /// </summary>
    public class EventosDeRetornoWebHook
    {
        /// <summary>
        /// Payment events cover the life of a charge: risk analysis, confirmation and receipt,
        /// reversal and chargeback.
        /// </summary>
        public const string PAYMENT_AUTHORIZED = "PAYMENT_AUTHORIZED"; //Pagamento autorizado (somente nas cobranças com cartão de crédito com autorização prévia).
        public const string PAYMENT_AWAITING_RISK_ANALYSIS = "PAYMENT_AWAITING_RISK_ANALYSIS"; //	Pagamento em análise de risco.
        public const string PAYMENT_APPROVED_BY_RISK_ANALYSIS = "PAYMENT_APPROVED_BY_RISK_ANALYSIS"; //	Pagamento aprovado em análise manual.
        public const string PAYMENT_REPROVED_BY_RISK_ANALYSIS = "PAYMENT_REPROVED_BY_RISK_ANALYSIS"; //	Pagamento reprovado em análise manual.
        public const string PAYMENT_CREATED = "PAYMENT_CREATED"; //	Cobrança gerada.
        public const string PAYMENT_UPDATED = "PAYMENT_UPDATED"; //	Cobrança alterada. A mesma é emitida mesmo quando uma parcela de um parcelamento é alterada.
        /// <summary>
        /// Confirmed means paid but with the balance not yet available. Received means the balance
        /// is available. Both describe a payment made, at different stages.
        /// </summary>
        public const string PAYMENT_CONFIRMED = "PAYMENT_CONFIRMED"; //	Cobrança confirmada (pagamento efetuado, porém o saldo ainda não foi disponibilizado na conta).
        public const string PAYMENT_RECEIVED = "PAYMENT_RECEIVED"; //	Cobrança recebida (pagamento efetuado e saldo já disponível na conta).
        /// <summary>
        /// For anticipation, the credit date is the request date, not the payment date.
        /// </summary>
        public const string PAYMENT_ANTICIPATED = "PAYMENT_ANTICIPATED"; //	  Recebimento antecipado de cobrança (A data de crédito será a data em que a antecipação foi solicitada).
        public const string PAYMENT_OVERDUE = "PAYMENT_OVERDUE"; //	  Cobrança vencida (Cobrança cuja data de vencimento é menor que a data atual).
        public const string PAYMENT_DELETED = "PAYMENT_DELETED"; //	  Cobrança removida.
        public const string PAYMENT_RESTORED = "PAYMENT_RESTORED"; //	  Cobrança restaurada. Emitido quando uma cobrança removida é restaurada.
        /// <summary>
        /// Full refund. A partial refund arrives as PAYMENT_PARTIALLY_REFUNDED, where the total
        /// refunded is below the amount paid.
        /// </summary>
        public const string PAYMENT_REFUNDED = "PAYMENT_REFUNDED"; //	  Cobrança estornada (Saldo devolvido ao cliente).
        public const string PAYMENT_REFUND_IN_PROGRESS = "PAYMENT_REFUND_IN_PROGRESS"; //	  Estorno de cobrança em processamento. Quando o pagamento é criado com refundRequestDate informado, esse será o evento disparado até que a data do estorno seja atingida.
        public const string PAYMENT_REFUND_DENIED = "PAYMENT_REFUND_DENIED"; //	Estorno de cobrança negado.
        public const string PAYMENT_RECEIVED_IN_CASH_UNDONE = "PAYMENT_RECEIVED_IN_CASH_UNDONE"; //	  Recebimento em dinheiro desfeito.
        /// <summary>
        /// Chargeback events run from request, to dispute, to awaiting reversal once the dispute
        /// has expired.
        /// </summary>
        public const string PAYMENT_CHARGEBACK_REQUESTED = "PAYMENT_CHARGEBACK_REQUESTED"; //	  Recebido chargeback.
        public const string PAYMENT_CHARGEBACK_DISPUTE = "PAYMENT_CHARGEBACK_DISPUTE"; //	  Em disputa de chargeback (caso sejam apresentados documentos para contestação).
        public const string PAYMENT_AWAITING_CHARGEBACK_REVERSAL = "PAYMENT_AWAITING_CHARGEBACK_REVERSAL"; //	  Disputa vencida, aguardando repasse da adquirente.
        public const string PAYMENT_DUNNING_RECEIVED = "PAYMENT_DUNNING_RECEIVED"; //	Recebimento de recuperação de cobrança PRO disponível na conta (Quando o negativação da cobrança não está habilitada).
        public const string PAYMENT_DUNNING_REQUESTED = "PAYMENT_DUNNING_REQUESTED"; //  Requisitado recebimento de recuperação de cobrança.
        /// <summary>
        /// Viewing events fire only while the charge is still unpaid.
        /// </summary>
        public const string PAYMENT_BANK_SLIP_VIEWED = "PAYMENT_BANK_SLIP_VIEWED"; //  Fatura/Link de pagamento visualizado pelo cliente  (Evento disparado somente caso não esteja recebido).
        public const string PAYMENT_CHECKOUT_VIEWED = "PAYMENT_CHECKOUT_VIEWED"; //  Chekcout visualizado pelo cliente  (Evento disparado somente caso não esteja recebido)
        public const string PAYMENT_CREDIT_CARD_CAPTURE_REFUSED = "PAYMENT_CREDIT_CARD_CAPTURE_REFUSED"; //  Cobrança com as cinco últimas tentativas de pagamento recusadas, o que acarretará na suspensão das assinaturas
        public const string PAYMENT_PARTIALLY_REFUNDED = "PAYMENT_PARTIALLY_REFUNDED"; //  Cobrança parcialmente estornada (total estornado menor que o total do pagamento).
        public const string PAYMENT_SPLIT_CANCELLED = "PAYMENT_SPLIT_CANCELLED"; //  Split da cobrança cancelado pois a cobrança foi recebida em uma conta que não faz parte do split.
        public const string PAYMENT_SPLIT_DIVERGENCE_BLOCK = "PAYMENT_SPLIT_DIVERGENCE_BLOCK"; //  Bloqueio cautelar cobrança.
        public const string PAYMENT_SPLIT_DIVERGENCE_BLOCK_FINISHED = "PAYMENT_SPLIT_DIVERGENCE_BLOCK_FINISHED"; //  Bloqueio cautelar finalizado.
        /// <summary>
        /// Invoice events follow a scheduled invoice through synchronisation, issue and
        /// cancellation.
        /// </summary>
        public const string INVOICE_CREATED = "INVOICE_CREATED"; //  Nota fiscal agendada.
        public const string INVOICE_UPDATED = "INVOICE_UPDATED"; //  Nota fiscal alterada (Enviado quando a nota é alterada no caso de Nota agendada).
        public const string INVOICE_SYNCHRONIZED = "INVOICE_SYNCHRONIZED"; //  Nota fiscal sincronizada com a prefeitura.
        public const string INVOICE_AUTHORIZED = "INVOICE_AUTHORIZED"; //  Nota fiscal emitida.
        public const string INVOICE_PROCESSING_CANCELLATION = "INVOICE_PROCESSING_CANCELLATION"; //  Nota fiscal com cancelamento em processamento.
        public const string INVOICE_CANCELED = "INVOICE_CANCELED"; //  Nota fiscal cancelada.
        public const string INVOICE_CANCELLATION_DENIED = "INVOICE_CANCELLATION_DENIED"; //  Cancelamento de nota fiscal negado
        public const string INVOICE_ERROR = "INVOICE_ERROR"; //  Erro na emissão/cancelamento de nota fiscal.
        /// <summary>
        /// Transfer events follow an outgoing transfer. PENDING can mean either awaiting payee
        /// authorisation (instant payments) or a reversal by the acquirer (debit card).
        /// </summary>
        public const string TRANSFER_CREATED = "TRANSFER_CREATED"; //  Solicitação de transferência criada.
        public const string TRANSFER_PENDING = "TRANSFER_PENDING"; //  Solicitação de transferência pendente autorização do favorecido (Evento válido somente para transferência via PIX) ou em estorno pelo adquirente (Cartão de débito).
        public const string TRANSFER_IN_BANK_PROCESSING = "TRANSFER_IN_BANK_PROCESSING"; //  Transferência sendo processada pelo banco.
        public const string TRANSFER_BLOCKED = "TRANSFER_BLOCKED"; //  Solicitação de transferência bloqueada pois o recebimento está com algum problema (Cadastro incompleto, conta pendente de aprovação, etc).
        public const string TRANSFER_DONE = "TRANSFER_DONE"; //  Transferência realizada (Enviada para o banco).
        public const string TRANSFER_FAILED = "TRANSFER_FAILED"; //  Transferência com falha.
        public const string TRANSFER_CANCELLED = "TRANSFER_CANCELLED"; //  Transferência cancelada.
        /// <summary>
        /// Bill events describe payables, not incoming charges.
        /// </summary>
        public const string BILL_CREATED = "BILL_CREATED"; //  Conta a pagar criada
        public const string BILL_PENDING = "BILL_PENDING"; //  Conta a pagar pendente
        public const string BILL_BANK_PROCESSING = "BILL_BANK_PROCESSING"; //  Conta a pagar sendo processada pelo Banco.
        public const string BILL_PAID = "BILL_PAID"; //  Conta a pagar paga.
        public const string BILL_CANCELLED = "BILL_CANCELLED"; //  Conta a pagar cancelada.
        public const string BILL_FAILED = "BILL_FAILED"; //  Conta a pagar com falha
        public const string BILL_REFUNDED = "BILL_REFUNDED"; //  Conta a pagar estornada. Saldo devolvido na cobrança ou conta retornada por qualquer motivo. (Exemplo BoletoPix)
        /// <summary>
        /// Receivable anticipation events. DEBITED arises from a dispute or a reversal of an
        /// anticipated charge.
        /// </summary>
        public const string RECEIVABLE_ANTICIPATION_CANCELLED = "RECEIVABLE_ANTICIPATION_CANCELLED"; //  Recebível antecipado foi cancelado pelo cliente
        public const string RECEIVABLE_ANTICIPATION_SCHEDULED = "RECEIVABLE_ANTICIPATION_SCHEDULED"; //  Recebível antecipado foi agendado
        public const string RECEIVABLE_ANTICIPATION_PENDING = "RECEIVABLE_ANTICIPATION_PENDING"; //  Antecipação de recebíveis pendente
        public const string RECEIVABLE_ANTICIPATION_CREDITED = "RECEIVABLE_ANTICIPATION_CREDITED"; //  Antecipação de recebíveis creditada.
        public const string RECEIVABLE_ANTICIPATION_DEBITED = "RECEIVABLE_ANTICIPATION_DEBITED"; //  Antecipação de recebíveis debitada, vindo de uma contestação ou estorno de uma cobrança antecipada.
        public const string RECEIVABLE_ANTICIPATION_DENIED = "RECEIVABLE_ANTICIPATION_DENIED"; //  Trâmite de antecipação negado na instituição financeira (Conta a pagar ou cobrança com cartão)
        public const string RECEIVABLE_ANTICIPATION_OVERDUE = "RECEIVABLE_ANTICIPATION_OVERDUE"; //  Débito de antecipação lançado em atraso.
        /// <summary>
        /// Mobile top-up events. CANCELLED returns the balance to the wallet.
        /// </summary>
        public const string MOBILE_PHONE_RECHARGE_PENDING = "MOBILE_PHONE_RECHARGE_PENDING"; //  Recarga de celular pendente, solicitação enviada para a operadora.
        public const string MOBILE_PHONE_RECHARGE_CANCELLED = "MOBILE_PHONE_RECHARGE_CANCELLED"; //  Recarga de celular cancelada, saldo devolvido para a carteira.
        public const string MOBILE_PHONE_RECHARGE_CONFIRMED = "MOBILE_PHONE_RECHARGE_CONFIRMED"; //  Recarga de celular confirmada, operadora informou que o número foi recarregado.
        public const string MOBILE_PHONE_RECHARGE_REFUNDED = "MOBILE_PHONE_RECHARGE_REFUNDED"; //  Recarga de celular estornada.
        /// <summary>
        /// Account status events are grouped by area: bank data, commercial data, documents and
        /// overall approval. Each area has its own approved, awaiting, pending and rejected values.
        /// </summary>
        public const string ACCOUNT_STATUS_BANK_ACCOUNT_INFO_APPROVED = "ACCOUNT_STATUS_BANK_ACCOUNT_INFO_APPROVED"; //  Dados bancários aprovados.
        public const string ACCOUNT_STATUS_BANK_ACCOUNT_INFO_AWAITING_APPROVAL = "ACCOUNT_STATUS_BANK_ACCOUNT_INFO_AWAITING_APPROVAL"; //  Aguardando aprovação dos dados bancários.
        public const string ACCOUNT_STATUS_BANK_ACCOUNT_INFO_PENDING = "ACCOUNT_STATUS_BANK_ACCOUNT_INFO_PENDING"; //  Dados bancários pendentes.
        public const string ACCOUNT_STATUS_BANK_ACCOUNT_INFO_REJECTED = "ACCOUNT_STATUS_BANK_ACCOUNT_INFO_REJECTED"; //  Dados bancários recusados.
        public const string ACCOUNT_STATUS_COMMERCIAL_INFO_APPROVED = "ACCOUNT_STATUS_COMMERCIAL_INFO_APPROVED"; //  Dados comerciais aprovados.
        public const string ACCOUNT_STATUS_COMMERCIAL_INFO_AWAITING_APPROVAL = "ACCOUNT_STATUS_COMMERCIAL_INFO_AWAITING_APPROVAL"; //  Aguardando aprovação dos dados comerciais.
        public const string ACCOUNT_STATUS_COMMERCIAL_INFO_EXPIRED = "ACCOUNT_STATUS_COMMERCIAL_INFO_EXPIRED"; //  Dados comerciais expirados.
        public const string ACCOUNT_STATUS_COMMERCIAL_INFO_EXPIRING_SOON = "ACCOUNT_STATUS_COMMERCIAL_INFO_EXPIRING_SOON"; //  Dados comerciais com vencimento próximo.
        public const string ACCOUNT_STATUS_COMMERCIAL_INFO_PENDING = "ACCOUNT_STATUS_COMMERCIAL_INFO_PENDING"; //  Dados comerciais pendentes.
        public const string ACCOUNT_STATUS_COMMERCIAL_INFO_REJECTED = "ACCOUNT_STATUS_COMMERCIAL_INFO_REJECTED"; //  Dados comerciais recusados.
        public const string ACCOUNT_STATUS_DOCUMENT_APPROVED = "ACCOUNT_STATUS_DOCUMENT_APPROVED"; //  Documentação aprovada.
        public const string ACCOUNT_STATUS_DOCUMENT_AWAITING_APPROVAL = "ACCOUNT_STATUS_DOCUMENT_AWAITING_APPROVAL"; //  Aguardando aprovação dos documentos.
        public const string ACCOUNT_STATUS_DOCUMENT_PENDING = "ACCOUNT_STATUS_DOCUMENT_PENDING"; //  Documentação pendente.
        public const string ACCOUNT_STATUS_DOCUMENT_REJECTED = "ACCOUNT_STATUS_DOCUMENT_REJECTED"; //  Documentação recusada.
        public const string ACCOUNT_STATUS_GENERAL_APPROVAL_APPROVED = "ACCOUNT_STATUS_GENERAL_APPROVAL_APPROVED"; //  Dados da conta aprovados.
        public const string ACCOUNT_STATUS_GENERAL_APPROVAL_AWAITING_APPROVAL = "ACCOUNT_STATUS_GENERAL_APPROVAL_AWAITING_APPROVAL"; //  Aguardando aprovação dos dados da conta.
        public const string ACCOUNT_STATUS_GENERAL_APPROVAL_PENDING = "ACCOUNT_STATUS_GENERAL_APPROVAL_PENDING"; //  Dados da conta pendentes.
        public const string ACCOUNT_STATUS_GENERAL_APPROVAL_REJECTED = "ACCOUNT_STATUS_GENERAL_APPROVAL_REJECTED"; //  Dados da conta recusados.  
        /// <summary>
        /// Subscription events. SPLIT_DISABLED fires when a generated charge is received by an
        /// account outside the split.
        /// </summary>
        public const string SUBSCRIPTION_CREATED = "SUBSCRIPTION_CREATED"; //  Assinatura criada.
        public const string SUBSCRIPTION_UPDATED = "SUBSCRIPTION_UPDATED"; //  Assinatura alterada.
        public const string SUBSCRIPTION_INACTIVATED = "SUBSCRIPTION_INACTIVATED"; //  Assinatura inativada.
        public const string SUBSCRIPTION_DELETED = "SUBSCRIPTION_DELETED"; //  Assinatura removida.
        public const string SUBSCRIPTION_SPLIT_DISABLED = "SUBSCRIPTION_SPLIT_DISABLED"; //  Assinatura desabilitada, a assinatura será desabilitada quando alguma das cobranças geradas a partir da mesma forem recebidas por uma conta que não faça parte do split
        public const string SUBSCRIPTION_SPLIT_DIVERGENCE_BLOCK = "SUBSCRIPTION_SPLIT_DIVERGENCE_BLOCK"; //  Bloqueio cautelar assinatura.
        public const string SUBSCRIPTION_SPLIT_DIVERGENCE_BLOCK_FINISHED = "SUBSCRIPTION_SPLIT_DIVERGENCE_BLOCK_FINISHED"; //  Bloqueio cautelar assinatura finalizado
        /// <summary>
        /// Checkout events cover creation, cancellation, expiry and payment.
        /// </summary>
        public const string CHECKOUT_CREATED = "CHECKOUT_CREATED"; //  Checkout criado
        public const string CHECKOUT_CANCELED = "CHECKOUT_CANCELED"; //  Checkout cancelado
        public const string CHECKOUT_EXPIRED = "CHECKOUT_EXPIRED"; //  Checkout expirado
        public const string CHECKOUT_PAID = "CHECKOUT_PAID"; //  Checkout pago 
    }
}
