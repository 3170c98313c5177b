/*
 * Reads customer instalments from journal lines. One query joins each line with its entry header
 * and its partner, keeps customer partners with any open balance, and loads every match into
 * memory. ParaParcela then turns each row into a ParcelaCliente. Only after that are the filters'
 * expressions compiled and applied to the in-memory list, one after another. The three nested row
 * classes carry attribute mapping, so DefinirExtrutura adds nothing. Every query runs against the
 * logged-in company's database.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes;

/// <summary>
/// The customers' installments with a balance, read from SAP's journal lines (JDT1) of customer
/// accounts (OCRD type C) and their entries (OJDT); the balance is the credit still due to the
/// customer, which a transfer to the customer pays.
/// </summary>
public class TodasAsParcelasClientes : Repositorio<TodasAsParcelasClientes.LinhaDoLancamento>, ITodasAsParcelasClientes
{
    /// <summary>
    /// Supplies CompanyDb, the database that the query in ObterPor runs against.
    /// </summary>
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsParcelasClientes(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Every installment with a balance that passes all the filters given (joined with AND).
    /// </summary>
    public List<ParcelaCliente> ObterPor(params IFiltroParcelaCliente[] filtroDaParcelaClientes)
    {
        // Both joins are inner, so a line without a matching entry header or partner code is
        // dropped. The first ToList reads the rows, and ParaParcela then runs on them in memory. A
        // line is loaded when either balance column is nonzero.
        var parcelas = Executar(_empresaLogada.CompanyDb, db =>
            (from linha in ObterTabela(db)
             join lancamento in ObterTabela<Lancamento>(db) on linha.TransacaoId equals lancamento.TransacaoId
             join parceiro in ObterTabela<ParceiroDaLinha>(db) on linha.CodigoDoParceiro equals parceiro.Codigo
             where parceiro.Tipo == "C" && (linha.SaldoCredito != 0 || linha.SaldoDebito != 0)
             select new { linha, lancamento, parceiro.Nome })
            .ToList()
            .Select(r => ParaParcela(r.linha, r.lancamento, r.Nome))
            .ToList());

        // Filters whose expression is null, such as an empty list or an unset flag, are skipped.
        // Each remaining filter narrows the list further, so the filters combine as AND. With no
        // filters, every loaded row is returned.
        foreach (var expressao in filtroDaParcelaClientes.Select(f => f.ObterExpressaoLambdaParaFiltro()).Where(e => e != null))
        {
            // The expression is compiled to a delegate because the list is already in memory. Each
            // call compiles it again.
            var condicao = expressao.Compile();
            parcelas = parcelas.Where(condicao).ToList();
        }

        return parcelas;
    }

    /// <summary>
    /// Maps one row. The balance is the credit still due minus the debit still due. Example:
    /// BalDueCred 150 and BalDueDeb 0 give 150 and status Aberto. Values 0 and 40 give -40, still
    /// Aberto. Values 50 and 50 give 0 and Fechado, even though the query let that line through.
    /// </summary>
    private static ParcelaCliente ParaParcela(LinhaDoLancamento linha, Lancamento lancamento, string nomeDoCliente)
    {
        var saldo = linha.SaldoCredito - linha.SaldoDebito;
        // A TransType that is null or not a whole number leaves the type code at 0. The parse
        // result is not checked.
        int.TryParse(linha.TipoDeTransacao, out var tipoDeDocumento);
        // NumeroInterno and NumeroDocumento both take CreatedBy. TotalNota and ValorParcela both
        // take the line's original credit minus debit, while SaldoParcela and TotalAPagar take the
        // open balance. The memo falls back to the header's memo when the line's memo is blank.
        // CodigoBloqueioPagamento is always N.
        return new ParcelaCliente
        {
            NumeroInterno = linha.DocumentoId,
            NumeroDocumento = linha.DocumentoId,
            NumeroManual = lancamento.Numero,
            CodigoDoTipoDeDocumento = tipoDeDocumento,
            CodigoCliente = linha.CodigoDoParceiro,
            NomeCliente = nomeDoCliente,
            DataLancamento = linha.DataDeLancamento,
            DataVencimento = linha.DataDeVencimento,
            DataDocumento = linha.DataDoDocumento,
            TotalNota = linha.Credito - linha.Debito,
            NumeroDaParcela = linha.LinhaDeOrigem,
            ValorParcela = linha.Credito - linha.Debito,
            SaldoParcela = saldo,
            TotalAPagar = saldo,
            CodigoDaFilial = linha.FilialId,
            CodigoDoStatusDaParcela = saldo == 0 ? nameof(StatusDaParcelaCliente.Fechado) : nameof(StatusDaParcelaCliente.Aberto),
            Observacao = string.IsNullOrWhiteSpace(linha.Observacao) ? lancamento.Observacao : linha.Observacao,
            Projeto = linha.Projeto,
            TaxaMoeda = lancamento.Taxa,
            Moeda = lancamento.Moeda,
            CodigoBloqueioPagamento = "N",
            TransacaoId = linha.TransacaoId
        };
    }

    /// <summary>
    /// A journal line of SAP (JDT1).
    /// </summary>
    [Table("JDT1")]
    public class LinhaDoLancamento
    {
        /// <summary>
        /// This class is public, unlike the other two row classes, because it is the type argument
        /// of the public class's base Repositorio. Its key is TransId followed by Line_ID.
        /// </summary>
        [Column("TransId", IsPrimaryKey = true, PrimaryKeyOrder = 0)] public int TransacaoId { get; set; }
        [Column("Line_ID", IsPrimaryKey = true, PrimaryKeyOrder = 1)] public int Linha { get; set; }
        /// <summary>
        /// CreatedBy feeds both instalment numbers in ParaParcela.
        /// </summary>
        [Column("CreatedBy")] public int DocumentoId { get; set; }
        /// <summary>
        /// Kept as text here and parsed to an int in ParaParcela.
        /// </summary>
        [Column("TransType")] public string TipoDeTransacao { get; set; }
        [Column("ShortName")] public string CodigoDoParceiro { get; set; }
        [Column("RefDate")] public DateTime DataDeLancamento { get; set; }
        [Column("DueDate")] public DateTime DataDeVencimento { get; set; }
        [Column("TaxDate")] public DateTime DataDoDocumento { get; set; }
        /// <summary>
        /// Becomes NumeroDaParcela of the instalment.
        /// </summary>
        [Column("SourceLine")] public int LinhaDeOrigem { get; set; }
        [Column("Credit")] public decimal Credito { get; set; }
        [Column("Debit")] public decimal Debito { get; set; }
        /// <summary>
        /// The two balance columns drive both the query's open-line test and the balance computed
        /// in ParaParcela.
        /// </summary>
        [Column("BalDueCred")] public decimal SaldoCredito { get; set; }
        [Column("BalDueDeb")] public decimal SaldoDebito { get; set; }
        [Column("BPLId")] public int FilialId { get; set; }
        [Column("LineMemo")] public string Observacao { get; set; }
        [Column("Project")] public string Projeto { get; set; }
    }

    /// <summary>
    /// The header of a journal entry (OJDT).
    /// </summary>
    [Table("OJDT")]
    private class Lancamento
    {
        /// <summary>
        /// Joined on TransId. Supplies the manual number, the rate, the currency and the fallback
        /// memo.
        /// </summary>
        [Column("TransId", IsPrimaryKey = true)] public int TransacaoId { get; set; }
        [Column("Number")] public int Numero { get; set; }
        [Column("TransRate")] public decimal Taxa { get; set; }
        [Column("TransCurr")] public string Moeda { get; set; }
        [Column("Memo")] public string Observacao { get; set; }
    }

    /// <summary>
    /// The business partner of a line (OCRD).
    /// </summary>
    [Table("OCRD")]
    private class ParceiroDaLinha
    {
        /// <summary>
        /// Joined on CardCode against the line's ShortName. CardType is tested in the query, and
        /// CardName becomes NomeCliente.
        /// </summary>
        [Column("CardCode", IsPrimaryKey = true)] public string Codigo { get; set; }
        [Column("CardName")] public string Nome { get; set; }
        [Column("CardType")] public string Tipo { get; set; }
    }
}
