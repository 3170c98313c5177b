/*
 * Reads and writes SAP bank-statement lines. Reads run through linq2db on the logged company's
 * database, filtered by sequence and account. Writes get an ICompany from the transaction control
 * for the connected SAP company and user, then fill, add or remove a BankPages business object. A
 * nonzero DI API return becomes an exception carrying SAP's last error code and description.
 * Incluir has no sequence from the DI API, so it reads the table again after the add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ExtratosBancarios;

/// <summary>
/// The bank-statement lines of SAP (OBNK): read from the logged-in company database, added and
/// removed through the DI API "BankPages" object (keyed by account and sequence).
/// </summary>
public class TodosOsSboExtratoBancario : Repositorio<ExtratoBancario>, ITodosOsSboExtratoBancario
{
    /// <summary>
    /// Histories longer than this are cut; a 300-character history keeps its first 254 characters.
    /// </summary>
    private const int LimiteDoHistorico = 254;

    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsSboExtratoBancario(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, IUsuarioConectado usuarioConectado,
        IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _controleDeTransacao = controleDeTransacao;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

    /// <summary>
    /// The two lists filter independently, not as pairs: sequences [1, 2] with accounts [A, B] also
    /// return A/2 and B/1.
    /// </summary>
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
    /// Adds the line and returns its sequence: the highest of the account once the line is in.
    /// </summary>
    public int Incluir(ExtratoBancario extratoBancario)
    {
        var company = _controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
        var extratoSap = (BankPages)company.GetBusinessObject(BoObjectTypes.oBankPages);
        extratoSap.AccountCode = extratoBancario.ContaCodigo;
        extratoSap.Reference = extratoBancario.Referencia;
        extratoSap.ExternalCode = extratoBancario.CodigoExterno;
        extratoSap.DueDate = extratoBancario.Vencimento;
        extratoSap.StatementNumber = extratoBancario.CodigoExtrato;
        extratoSap.InvoiceNumberEx = extratoBancario.Documento;
        extratoSap.DebitAmount = extratoBancario.ValorDebito;
        extratoSap.CreditAmount = extratoBancario.ValorCredito;
        // A null or empty history leaves Memo untouched on the SAP object.
        if (!string.IsNullOrEmpty(extratoBancario.Historico))
            extratoSap.Memo = extratoBancario.Historico.Length > LimiteDoHistorico
                ? extratoBancario.Historico.Substring(0, LimiteDoHistorico)
                : extratoBancario.Historico;

        // Add returns 0 on success; any other value is read as a failure.
        if (extratoSap.Add() != 0)
            throw new Exception($"{company.GetLastErrorCode()} - {company.GetLastErrorDescription()}");

        // The new sequence is taken as the highest one of the account after the add. If the query
        // finds no row for the account, Max over int? yields null and 0 is stored and returned.
        extratoBancario.Sequencia = ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(x => x.ContaCodigo == extratoBancario.ContaCodigo)
            .Max(x => (int?)x.Sequencia)) ?? 0;
        return extratoBancario.Sequencia;
    }

    public void Apagar(ExtratoBancario extratoBancario)
    {
        var company = _controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
        var extratoSap = (BankPages)company.GetBusinessObject(BoObjectTypes.oBankPages);
        // GetByKey loads the line by account and sequence; when it is not found, nothing is
        // removed and the exception names both keys.
        if (!extratoSap.GetByKey(extratoBancario.ContaCodigo, extratoBancario.Sequencia))
            throw new Exception($"Extrato bancário [{extratoBancario.ContaCodigo} - {extratoBancario.Sequencia}] não encontrado no SAP");
        if (extratoSap.Remove() != 0)
            throw new Exception($"{company.GetLastErrorCode()} - {company.GetLastErrorDescription()}");
    }
}
