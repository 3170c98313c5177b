using MeldeVel.Dominio.CobrancaBancaria.BancoCamposDaOcorrencia;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BancoCamposDaOcorrencia;

/// <summary>
/// Which return-file field of each bank fills which occurrence field (IV_IB_BankFieldOccr).
/// </summary>
public class TodosOsBancoCampoDaOcorrencia : Repositorio<BancoCampoDaOcorrencia>, ITodosOsBancoCampoDaOcorrencia
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsBancoCampoDaOcorrencia(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public List<BancoCampoDaOcorrencia> ObterTodosPor(string bancoCodigo) => ObterPor(Banco, c => c.BancoCodigo == bancoCodigo);

    /// <summary>
    /// The bank's fields, one for each occurrence field (the first stored when one is repeated).
    /// </summary>
    public List<BancoCampoDaOcorrencia> ObterAgrupadoComNovosCampos(string bancoCodigo) =>
        ObterTodosPor(bancoCodigo)
            .OrderBy(c => c.Id)
            .GroupBy(c => c.CampoDaOcorrencia)
            .Select(g => g.First())
            .Select(c => { c.CampoDaOcorrencia = NovosCampos.TryGetValue(c.CampoDaOcorrencia ?? "", out var novo) ? novo : c.CampoDaOcorrencia; return c; })
            .ToList();

    // The occurrence fields stored under their old names, and the RetornoCobrancaOcorrencia property that now takes each.
    private static readonly Dictionary<string, string> NovosCampos = new()
    {
        ["ValueRelease"] = nameof(RetornoCobrancaOcorrencia.ValorDeLancamento),
        ["ValueTax"] = nameof(RetornoCobrancaOcorrencia.TaxaBancaria),
    };
}
