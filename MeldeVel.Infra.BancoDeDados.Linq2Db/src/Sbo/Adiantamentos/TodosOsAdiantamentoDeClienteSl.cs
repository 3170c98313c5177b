/*
 * Adds a customer down-payment invoice with one POST to the Service Layer, sending a dictionary as
 * the body, and takes the DocEntry from the response. Unlike the DI API variant, no incoming
 * payment is created, and the account goes on the document line instead.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.ContasRecebers;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;

/// <summary>
/// The customer down-payment invoices (ODPI) added through the Service Layer "DownPayments" entity:
/// one line of the item for the amount paid, posted to the given account, with the document's
/// user fields; the new DocEntry is returned.
/// </summary>
public class TodosOsAdiantamentoDeClienteSl : ITodosOsAdiantamentoDeCliente
{
    private readonly IServiceLayerApi _serviceLayerApi;
    private readonly ITodosOsContasAReceberDoSap _todosOsContasAReceberDoSap;

    public TodosOsAdiantamentoDeClienteSl(IServiceLayerApi serviceLayerApi, ITodosOsContasAReceberDoSap todosOsContasAReceberDoSap)
    {
        _serviceLayerApi = serviceLayerApi;
        _todosOsContasAReceberDoSap = todosOsContasAReceberDoSap;
    }

    public int Incluir(AdiantamentoCliente adiantamentoCliente, EmpresaLocal empresaLocal = null)
    {
        var adiantamentoSl = new Dictionary<string, object>
        {
            ["CardCode"] = adiantamentoCliente.ParceiroCodigo,
            ["CardName"] = adiantamentoCliente.ParceiroNome,
            ["DocDate"] = adiantamentoCliente.DataDocumento.ToString("yyyy-MM-dd"),
            ["TaxDate"] = adiantamentoCliente.DataLancamento.ToString("yyyy-MM-dd"),
            ["DocDueDate"] = adiantamentoCliente.DataVencimento.ToString("yyyy-MM-dd"),
            ["DownPaymentType"] = "dptInvoice",
            ["BPL_IDAssignedToInvoice"] = adiantamentoCliente.FilialId,
            ["PaymentMethod"] = adiantamentoCliente.FormaDePagamento,
            ["Comments"] = adiantamentoCliente.Comentarios,
            ["DocumentLines"] = new[]
            {
                new
                {
                    ItemCode = adiantamentoCliente.ItemCodigo,
                    Quantity = 1,
                    LineTotal = adiantamentoCliente.ValorPago,
                    AccountCode = adiantamentoCliente.ContaContabil
                }
            }
        };
        // The indexer overwrites, so a user field under the same key as a standard field replaces
        // it.
        foreach (var campo in adiantamentoCliente.CamposDeUsuario)
            adiantamentoSl[campo.Key] = campo.Value;

        var resultado = _serviceLayerApi.ObterServiceLayer().Request("DownPayments").PostAsync<AdiantamentoSl>(adiantamentoSl);
        // Wait blocks until the response arrives, and a failed request surfaces here as an
        // exception. Result then holds the parsed body.
        resultado.Wait();
        adiantamentoCliente.DocumentoId = resultado.Result.DocEntry;
        return adiantamentoCliente.DocumentoId;
    }

    /// <summary>
    /// Receives only DocEntry from the response body; the other returned fields are not read.
    /// </summary>
    private sealed class AdiantamentoSl
    {
        public int DocEntry { get; set; }
    }
}
