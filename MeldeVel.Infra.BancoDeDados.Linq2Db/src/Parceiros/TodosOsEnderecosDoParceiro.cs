/*
 * Reads business partner addresses from CRD1, using the given database or, when the name is null,
 * the logged company's. The three slip payer properties are mapped as columns only when
 * U_PagadorBoleto exists in CRD1. That check always runs against the logged company, even when
 * another database is read. Address type enums are turned into their stored string before each
 * filtered read.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

/// <summary>
/// Addresses of the business partners (CRD1), read from the given database or the logged company's.
/// The slip payer fields are read only where the company has the user field U_PagadorBoleto.
/// </summary>
public class TodosOsEnderecosDoParceiro : Repositorio<EnderecoDoParceiro>, ITodosOsEnderecosDoParceiro
{
    private const string TabelaDeEnderecos = "CRD1";
    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;

    public TodosOsEnderecosDoParceiro(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Only U_PagadorBoleto is checked, yet all three columns are mapped when it exists. When
        // it is missing, the method returns and the three properties get no column mapping here.
        if (!_todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, TabelaDeEnderecos, "U_PagadorBoleto"))
            return;

        fluentMappingBuilder.Entity<EnderecoDoParceiro>()
            .Property(e => e.PagadorBoleto).IsColumn().HasColumnName("U_PagadorBoleto")
            .Property(e => e.CnpjCpfPagadorBoleto).IsColumn().HasColumnName("U_CnpjCpfPagadorBoleto")
            .Property(e => e.RazaoSocialPagadorBoleto).IsColumn().HasColumnName("U_RazaoSocialPagadorBoleto");
    }

    public List<EnderecoDoParceiro> ObterPor(string codigoDoParceiro, string bancoDeDados = null) =>
        ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, e => e.CodigoDoParceiro == codigoDoParceiro);

    public List<EnderecoDoParceiro> ObterPor(string codigoDoParceiro, TipoDeEnderecoEnum tipoDeEnderecoEnum, string bancoDeDados = null)
    {
        // The conversion happens before the lambda, so the query receives the string code rather
        // than the enum.
        var tipo = tipoDeEnderecoEnum.ParaTipoEnderecoString();
        return ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, e => e.CodigoDoParceiro == codigoDoParceiro && e.CodigoDoTipoDeEndereco == tipo);
    }

    public EnderecoDoParceiro ObterPor(string codigoDoParceiro, string codigoDoEndereco, TipoDeEnderecoEnum tipoDeEnderecoEnum, string bancoDeDados = null)
    {
        var tipo = tipoDeEnderecoEnum.ParaTipoEnderecoString();
        // Partner, address code and type together select one address, which ObterSimplesPor
        // returns as a single row.
        return ObterSimplesPor(bancoDeDados ?? _empresaLogada.CompanyDb,
            e => e.CodigoDoParceiro == codigoDoParceiro && e.CodigoDoEndereco == codigoDoEndereco && e.CodigoDoTipoDeEndereco == tipo);
    }

    public List<EnderecoDoParceiro> ObterTodosPor(string bancoDeDados = null) => ObterTodos(bancoDeDados ?? _empresaLogada.CompanyDb);

    public List<EnderecoDoParceiro> ObterTodosPor(List<string> codigosDosParceiros, TipoDeEnderecoEnum tipoDeEnderecoEnum, string bancoDeDados = null)
    {
        var tipo = tipoDeEnderecoEnum.ParaTipoEnderecoString();
        // The given partners' addresses of one type are read in a single query, with their codes
        // in an IN list.
        return ObterPor(bancoDeDados ?? _empresaLogada.CompanyDb, e => codigosDosParceiros.Contains(e.CodigoDoParceiro) && e.CodigoDoTipoDeEndereco == tipo);
    }
}
