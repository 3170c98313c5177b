/*
 * Reads and writes the links between slips and the document instalments they collect, always in
 * the add-on database. Reads join each link to its slip and copy the slip's status and company
 * onto the returned entities. ObterTodosPor narrows in SQL with separate lists and finishes the
 * exact document match in memory.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca;

/// <summary>
/// The document installments each slip collects (IV_IB_BillOfExchangeInstallment), in the add-on
/// database.
/// </summary>
public class TodosOsBoletoDeCobrancaParcela : Repositorio<BoletoDeCobrancaParcela>, ITodosOsBoletoDeCobrancaParcela
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsBoletoDeCobrancaParcela(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The database name is read on every call, not stored at construction.
    /// </summary>
    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    /// <summary>
    /// The installments of the companies, documents and installment numbers given whose slip is in
    /// one of the statuses, with the slip's status filled.
    /// </summary>
    public List<BoletoDeCobrancaParcela> ObterTodosPor(List<int> empresaIds, List<IdDoDocumento> documentoIds, List<int> statusIds, List<int> parcelasIds)
    {
        var tipos = documentoIds.Select(d => d.TipoDoDocumento).Distinct().ToList();
        var documentos = documentoIds.Select(d => d.DocumentoId).Distinct().ToList();
        // Example: documents (1,5) and (2,7) give tipos {1,2} and documentos {5,7}, which in SQL
        // also match (1,7) and (2,5); pares removes those afterwards.
        var pares = new HashSet<(int, int)>(documentoIds.Select(d => (d.TipoDoDocumento, d.DocumentoId)));

        // Every list must hold at least one value for a row to match, since each Contains on an
        // empty list is false.
        var linhas = Executar(Banco, db =>
            (from parcela in ObterTabela(db)
             join boleto in ObterTabela<BoletoDeCobranca>(db) on parcela.BoletoId equals boleto.Codigo
             where empresaIds.Contains(boleto.EmpresaId) && tipos.Contains(parcela.TipoDocumento) && documentos.Contains(parcela.DocumentoId)
                   && statusIds.Contains(boleto.Status) && parcelasIds.Contains(parcela.Parcela)
             select new { parcela, boleto.Status, boleto.EmpresaId }).ToList());

        // The type and entry lists are filtered apart in SQL; only the pairs asked for are kept.
        return linhas.Where(l => pares.Contains((l.parcela.TipoDocumento, l.parcela.DocumentoId)))
            .Select(l =>
            {
                // The slip's status and company are copied onto the returned instalment objects
                // themselves.
                l.parcela.Status = l.Status;
                l.parcela.EmpresaId = l.EmpresaId;
                return l.parcela;
            }).ToList();
    }

    /// <summary>
    /// Both overloads share the left join below, so instalments without a slip row are kept.
    /// </summary>
    public List<BoletoDeCobrancaParcela> ObterPor(int boletoId) => ObterComAEmpresaDoBoleto(p => p.BoletoId == boletoId);

    public List<BoletoDeCobrancaParcela> ObterPor(List<int> boletosIds) => ObterComAEmpresaDoBoleto(p => boletosIds.Contains(p.BoletoId));

    /// <summary>
    /// Each row is inserted separately, in list order, and gets the generated identity as its Id.
    /// </summary>
    public void Incluir(List<BoletoDeCobrancaParcela> parcelas) => parcelas.ForEach(p => p.Id = Convert.ToInt32(IncluirComIdentity(Banco, p)));

    /// <summary>
    /// The installment's company is its slip's.
    /// </summary>
    public bool ExiesteBoletoParaDocumentoEEmpresa(int empresaId, IdDoDocumento idDoDocumento, int parcelaId) =>
        Executar(Banco, db =>
            (from parcela in ObterTabela(db)
             join boleto in ObterTabela<BoletoDeCobranca>(db) on parcela.BoletoId equals boleto.Codigo
             select new { parcela, boleto.EmpresaId })
            .Any(l => l.EmpresaId == empresaId && l.parcela.TipoDocumento == idDoDocumento.TipoDoDocumento
                      && l.parcela.DocumentoId == idDoDocumento.DocumentoId && l.parcela.Parcela == parcelaId));

    /// <summary>
    /// The installments with their slip's company (an installment without a slip keeps its own).
    /// </summary>
    private List<BoletoDeCobrancaParcela> ObterComAEmpresaDoBoleto(System.Linq.Expressions.Expression<Func<BoletoDeCobrancaParcela, bool>> filtro) =>
        Executar(Banco, db =>
        {
            var boletos = ObterTabela<BoletoDeCobranca>(db);
            // Left join: an instalment whose slip is missing is still returned, with EmpresaId
            // read as null through the int? cast.
            return (from parcela in ObterTabela(db).Where(filtro)
                    from boleto in boletos.Where(b => b.Codigo == parcela.BoletoId).DefaultIfEmpty()
                    select new { parcela, EmpresaId = (int?)boleto.EmpresaId }).ToList();
        })
        .Select(l =>
        {
            // Keeps the instalment's own EmpresaId only when no slip was found.
            l.parcela.EmpresaId = l.EmpresaId ?? l.parcela.EmpresaId;
            return l.parcela;
        }).ToList();
}
