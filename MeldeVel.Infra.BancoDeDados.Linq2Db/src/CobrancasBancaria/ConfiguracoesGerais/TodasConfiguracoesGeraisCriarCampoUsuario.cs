/*
 * Describes three user fields for the business partner address table and passes them in one call
 * to the user-field repository, which does the creating; this class queries and writes nothing
 * itself.
 */
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ConfiguracoesGerais;

/// <summary>
/// Creates the SAP user fields a general setting needs: the slip payer data kept on the business
/// partner's addresses (CRD1), which the partner address repository reads when they exist.
/// </summary>
public class TodasConfiguracoesGeraisCriarCampoUsuario : Repositorio<CampoDeUsuarioDoSap>, ITodasConfiguracoesGeraisCriarCampoUsuario
{
    /// <summary>
    /// Every field below is created on this table.
    /// </summary>
    private const string TabelaDeEnderecosDoParceiro = "CRD1";
    private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;

    public TodasConfiguracoesGeraisCriarCampoUsuario(IControleDeTransacao controleDeTransacao,
        ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Whether the address pays the slips (No/Yes), and the payer's CPF/CNPJ and name.
    /// </summary>
    public void CriarCamposDeDadosPagadorNoEnderecoPn(EmpresaLocal empresaLocal = null)
    {
        // The array order is the order handed on; the two text fields are 30 and 100 wide and have
        // no default or valid-value list.
        var campos = new[]
        {
            new CampoDeUsuarioDoSap
            {
                // Numeric flag five wide, defaulting to 0; only 0 (Não) and 1 (Sim) are listed as
                // valid values.
                TableID = TabelaDeEnderecosDoParceiro, AliasID = "PagadorBoleto", Descr = "Pagador do Boleto", EditSize = 5,
                Type = TiposDeCamposDoSap.db_Numeric, SubType = SubTiposDeCamposDoSap.st_None, ValorPadrao = "0",
                ValoresValidos = new Dictionary<string, string> { { "0", "Não" }, { "1", "Sim" } }
            },
            new CampoDeUsuarioDoSap
            {
                TableID = TabelaDeEnderecosDoParceiro, AliasID = "CnpjCpfPagadorBoleto", Descr = "Cpf/Cnpj Pagador do Boleto", EditSize = 30,
                Type = TiposDeCamposDoSap.db_Alpha, SubType = SubTiposDeCamposDoSap.st_None
            },
            new CampoDeUsuarioDoSap
            {
                TableID = TabelaDeEnderecosDoParceiro, AliasID = "RazaoSocialPagadorBoleto", Descr = "Razão Social Pagador do Boleto", EditSize = 100,
                Type = TiposDeCamposDoSap.db_Alpha, SubType = SubTiposDeCamposDoSap.st_None
            }
        };

        // empresaLocal is passed on unchanged, null included, and the user-field repository
        // decides what it targets.
        _todosOsCamposDeUsuariosDoSap.Incluir(empresaLocal, campos);
    }
}
