/*
 * Plain data holder with no behaviour for one online boleto payment. It carries the boleto,
 * contract and partner identifiers, due date and amount, together with the error message, the
 * protocol and the raw JSON exchanged with the payment API.
 */
using System;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline;

public class PagamentoExcessao
{
    public int ChaveDoBoleto { get; set; }
    public int TecId { get; set; }
    public string NrTransferencia { get; set; }
    public int ContratoId { get; set; }
    public int Status { get; set; }
    public int Situacao { get; set; }
    public string ParceiroCodigo { get; set; }
    public string ParceiroNome { get; set; }
    public DateTime Vencimento { get; set; }
    public decimal ValorDocumento { get; set; }
    public string MensagemErro { get; set; }
    public string ProtocoloPagamentoOnline { get; set; }
    /// <summary>
    /// Request and response bodies are kept as unparsed strings, exactly as sent and received.
    /// </summary>
    public string JsonEnviadoNaApi { get; set; }
    public string JsonRetornoApi { get; set; }
}
