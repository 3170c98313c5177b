/*
 * Reads and writes SAP bank-statement lines. Reads run through linq2db on the logged company's
 * database. Writes are Service Layer requests on the BankPages entity: a dictionary is POSTed as
 * the new line and its sequence is read from the answer, and DELETE is used with the
 * account-and-sequence key. Each request is awaited synchronously with Wait, so a failed request
 * surfaces as an exception from Wait.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ExtratosBancarios;

/// <summary>
/// The bank-statement lines of SAP (OBNK): read from the logged-in company database, added and
/// removed through the Service Layer "BankPages" entity (keyed by account and sequence).
/// </summary>
public class TodosOsSboExtratoBancarioSl : Repositorio<ExtratoBancario>, ITodosOsSboExtratoBancario
{
    /// <summary>
    /// Histories longer than this are cut to their first 254 characters before the POST.
    /// </summary>
    private const int LimiteDoHistorico = 254;

    private readonly IEmpresaLogada _empresaLogada;
    private readonly IServiceLayerApi _serviceLayerApi;

    public TodosOsSboExtratoBancarioSl(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, IServiceLayerApi serviceLayerApi,
        MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _serviceLayerApi = serviceLayerApi;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

    public List<ExtratoBancario> ObterPor(List<int> codigosDosExtratos, List<string> contasContabeis)
    {
        return ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(x => codigosDosExtratos.Contains(x.Sequencia) && contasContabeis.Contains(x.ContaCodigo))
            .ToList());
    }

    public ExtratoBancario ObterPor(int sequencia, string contaContabil)
    {
        return ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .FirstOrDefault(x => x.Sequencia == sequencia && x.ContaCodigo == contaContabil));
    }

    /// <summary>
    /// Adds the line and returns the sequence SAP gives it (the answer's BankCode). The memo is cut to the length SAP keeps
    /// and left out when there is none.
    /// </summary>
    public int Incluir(ExtratoBancario extratoBancario)
    {
        // Dictionary keys are the Service Layer property names; only the due date is turned into
        // text, the amounts go as numbers.
        var extratoSl = new Dictionary<string, object>
        {
            ["AccountCode"] = extratoBancario.ContaCodigo,
            ["Reference"] = extratoBancario.Referencia,
            ["ExternalCode"] = extratoBancario.CodigoExterno,
            ["DueDate"] = extratoBancario.Vencimento.ToString("yyyy-MM-dd"),
            ["StatementNumber"] = extratoBancario.CodigoExtrato,
            ["InvoiceNumberEx"] = extratoBancario.Documento,
            ["DebitAmount"] = extratoBancario.ValorDebito,
            ["CreditAmount"] = extratoBancario.ValorCredito
        };
        // Memo is added only for a non-empty history, so otherwise the key is absent from the
        // body.
        if (!string.IsNullOrEmpty(extratoBancario.Historico))
            extratoSl["Memo"] = extratoBancario.Historico.Length > LimiteDoHistorico
                ? extratoBancario.Historico.Substring(0, LimiteDoHistorico)
                : extratoBancario.Historico;

        // Wait blocks until the POST completes; the sequence stored back on the line is the
        // BankCode of the answer.
        var resultado = _serviceLayerApi.ObterServiceLayer().Request("BankPages").PostAsync<ExtratoBancarioSl>(extratoSl);
        resultado.Wait();
        extratoBancario.Sequencia = resultado.Result.BankCode;
        return extratoBancario.Sequencia;
    }

    public void Apagar(ExtratoBancario extratoBancario)
    {
        // The key sits in the URL, for example account 1.01 and sequence 7 give
        // BankPages(AccountCode='1.01',Sequence=7).
        _serviceLayerApi.ObterServiceLayer()
            .Request($"BankPages(AccountCode='{extratoBancario.ContaCodigo}',Sequence={extratoBancario.Sequencia})")
            .DeleteAsync().Wait();
    }

    /// <summary>
    /// Only BankCode is read from the POST answer; other returned properties are ignored.
    /// </summary>
    private sealed class ExtratoBancarioSl
    {
        public int BankCode { get; set; }
    }
}
