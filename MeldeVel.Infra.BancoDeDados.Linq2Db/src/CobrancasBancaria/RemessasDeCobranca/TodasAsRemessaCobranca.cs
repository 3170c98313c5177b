/*
 * Keeps remittance records in the add-on database. It offers single and filtered reads, existence
 * checks, insert with identity, update and delete, all through the base repository with the
 * database name from Banco. Filtered reads take status enums but compare their integer codes, and
 * an insert writes the generated key back onto the entity.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca;

/// <summary>
/// The billing remittances of each bank contract (IV_IB_Remittance).
/// </summary>
public class TodasAsRemessaCobranca : Repositorio<RemessaCobranca>, ITodasAsRemessaCobranca
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRemessaCobranca(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Read on every call, so each operation uses the add-on database name current at that moment.
    /// </summary>
    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public RemessaCobranca ObterPor(int remessaId) => ObterSimplesPor(Banco, r => r.Codigo == remessaId);

    public List<RemessaCobranca> ObterPor(int contratoId, RemessaCobrancaStatusEnum status)
    {
        var codigoDoStatus = (int)status;
        return ObterPor(Banco, r => r.ContratoId == contratoId && (status == RemessaCobrancaStatusEnum.Todos || r.Status == codigoDoStatus));
    }

    /// <summary>
    /// The contract's remittances in the status created on the given day.
    /// </summary>
    public List<RemessaCobranca> ObterPor(int contratoId, RemessaCobrancaStatusEnum status, DateTime data)
    {
        var codigoDoStatus = (int)status;
        // Builds a half-open day window. A data of 15:30 on day D gives inicio 00:00 on D and fim
        // 00:00 on D+1. A row at 23:59 on D passes, and a row at 00:00 on D+1 does not.
        var inicio = data.Date;
        var fim = inicio.AddDays(1);
        return ObterPor(Banco, r => r.ContratoId == contratoId && r.Status == codigoDoStatus && r.Data >= inicio && r.Data < fim);
    }

    /// <summary>
    /// Every non-null filter expression joined with AND; no usable filter gives every remittance.
    /// </summary>
    public List<RemessaCobranca> ObterPor(params IFiltraRemessaCobranca[] filtros)
    {
        Expression<Func<RemessaCobranca, bool>> expressao = null;
        foreach (var filtro in filtros)
        {
            var expressaoDoFiltro = filtro.ObterExpressaoParaFiltro();
            if (expressaoDoFiltro != null)
                expressao = expressao == null ? expressaoDoFiltro : expressao.CombinarComAClausulaAnd(expressaoDoFiltro);
        }

        return ObterPor(Banco, expressao);
    }

    /// <summary>
    /// True when ObterSimplesPor finds any remittance of the contract, whatever its status.
    /// </summary>
    public bool ExisteRemessaComContrato(int contratoId) => ObterSimplesPor(Banco, r => r.ContratoId == contratoId) != null;

    /// <summary>
    /// Whether the contract already has a processed remittance under this file name; a year above
    /// zero keeps only the remittances of that year.
    /// </summary>
    public bool ExisteArquivoProcessado(string nomeDoArquivo, int contratoId, int anoRemessa)
    {
        var processada = (int)RemessaCobrancaStatusEnum.Processada;
        // With anoRemessa at 0 or below, the year test is left out, so a processed file of that
        // name from any year counts. Data.Year is compared as part of the query.
        return anoRemessa > 0
            ? ObterSimplesPor(Banco, r => r.Descricao == nomeDoArquivo && r.ContratoId == contratoId && r.Status == processada
                                          && r.Data.Year == anoRemessa) != null
            : ObterSimplesPor(Banco, r => r.Descricao == nomeDoArquivo && r.ContratoId == contratoId && r.Status == processada) != null;
    }

    public int Incluir(RemessaCobranca remessaCobranca)
    {
        // IncluirComIdentity returns the generated key, which Convert.ToInt32 turns into an int.
        // It is stored in Codigo before being returned, so the caller's object and the return
        // value agree.
        remessaCobranca.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, remessaCobranca));
        return remessaCobranca.Codigo;
    }

    public void Atualizar(RemessaCobranca remessaCobranca) => Atualizar(Banco, remessaCobranca);

    public void Remover(RemessaCobranca remessaCobranca) => Remover(Banco, remessaCobranca);
}
