/*
 * Stores the installments of a payment in the logged-in company's database, keyed by an identity
 * Codigo. Incluir inserts one installment at a time and writes the generated code back into each
 * object. Remover and Atualizar then depend on that code to reach the same rows. Lookup returns
 * all installments of one PagamentoCodigo.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;

/// <summary>
/// The installments each payment settles (IV_IB_PagamentoParcela), tied to it by PagamentoCodigo.
/// </summary>
public class TodosOsPagamentoParcela : Repositorio<PagamentoParcela>, ITodosOsPagamentoParcela
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsPagamentoParcela(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // NumeroDaNota and VariacaoCambial are not columns, so this repository never saves or
        // loads them.
        fluentMappingBuilder.Entity<PagamentoParcela>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(PagamentoParcelaMs.NomeDaTabela))
            .Property(p => p.Codigo).IsPrimaryKey().IsIdentity()
            .Property(p => p.NumeroDaNota).IsNotColumn()
            .Property(p => p.VariacaoCambial).IsNotColumn();
    }

    public List<PagamentoParcela> ObterPor(int pagamentoCodigo) => ObterPor(_empresaLogada.CompanyDb, p => p.PagamentoCodigo == pagamentoCodigo);

    public void Incluir(List<PagamentoParcela> pagamentoParcelas)
    {
        foreach (var parcela in pagamentoParcelas)
            parcela.Codigo = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, parcela));
    }

    public void Remover(List<PagamentoParcela> pagamentoParcelas)
    {
        // Collecting the codes turns the list into a single delete by key.
        var codigos = pagamentoParcelas.Select(p => p.Codigo).ToList();
        Remover(_empresaLogada.CompanyDb, p => codigos.Contains(p.Codigo));
    }

    public void Atualizar(List<PagamentoParcela> pagamentoParcelas) => Atualizar(_empresaLogada.CompanyDb, pagamentoParcelas.ToArray());
}
