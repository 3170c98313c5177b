/*
 * Keeps the branches linked to payment contracts in the logged company's database, matched to a
 * contract by ContratoId. Reads take one contract code or a list, list writes pass the rows as an
 * array, and deletes go by rows or by a whole contract. Each method hands _empresaLogada.CompanyDb
 * to the base repository.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.FiliaisDoContratoDePagamento;

/// <summary>
/// Branches of the payment contracts (IV_IB_FilialDoContratoDePagamento), in the company database.
/// </summary>
public class TodasAsFilialDoContratoDePagamento : Repositorio<FilialDoContratoDePagamento>, ITodasAsFilialDoContratoDePagamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsFilialDoContratoDePagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Codigo is the key and is generated by the database.
        fluentMappingBuilder.Entity<FilialDoContratoDePagamento>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FilialDoContratoDePagamento"))
            .Property(f => f.Codigo).IsPrimaryKey().IsIdentity();
    }

    public List<FilialDoContratoDePagamento> ObterPor(int codigoDoContrato) => ObterPor(_empresaLogada.CompanyDb, f => f.ContratoId == codigoDoContrato);

    /// <summary>
    /// Inserts with plain Incluir; this method writes no generated Codigo back to the objects, so
    /// re-read by contract when the codes are needed.
    /// </summary>
    public void Adicionar(List<FilialDoContratoDePagamento> filiais) => Incluir(_empresaLogada.CompanyDb, filiais.ToArray());

    public void Atualizar(List<FilialDoContratoDePagamento> filiais) => Atualizar(_empresaLogada.CompanyDb, filiais.ToArray());

    public void Remover(List<FilialDoContratoDePagamento> filiais) => Remover(_empresaLogada.CompanyDb, filiais.ToArray());

    /// <summary>
    /// Deletes every branch of the contract, not only the rows the caller holds.
    /// </summary>
    public void RemoverPor(int codigoDoContrato) => Remover(_empresaLogada.CompanyDb, f => f.ContratoId == codigoDoContrato);

    /// <summary>
    /// Branches of any listed contract; an empty list gives none.
    /// </summary>
    public List<FilialDoContratoDePagamento> ObterTodosPorContrato(List<int> codigosDosContratos) =>
        ObterPor(_empresaLogada.CompanyDb, f => codigosDosContratos.Contains(f.ContratoId));
}
