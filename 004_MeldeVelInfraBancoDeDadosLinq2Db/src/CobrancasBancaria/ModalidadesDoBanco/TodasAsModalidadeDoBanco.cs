using MeldeVel.Dominio.CobrancaBancaria.ModalidadesDoBanco;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ModalidadesDoBanco;

/// <summary>
/// The billing kinds of each bank and the slip modality each maps to (IV_IB_BankMode).
/// </summary>
public class TodasAsModalidadeDoBanco : Repositorio<ModalidadeDoBanco>, ITodasAsModalidadeDoBanco
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsModalidadeDoBanco(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public List<ModalidadeDoBanco> ObterTodasPor(string bancoCodigo) => ObterPor(Banco, m => m.BancoCodigo == bancoCodigo);

    /// <summary>
    /// One modality for each billing kind of the bank (the first stored when one is repeated),
    /// the kind the return occurrences are matched on.
    /// </summary>
    public List<ModalidadeDoBanco> ObterAgrupadoPor(string bancoCodigo) =>
        ObterTodasPor(bancoCodigo)
            .OrderBy(m => m.Id)
            .GroupBy(m => m.TipoDeCobranca)
            .Select(g => g.First())
            .ToList();
}
