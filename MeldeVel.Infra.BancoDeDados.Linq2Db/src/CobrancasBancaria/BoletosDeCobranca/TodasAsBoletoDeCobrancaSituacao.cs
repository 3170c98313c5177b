using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca;

/// <summary>
/// The slip situations the companies define (IV_IB_BillOfExchangeSituation), listed with the two special situations the return settings use: -1, keep the situation, and -2, no situation.
/// </summary>
public class TodasAsBoletoDeCobrancaSituacao : Repositorio<BoletoDeCobrancaSituacao>, ITodasAsBoletoDeCobrancaSituacao
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsBoletoDeCobrancaSituacao(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public BoletoDeCobrancaSituacao SituacaoPadraoNaoAlterar => new BoletoDeCobrancaSituacao { Id = -1, Descricao = "Não Alterar" };

    private static BoletoDeCobrancaSituacao SituacaoSemSituacao => new BoletoDeCobrancaSituacao { Id = -2, Descricao = "Sem Situação" };

    /// <summary>
    /// The situations that the migration creating the table seeds.
    /// </summary>
    private static readonly string[] DescricoesPadrao = { "Baixado", "Cartório", "Normal", "Carteira", "Protesto", "Prejuízo", "Contencioso" };

    /// <summary>
    /// The special situations first, then the stored ones that have a description. An empty table
    /// gets the default situations first.
    /// </summary>
    public List<BoletoDeCobrancaSituacao> ObterTodos()
    {
        var armazenadas = ObterTodos(Banco);
        if (!armazenadas.Any())
        {
            Incluir(DescricoesPadrao.Select(d => new BoletoDeCobrancaSituacao { Descricao = d }).ToList());
            armazenadas = ObterTodos(Banco);
        }

        var situacoes = new List<BoletoDeCobrancaSituacao> { SituacaoPadraoNaoAlterar, SituacaoSemSituacao };
        situacoes.AddRange(armazenadas.Where(s => !string.IsNullOrWhiteSpace(s.Descricao)).OrderBy(s => s.Id));
        return situacoes;
    }

    /// <summary>
    /// The key is no identity (the migration seeds 1 to 7): each new situation takes the one after
    /// the highest stored.
    /// </summary>
    public void Incluir(List<BoletoDeCobrancaSituacao> situacoes)
    {
        var ultimo = ExecutarComTabela(Banco, t => t.Select(s => (int?)s.Id).Max()) ?? 0;
        situacoes.ForEach(s => s.Id = ++ultimo);
        Incluir(Banco, situacoes.ToArray());
    }

    public void Atualizar(List<BoletoDeCobrancaSituacao> situacoes) => Atualizar(Banco, situacoes.ToArray());

    public void Remover(List<BoletoDeCobrancaSituacao> situacoes)
    {
        var ids = situacoes.Select(s => s.Id).ToList();
        Remover(Banco, s => ids.Contains(s.Id));
    }
}
