/*
 * Reads journal drafts and their lines through the base repository on the connected SAP company's
 * database, and adds new drafts through the DI API JournalVouchers object. Because Add returns no
 * batch number, Incluir finds it afterwards by querying for open drafts that hold the first line's
 * account and references. The overload taking four strings is the shared lookup that both this
 * class and its Service Layer subclass use for that step.
 */
using SAPbobsCOM;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;

/// <summary>
/// Repository for journal drafts (OBTF/BTF1). Reads go through linq2db on the connected company's
/// database; drafts are created through the DI API JournalVouchers object inside a transaction scope.
/// </summary>
public class TodosOsPreLancamentoContabilSap : Repositorio<Dominio.Sbo.PreLancamentoContabil.PreLancamentoContabil>, ITodosOsPreLancamentoContabilSap
{
    /// <summary>
    /// Incluir only looks for batches in this status after adding.
    /// </summary>
    private const string StatusAberto = "O";
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IControleDeTransacao _controleDeTransacao;
    private readonly IUsuarioConectado _usuarioConectado;

    public TodosOsPreLancamentoContabilSap(IEmpresaDoSapConectada empresaDoSapConectada, IControleDeTransacao controleDeTransacao,
        IUsuarioConectado usuarioConectado, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaDoSapConectada = empresaDoSapConectada;
        _controleDeTransacao = controleDeTransacao;
        _usuarioConectado = usuarioConectado;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    { }

    public Dominio.Sbo.PreLancamentoContabil.PreLancamentoContabil ObterPor(int numeroDoLote) =>
        ObterSimplesPor(_empresaDoSapConectada.CompanyDb, p => p.NumeroLote == numeroDoLote);

    public List<Dominio.Sbo.PreLancamentoContabil.PreLancamentoContabil> ObterPor(string referencia1, string referencia3) =>
        ObterPor(_empresaDoSapConectada.CompanyDb, p => p.Ref1Lancamento == referencia1 && p.Ref3Lancamento == referencia3);

    /// <summary>
    /// Returns the lines posted to one account within drafts that match both references and the
    /// status.
    /// </summary>
    public List<PreLancamentoContabilLinha> ObterPor(string contaContabil, string referencia1, string referencia3, string status)
    {
        return Executar(_empresaDoSapConectada.CompanyDb, db =>
        {
            // Header and line are joined on the batch number, and the line's Referencia1 must
            // equal the header's Ref1 as well as the account matching.
            var resultado =
                from lanc in ObterTabela<Dominio.Sbo.PreLancamentoContabil.PreLancamentoContabil>(db)
                join linha in ObterTabela<PreLancamentoContabilLinha>(db) on lanc.NumeroLote equals linha.NumeroLote
                where lanc.Ref1Lancamento == referencia1
                      && lanc.Ref3Lancamento == referencia3
                      && lanc.Status == status
                      && linha.Referencia1 == lanc.Ref1Lancamento
                      && linha.ContaContabil == contaContabil
                select linha;

            return resultado.ToList();
        });
    }

    /// <summary>
    /// Adds the draft and returns the highest open batch holding its first line (0 when none is
    /// found, or when the draft has no lines and nothing is sent).
    /// </summary>
    public virtual int Incluir(Dominio.Sbo.PreLancamentoContabil.PreLancamentoContabil preLancamentoContabil)
    {
        using (var controleDeTransacao = _controleDeTransacao.Crie())
        {
            var company = controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);

            // The object is checked before any field is touched, so a failed cast throws without
            // sending anything.
            if (!(company.GetBusinessObject(BoObjectTypes.oJournalVouchers) is JournalVouchers objetoSap))
                throw new Exception("Não foi possivel criar uma instancia do Pré-Lançamento contábil do SAP");

            // Returning here leaves the scope without Complete and skips the batch lookup below,
            // so First never runs on an empty list.
            if (!preLancamentoContabil.Linhas.Any())
                return 0;

            var lancamento = objetoSap.JournalEntries;
            lancamento.Reference = preLancamentoContabil.Referencia;
            lancamento.DueDate = preLancamentoContabil.DataVencimento;
            lancamento.TaxDate = preLancamentoContabil.DataLancamento;
            lancamento.ReferenceDate = preLancamentoContabil.DataReferencia;
            // The VAT date takes the reference date, both on the header and on each line.
            lancamento.VatDate = preLancamentoContabil.DataReferencia;
            lancamento.Memo = preLancamentoContabil.Historico;
            lancamento.Reference3 = preLancamentoContabil.Ref3Lancamento;
            lancamento.ProjectCode = preLancamentoContabil.Projeto;

            for (var i = 0; i < preLancamentoContabil.Linhas.Count; i++)
            {
                var linha = preLancamentoContabil.Linhas[i];
                // The Lines collection starts with one line, so Add is called only from the second
                // line on. For 3 lines, Add runs twice and SetCurrentLine selects positions 0, 1
                // and 2.
                if (i > 0)
                    lancamento.Lines.Add();

                lancamento.Lines.SetCurrentLine(i);
                lancamento.Lines.AccountCode = linha.ContaContabil;
                lancamento.Lines.Reference1 = linha.Referencia;
                lancamento.Lines.LineMemo = linha.Historico;
                // Debit and Credit are converted to double because the DI API line takes them in
                // that type.
                lancamento.Lines.Debit = Convert.ToDouble(linha.ValorDebito);
                lancamento.Lines.Credit = Convert.ToDouble(linha.ValorCredito);
                lancamento.Lines.ReferenceDate1 = linha.DataReferencia;
                lancamento.Lines.ReferenceDate2 = linha.DataReferencia;
                lancamento.Lines.VatDate = linha.DataReferencia;
                lancamento.Lines.DueDate = linha.DataVencimento;
                lancamento.Lines.TaxDate = linha.DataLancamento;

                // Optional values are set only when informed, so a 0 branch or an empty project or
                // cost centre leaves the DI API value unset.
                if (linha.FilialId > 0)
                    lancamento.Lines.BPLID = linha.FilialId;
                if (!string.IsNullOrEmpty(linha.Projeto))
                    lancamento.Lines.ProjectCode = linha.Projeto;
                if (!string.IsNullOrEmpty(linha.CentroDeCusto))
                    lancamento.Lines.CostingCode = linha.CentroDeCusto;
                if (!string.IsNullOrEmpty(linha.CentroDeCusto2))
                    lancamento.Lines.CostingCode2 = linha.CentroDeCusto2;
                if (!string.IsNullOrEmpty(linha.CentroDeCusto3))
                    lancamento.Lines.CostingCode3 = linha.CentroDeCusto3;
                if (!string.IsNullOrEmpty(linha.CentroDeCusto4))
                    lancamento.Lines.CostingCode4 = linha.CentroDeCusto4;
                if (!string.IsNullOrEmpty(linha.CentroDeCusto5))
                    lancamento.Lines.CostingCode5 = linha.CentroDeCusto5;
            }

            // A non-zero result means failure. The code and description are read before RollBack,
            // and together they form the thrown message, for example 10 - text.
            if (objetoSap.Add() != 0)
            {
                var erro = "{0} - {1}".Fmt(company.GetLastErrorCode(), company.GetLastErrorDescription());
                controleDeTransacao.RollBack();
                throw new Exception(erro);
            }

            // Complete is reached only after a successful Add.
            controleDeTransacao.Complete();
        }

        // A line without Ref3 is looked up under the header's Ref3.
        var primeiraLinha = preLancamentoContabil.Linhas.First();
        // The lookup runs after the scope has been disposed. It is the only way the batch number
        // is found, since Add's result carries no key.
        var lotes = ObterPor(primeiraLinha.ContaContabil, primeiraLinha.Referencia,
            primeiraLinha.Referencia3 ?? preLancamentoContabil.Ref3Lancamento, StatusAberto);

        // Example: if open batches 10 and 12 both hold a matching line, 12 is returned; with no
        // match, 0 is returned.
        return lotes.Any() ? lotes.Max(l => l.NumeroLote) : 0;
    }
}
