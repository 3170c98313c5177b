/*
 * Persists cheque custody returns in the add-on database via Repositorio. Reads cover a single
 * return by code, a file's returns by name and date, and a contract's returns in a status. They
 * also accept any combination of filter objects, such as the contract and status filters, joined
 * with AND. Inserts return the generated identity as an int.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos;

/// <summary>
/// Cheque custody returns (IV_IB_CustodiaDeChequeRetorno), in the add-on database.
/// </summary>
public class TodasAsCustodiaDeChequeRetorno : Repositorio<CustodiaDeChequeRetorno>, ITodasAsCustodiaDeChequeRetorno
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsCustodiaDeChequeRetorno(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public CustodiaDeChequeRetorno ObterPor(int codigo) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, r => r.Codigo == codigo);

    /// <summary>
    /// DataArquivo must equal dataDoArquivo exactly, time included, unlike the day-wide range used
    /// for remittances.
    /// </summary>
    public List<CustodiaDeChequeRetorno> ObterPor(string nomeDoArquivo, DateTime dataDoArquivo) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, r => r.Descricao == nomeDoArquivo && r.DataArquivo == dataDoArquivo);

    /// <summary>
    /// The enum is cast to int because Status is stored as int.
    /// </summary>
    public List<CustodiaDeChequeRetorno> ObterPor(int contratoId, CustodiaDeChequeRetornoStatusEnum statusEnum) =>
        ObterPor(_bancoDeDadosAddon.BancoDeDados, r => r.ContratoId == contratoId && r.Status == (int)statusEnum);

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every row.
    /// </summary>
    public List<CustodiaDeChequeRetorno> ObterPor(params IFiltraCustodiaDeChequeRetorno[] filtros)
    {
        Expression<Func<CustodiaDeChequeRetorno, bool>> expressao = null;

        foreach (var filtro in filtros)
        {
            // Example: a contract filter for 7 and a status filter with an empty list give only
            // the contract condition, since the status filter returns null.
            var expressaoDoFiltro = filtro.ObterExpressaoParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(_bancoDeDadosAddon.BancoDeDados, expressao);
    }

    /// <summary>
    /// True as soon as one return of the contract exists; a null single-row result means none.
    /// </summary>
    public bool ExisteRetornoComContrato(int contratoId) => ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, r => r.ContratoId == contratoId) != null;

    /// <summary>
    /// Convert.ToInt32 turns the generated identity into the int returned, and throws
    /// OverflowException for a value beyond int's range.
    /// </summary>
    public int Incluir(CustodiaDeChequeRetorno retorno) => Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, retorno));

    public void Atualizar(CustodiaDeChequeRetorno retorno) => Atualizar(_bancoDeDadosAddon.BancoDeDados, retorno);

    public void Remover(CustodiaDeChequeRetorno retorno) => Remover(_bancoDeDadosAddon.BancoDeDados, retorno);
}
