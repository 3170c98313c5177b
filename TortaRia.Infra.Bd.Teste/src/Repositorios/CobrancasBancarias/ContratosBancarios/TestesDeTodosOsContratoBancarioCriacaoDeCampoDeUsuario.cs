/*
 * Unit tests for the repository that defines SAP user fields for bank contracts, run with no
 * database or SAP connection. CriarRepositorio builds the repository over a Moq mock of the SAP
 * user-field store and returns a list that collects each field handed to the mock's Incluir. Each
 * test calls one creation method, then checks the alias, table, type, subtype and edit size of the
 * collected fields in the order they were passed.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using Moq;
using SAPbobsCOM;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

public class TestesDeTodosOsContratoBancarioCriacaoDeCampoDeUsuario
{
    [Fact]
    public void Deve_criar_campos_de_informacoes_do_boleto()
    {
        var (repositorio, campos) = CriarRepositorio();

        // Null is passed as the company; the mock matches any EmpresaLocal?, including null, so
        // the fields still reach the capture list.
        repositorio.CriarCamposDeUsuario(null);

        // This is a sequence comparison, so both the aliases and the order they were created in
        // are checked.
        Assert.Equal(new[] { "IB_Info01", "IB_Info02", "IB_Info03", "IB_Info04" }, campos.Select(x => x.AliasID));
        Assert.All(campos, campo => AssertCampo(campo, "OINV", TiposDeCamposDoSap.db_Alpha, SubTiposDeCamposDoSap.st_None, 200));
    }

    [Fact]
    public void Deve_criar_campo_da_query_de_nfse()
    {
        var (repositorio, campos) = CriarRepositorio();

        repositorio.CriarCamposDeUsuarioQueryNfse(null);

        var campo = Assert.Single(campos);
        Assert.Equal("TX_QueryPrint", campo.AliasID);
        Assert.Equal("Query NFSe", campo.Descr);
        AssertCampo(campo, "OINV", TiposDeCamposDoSap.db_Alpha, SubTiposDeCamposDoSap.st_None, 250);
    }

    [Fact]
    public void Deve_criar_campos_de_identificacao_do_cliente()
    {
        var (repositorio, campos) = CriarRepositorio();

        repositorio.CriarCamposDeUsuarioIdentificaaoClienteNoDocumento(null);

        Assert.Equal(new[] { "DAClienteBanco", "DAClienteEmpresa" }, campos.Select(x => x.AliasID));
        Assert.All(campos, campo => AssertCampo(campo, "OINV", TiposDeCamposDoSap.db_Alpha, SubTiposDeCamposDoSap.st_None, 30));
    }

    [Fact]
    public void Deve_criar_campos_de_multa_e_juros_na_nota_e_no_lancamento()
    {
        var empresa = new EmpresaLocal();
        var (repositorio, campos) = CriarRepositorio();

        repositorio.CriarCamposDeUsuarioMultaJurosNoDocumento(empresa);

        // Order matters here: the Multa and Juros pair goes to OINV first, then the same pair goes
        // to OJDT.
        Assert.Equal(new[] { "OINV", "OINV", "OJDT", "OJDT" }, campos.Select(x => x.TableID));
        Assert.Equal(new[] { "IV_Multa", "IV_Juros", "IV_Multa", "IV_Juros" }, campos.Select(x => x.AliasID));
        // Each field's own TableID is passed as the expected table, so this line checks only type,
        // subtype and size; the tables were checked on the line above.
        Assert.All(campos, campo => AssertCampo(campo, campo.TableID, TiposDeCamposDoSap.db_Float, SubTiposDeCamposDoSap.st_Price, 18));
    }

    /// <summary>
    /// A new mock and an empty list are built on each call, so fields captured in one test never
    /// appear in another.
    /// </summary>
    private static (ITodosOsContratoBancarioCriacaoDeCampoDeUsuario Repositorio, List<CampoDeUsuarioDoSap> CamposIncluidos) CriarRepositorio()
    {
        var campos = new List<CampoDeUsuarioDoSap>();
        var criadorDeCamposDoSbo = new Mock<ITodosOsCamposDeUsuariosDoSap>();

        // Every call to Incluir appends its fields to one list, so fields created across several
        // calls are all checked together.
        criadorDeCamposDoSbo
            .Setup(x => x.Incluir(It.IsAny<EmpresaLocal?>(), It.IsAny<CampoDeUsuarioDoSap[]>()))
            .Callback<EmpresaLocal?, CampoDeUsuarioDoSap[]>((_, camposIncluidos) => campos.AddRange(camposIncluidos));

        var repositorio = new TodosOsContratoBancarioCriacaoDeCampoDeUsuario(criadorDeCamposDoSbo.Object);

        return (repositorio, campos);
    }

    /// <summary>
    /// Asserts the four properties that all creation tests share; each test checks alias and
    /// description itself.
    /// </summary>
    private static void AssertCampo(CampoDeUsuarioDoSap campo, string tabela, TiposDeCamposDoSap tipo, SubTiposDeCamposDoSap subtipo, short tamanho)
    {
        Assert.Equal(tabela, campo.TableID);
        Assert.Equal(tipo, campo.Type);
        Assert.Equal(subtipo, campo.SubType);
        Assert.Equal((short?)tamanho, campo.EditSize);
    }
}
