/*
 * Persists cheque custody remittances in the add-on database via Repositorio and answers the
 * lookups the remittance flow needs. These are by id, by contract and status, by contract, status
 * and day, by filter objects joined with AND, and existence checks by contract or by processed
 * file name. Inserts return the identity the database generated, so callers get the new remittance
 * code.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas;

/// <summary>
/// Cheque custody remittances (IV_IB_CustodiaDeChequeRemessa), in the add-on database.
/// </summary>
public class TodasAsCustodiaDeChequeRemessa : Repositorio<CustodiaDeChequeRemessa>, ITodasAsCustodiaDeChequeRemessa
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsCustodiaDeChequeRemessa(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public CustodiaDeChequeRemessa ObterPor(int remessaId) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, r => r.Codigo == remessaId);

    /// <summary>
    /// Status is stored as int, so the enum is cast before the comparison.
    /// </summary>
    public List<CustodiaDeChequeRemessa> ObterPor(int contratoId, CustodiaDeChequeRemessaStatusEnum statusId) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, r => r.ContratoId == contratoId && r.Status == (int)statusId);

    /// <summary>
    /// The contract's remittances in the status made on the day of the date (whatever the time).
    /// </summary>
    public List<CustodiaDeChequeRemessa> ObterPor(int contratoId, CustodiaDeChequeRemessaStatusEnum statusId, DateTime data)
    {
        // Example: a data at 15:40 gives inicio at 00:00 that day and fim at 00:00 the next. A
        // remittance at 23:59 then matches, and one at the next midnight does not. The half-open
        // range compares the column as stored, without truncating it.
        var inicio = data.Date;
        var fim = inicio.AddDays(1);
        return ObterPor(_bancoDeDadosAddon.BancoDeDados, r => r.ContratoId == contratoId && r.Status == (int)statusId && r.Data >= inicio && r.Data < fim);
    }

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every row.
    /// </summary>
    public List<CustodiaDeChequeRemessa> ObterPor(params IFiltraCustodiaDeChequeRemessa[] filtros)
    {
        // Starts null, so the first usable filter becomes the expression as it is and later ones
        // are ANDed onto it.
        Expression<Func<CustodiaDeChequeRemessa, bool>> expressao = null;

        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoParaFiltro();
            // A filter that yields null adds no condition; a null element in filtros throws
            // NullReferenceException on the call above.
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_bancoDeDadosAddon.BancoDeDados, expressao);
    }

    /// <summary>
    /// Uses a single-row read and treats a null result as no remittance.
    /// </summary>
    public bool ExisteRemessaComContrato(int contratoId) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, r => r.ContratoId == contratoId) != null;

    /// <summary>
    /// Convert.ToInt32 turns the identity value into the int code returned, and throws
    /// OverflowException if the value is outside int's range.
    /// </summary>
    public int Incluir(CustodiaDeChequeRemessa remessa) => Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, remessa));

    public void Atualizar(CustodiaDeChequeRemessa remessa) => Atualizar(_bancoDeDadosAddon.BancoDeDados, remessa);

    public void Remover(CustodiaDeChequeRemessa remessa) => Remover(_bancoDeDadosAddon.BancoDeDados, remessa);

    /// <summary>
    /// Whether the contract already has a processed remittance under this file name.
    /// </summary>
    public bool ExisteArquivoProcessado(string nomeDoArquivo, int contratoId) =>
        ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, r => r.Descricao == nomeDoArquivo && r.ContratoId == contratoId
            && r.Status == (int)CustodiaDeChequeRemessaStatusEnum.Processada) != null;
}
