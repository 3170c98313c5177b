using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.InstrucoesDeProtesto;

/// <summary>
/// Protest instructions (IV_IB_InstructionProtest), in the add-on database; also the source of
/// their selection list.
/// </summary>
public class TodasAsInstrucaoDeProtesto : Repositorio<InstrucaoDeProtesto>, ITodasAsInstrucaoDeProtesto
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsInstrucaoDeProtesto(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<InstrucaoDeProtesto> ObterTodas() => ObterTodas(_bancoDeDadosAddon.BancoDeDados);

    public void Incluir(List<InstrucaoDeProtesto> instrucoes) => Incluir(_bancoDeDadosAddon.BancoDeDados, instrucoes.ToArray());

    public void Atualizar(List<InstrucaoDeProtesto> instrucoes) => Atualizar(_bancoDeDadosAddon.BancoDeDados, instrucoes.ToArray());

    public void Remover(List<InstrucaoDeProtesto> instrucoes) => Remover(_bancoDeDadosAddon.BancoDeDados, instrucoes.ToArray());

    public InstrucaoDeProtesto ObterPor(int instrucaoProtestoId) =>
        ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, i => i.Codigo == instrucaoProtestoId);

    /// <summary>
    /// The field and value search joined with the list's conditions; bancoDeDados defaults to the
    /// add-on database, and with neither search nor condition every instruction is returned.
    /// </summary>
    public List<InstrucaoDeProtesto> ObterPor(string campoDePesquisa, string valorParaPesquisa,
        List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null)
    {
        Expression<Func<InstrucaoDeProtesto, bool>> expressao = ObterExpressao(campoDePesquisa, valorParaPesquisa, condicaoLista);

        return ObterPor(bancoDeDados ?? _bancoDeDadosAddon.BancoDeDados, expressao);
    }
}
