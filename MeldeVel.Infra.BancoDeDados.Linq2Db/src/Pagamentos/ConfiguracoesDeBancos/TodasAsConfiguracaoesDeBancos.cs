/*
 * Reads and writes the payment settings of banks in the logged company's database, one row per
 * bank code. The mapping declares the key, renames one column and leaves several in-memory
 * properties out of the table. Every method hands _empresaLogada.CompanyDb with an entity or
 * predicate to the base repository.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ConfiguracoesDeBancos;

/// <summary>
/// The payment settings of each bank (IV_IB_ConfiguracaoDeBanco), one row a bank code.
/// </summary>
public class TodasAsConfiguracaoesDeBancos : Repositorio<ConfiguracaoDeBanco>, ITodasAsConfiguracaoesDeBancos
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsConfiguracaoesDeBancos(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // CodigoDoBanco is the only key, so updates and deletes by entity target one bank.
        // MultiplasOcorrencias is stored in column CodigoDeMultiplasOcorrencias; Ocorrencias,
        // Finalidades, FoiEditado and BancoDescricao are not columns, so a read leaves them unset
        // and a write does not store them.
        fluentMappingBuilder.Entity<ConfiguracaoDeBanco>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConfiguracaoDeBanco"))
            .Property(c => c.CodigoDoBanco).IsPrimaryKey()
            .Property(c => c.MultiplasOcorrencias).HasColumnName("CodigoDeMultiplasOcorrencias")
            .Property(c => c.Ocorrencias).IsNotColumn()
            .Property(c => c.Finalidades).IsNotColumn()
            .Property(c => c.FoiEditado).IsNotColumn()
            .Property(c => c.BancoDescricao).IsNotColumn();
    }

    /// <summary>
    /// Filters on the key column, so it looks up the setting of one bank; the code must match as a
    /// string.
    /// </summary>
    public ConfiguracaoDeBanco ObterPor(string codigoDoBanco) => ObterSimplesPor(_empresaLogada.CompanyDb, c => c.CodigoDoBanco == codigoDoBanco);

    public List<ConfiguracaoDeBanco> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    /// <summary>
    /// Settings of any listed bank come back; an empty list gives none.
    /// </summary>
    public List<ConfiguracaoDeBanco> ObterTodosPorBancos(List<string> codigosDosBancos) =>
        ObterPor(_empresaLogada.CompanyDb, c => codigosDosBancos.Contains(c.CodigoDoBanco));

    public void Incluir(ConfiguracaoDeBanco configuracaoDeBanco) => Incluir(_empresaLogada.CompanyDb, configuracaoDeBanco);

    public void Atualizar(ConfiguracaoDeBanco configuracaoDeBanco) => Atualizar(_empresaLogada.CompanyDb, configuracaoDeBanco);

    public void Remover(ConfiguracaoDeBanco configuracaoDeBanco) => Remover(_empresaLogada.CompanyDb, configuracaoDeBanco);
}
