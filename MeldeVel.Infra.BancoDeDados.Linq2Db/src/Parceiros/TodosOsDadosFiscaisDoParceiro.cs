/*
 * Reads business partners' tax rows from the given database or, when the name is null, the logged
 * company's. Each method only builds a filter and hands it to the base read methods. A partner's
 * default row is found by an address code that is either null or empty. Address types go through
 * ParaTipoEnderecoString and are compared as their stored string.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

/// <summary>
/// Tax ids of the business partners per address (CRD7), read from the given database or the logged
/// company's. The row with no address holds the partner's default ids.
/// </summary>
public class TodosOsDadosFiscaisDoParceiro : Repositorio<DadosFiscaisDoParceiro>, ITodosOsDadosFiscaisDoParceiro
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsDadosFiscaisDoParceiro(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// The method is empty, so this repository adds no table or column mapping of its own.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Both null and empty address codes count as no address, so the default row is found whichever
    /// way it is stored.
    /// </summary>
    public DadosFiscaisDoParceiro ObterPadraoPor(string codigoDoParceiro, string bancoDeDados = null) =>
        ObterSimplesPor(bancoDeDados ?? _empresaLogada.CompanyDb,
            d => d.CodigoDoParceiro == codigoDoParceiro && (d.CodigoDoEndereco == null || d.CodigoDoEndereco == string.Empty));

    public List<DadosFiscaisDoParceiro> ObterPor(string codigoDoParceiro, string bancoDeDados = null) =>
        ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, d => d.CodigoDoParceiro == codigoDoParceiro);

    public DadosFiscaisDoParceiro ObterPor(string codigoDoParceiro, string codigoDoEndereco, string bancoDeDados = null) =>
        ObterSimplesPor(bancoDeDados ?? _empresaLogada.CompanyDb, d => d.CodigoDoParceiro == codigoDoParceiro && d.CodigoDoEndereco == codigoDoEndereco);

    public List<DadosFiscaisDoParceiro> ObterTodosPor(string bancoDeDados = null) => ObterTodos(bancoDeDados ?? _empresaLogada.CompanyDb);

    /// <summary>
    /// The CNPJ is compared in digits, however it is stored.
    /// </summary>
    public List<DadosFiscaisDoParceiro> ObterPorCnpj(string cnpj, string bancoDeDados = null)
    {
        // RemovaSimbolos cleans the argument, while the query strips only dots, slashes and
        // hyphens from the stored value. For example, "12.345.678/0001-90" on either side is
        // compared as "12345678000190".
        var digitos = cnpj.RemovaSimbolos();
        return ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, d => d.Cnpj.Replace(".", "").Replace("/", "").Replace("-", "") == digitos);
    }

    /// <summary>
    /// The default row (no address) of each partner for the address type.
    /// </summary>
    public List<DadosFiscaisDoParceiro> ObterTodosPor(List<string> codigosDosParceiros, TipoDeEnderecoEnum tipoDeEnderecoEnum, string bancoDeDados = null)
    {
        // The enum is converted once, outside the expression, so the query compares against a
        // plain string parameter.
        var tipo = tipoDeEnderecoEnum.ParaTipoEnderecoString();
        // Each partner contributes only its row with no address for this type; partners without
        // such a row are absent from the result.
        return ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, d => codigosDosParceiros.Contains(d.CodigoDoParceiro) && d.CodigoDoTipoDeEndereco == tipo
                                                                       && (d.CodigoDoEndereco == null || d.CodigoDoEndereco == string.Empty));
    }

    public DadosFiscaisDoParceiro ObterPor(string codigoDoParceiro, TipoDeEnderecoEnum tipoDeEnderecoEnum, string bancoDeDados = null)
    {
        var tipo = tipoDeEnderecoEnum.ParaTipoEnderecoString();
        // Unlike the list version, this lookup does not require an empty address code, so any row
        // of that partner and type may come back.
        return ObterSimplesPor(bancoDeDados ?? _empresaLogada.CompanyDb, d => d.CodigoDoParceiro == codigoDoParceiro && d.CodigoDoTipoDeEndereco == tipo);
    }
}
