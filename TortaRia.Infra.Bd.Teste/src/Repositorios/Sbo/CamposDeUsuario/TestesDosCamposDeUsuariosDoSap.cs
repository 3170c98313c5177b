/*
 * Tests the repository for SAP user fields against the migrated test database and a Moq-configured
 * SAPbobsCOM company. Each test clears and seeds CUFD or OUTB through the database helper, calls
 * one repository operation, then checks either the rows it returns or what it wrote into
 * UserFieldsMD, UserTablesMD and ValidValuesMD objects. Calls that reach SAP go through the shared
 * configurable transaction control. A test sets CompanyParaRetornar before acting, reads
 * EmpresaDoSapRecebida to see which company the transaction was opened with, and clears that state
 * in finally. Private helpers at the end build the Moq objects and reset that shared state.
 */
using Microsoft.Extensions.DependencyInjection;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CamposDeUsuario;

/// <summary>
/// The named xUnit collection keeps these tests from running in parallel with other classes in it.
/// This matters because the tests clear CUFD or OUTB and change the same transaction control.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDosCamposDeUsuariosDoSap
{
    /// <summary>
    /// Table names are passed to the database helper exactly as written. TabelaDeTeste is the table
    /// whose fields are seeded and queried. Rows seeded for OITM are there so the table filter has
    /// something it must exclude.
    /// </summary>
    private const string TabelaCufd = "CUFD";
    private const string TabelaOutb = "OUTB";
    private const string TabelaDeTeste = "OCRD";
    /// <summary>
    /// These ids keep the two rows seeded for one table distinct. IdPrimeiroCampo is also reused as
    /// the branch code of the EmpresaLocal instances.
    /// </summary>
    private const int IdPrimeiroCampo = 1;
    private const int IdSegundoCampo = 2;
    /// <summary>
    /// Add() results that the Moq objects return. The tests expect no exception when Add() yields
    /// 0, and the failure tests return -1 instead.
    /// </summary>
    private const int RetornoDeSucessoDoSap = 0;

    /// <summary>
    /// Typed as the domain interface but resolved as the concrete Linq2Db class, whose private
    /// Incluir overload the reflection tests look up.
    /// </summary>
    private readonly MeldeVel.Dominio.Sbo.CamposDeUsuario.ITodosOsCamposDeUsuariosDoSap _camposDeUsuario;
    /// <summary>
    /// _empresaLogada supplies CompanyDb, so local companies point at the database the rows are
    /// seeded into. _empresaDoSapConectada is the exact instance the transaction is expected to
    /// receive when no local company is passed.
    /// </summary>
    private readonly MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaLogada _empresaLogada;
    private readonly MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly EstruturaParaTestes.IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Shared, configurable transaction control. CompanyParaRetornar is the company handed to the
    /// repository inside a transaction, EmpresaDoSapRecebida records which company the transaction
    /// was opened for, and QuantidadeDeChamadasParaComplete counts completions.
    /// </summary>
    private readonly EstruturaParaTestes.ControleDeTransacaoComCompanyConfiguravelParaTeste _controleDeTransacaoConfiguravel;

    public TestesDosCamposDeUsuariosDoSap(EstruturaParaTestes.TesteFixture fixture)
    {
        // xUnit creates a new instance for each test, so the migrations run before every test and
        // the CUFD and OUTB schema exists before any seeding.
        fixture.Provider.GetRequiredService<EstruturaParaTestes.IFabricaDeMigracoes>().RodarTodasMigracoes();
        // Resolved by concrete type, so the provider must register that class itself, not only the
        // interface.
        _camposDeUsuario = fixture.Provider.GetRequiredService<MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario.TodosOsCamposDeUsuariosDoSap>()
            ?? throw new Exception("Serviço TodosOsCamposDeUsuariosDoSap não encontrado");

        _empresaLogada = fixture.Provider.GetRequiredService<MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaLogada>();
        _empresaDoSapConectada = fixture.Provider.GetRequiredService<MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada>();
        _banco = fixture.Provider.GetRequiredService<EstruturaParaTestes.IBancoDeDadosParaTeste>();
        _controleDeTransacaoConfiguravel = fixture.Provider.GetRequiredService<EstruturaParaTestes.ControleDeTransacaoComCompanyConfiguravelParaTeste>();
    }

    /// <summary>
    /// Three rows are seeded, two for TabelaDeTeste and one for OITM. ObterTodos filtered by
    /// TabelaDeTeste must return exactly 2, all with TableID equal to TabelaDeTeste.
    /// </summary>
    [Fact]
    public void Deve_ser_possivel_obter_todos_os_campos_de_usuario_de_uma_tabela()
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdPrimeiroCampo, "CampoUm"));
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdSegundoCampo, "CampoDois"));
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd("OITM", IdPrimeiroCampo, "CampoOutraTab"));

        var campos = _camposDeUsuario.ObterTodos(_empresaLogada, TabelaDeTeste);

        Assert.Equal(2, campos.Count);
        Assert.All(campos, campo => Assert.Equal(TabelaDeTeste, campo.TableID));
    }

    /// <summary>
    /// Only a row for another table exists, so filtering by TabelaDeTeste is expected to give an
    /// empty list rather than null or an exception.
    /// </summary>
    [Fact]
    public void Deve_retornar_lista_vazia_quando_a_tabela_nao_possui_campos_de_usuario()
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd("OITM", IdPrimeiroCampo, "CampoOutraTab"));

        var campos = _camposDeUsuario.ObterTodos(_empresaLogada, TabelaDeTeste);

        Assert.Empty(campos);
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_nenhuma_tabela_e_informada()
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdPrimeiroCampo, "CampoUm"));
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdSegundoCampo, "CampoDois"));

        // An empty table collection must return no fields even though CUFD holds rows for
        // TabelaDeTeste, so an empty filter does not mean all tables.
        var campos = _camposDeUsuario.ObterTodos(_empresaLogada, []);

        Assert.Empty(campos);
    }

    [Fact]
    public void Deve_confirmar_que_um_campo_de_usuario_existe_informando_o_prefixo_U()
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdPrimeiroCampo, "CampoTeste"));

        // The seeded alias is CampoTeste while the query passes U_CampoTeste, so ExisteCampo is
        // expected to match the alias that follows the U_ prefix.
        var existe = _camposDeUsuario.ExisteCampo(_empresaLogada, TabelaDeTeste, "U_CampoTeste");

        Assert.True(existe);
    }

    [Fact]
    public void Deve_confirmar_que_um_campo_de_usuario_nao_existe()
    {
        _banco.LimparTabela(TabelaCufd);

        // With CUFD empty, the lookup must return false instead of throwing.
        var existe = _camposDeUsuario.ExisteCampo(_empresaLogada, TabelaDeTeste, "U_CampoInexistente");

        Assert.False(existe);
    }

    [Fact]
    public void Deve_confirmar_que_os_campos_existem_para_uma_tabela_padrao()
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdPrimeiroCampo, "CampoTeste"));
        var campo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = TabelaDeTeste,
            AliasID = "CampoTeste",
            TabelaDeUsuario = false
        };

        // A null company still finds the row inserted through _banco, so the lookup must read the
        // same database the test seeds.
        var existe = _camposDeUsuario.ExisteCampos(null, campo);

        Assert.True(existe);
    }

    [Fact]
    public void Deve_confirmar_que_os_campos_existem_para_uma_tabela_de_usuario_prefixada_com_arroba()
    {
        // CUFD stores this user-table field under @TABTESTE, while the field object carries
        // TABTESTE with TabelaDeUsuario true. ExisteCampos is expected to add the @ before
        // comparing.
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd("@TABTESTE", IdPrimeiroCampo, "CampoTeste"));
        var campo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = "TABTESTE",
            AliasID = "CampoTeste",
            TabelaDeUsuario = true
        };

        var existe = _camposDeUsuario.ExisteCampos(null, campo);

        Assert.True(existe);
    }

    [Fact]
    public void Deve_confirmar_que_os_campos_nao_existem_quando_o_alias_nao_confere()
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdPrimeiroCampo, "CampoTeste"));
        var campo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = TabelaDeTeste,
            AliasID = "OutroCampo",
            TabelaDeUsuario = false
        };

        // Same table but a different alias, so existence requires both TableID and AliasID to
        // match.
        var existe = _camposDeUsuario.ExisteCampos(null, campo);

        Assert.False(existe);
    }

    [Fact]
    public void Deve_confirmar_que_os_campos_existem_informando_uma_empresa_local_nao_nula()
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdPrimeiroCampo, "CampoTeste"));
        // The local company reuses the logged company's CompanyDb, so the lookup reads the same
        // database the row was inserted into.
        var empresaInformada = new MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal
        {
            BancoDeDados = _empresaLogada.CompanyDb,
            CodigoDaFilial = IdPrimeiroCampo,
            NomeDaEmpresa = "Empresa Informada"
        };
        var campo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = TabelaDeTeste,
            AliasID = "CampoTeste",
            TabelaDeUsuario = false
        };

        var existe = _camposDeUsuario.ExisteCampos(empresaInformada, campo);

        Assert.True(existe);
    }

    [Fact]
    public void Deve_confirmar_que_uma_tabela_de_usuario_existe()
    {
        _banco.LimparTabela(TabelaOutb);
        _banco.Inserir(TabelaOutb, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaOutb("TABTESTE"));

        // OUTB holds TABTESTE without the @, yet the query for @TABTESTE must report true, so the
        // prefix is expected to be removed before comparing.
        var existe = _camposDeUsuario.ExisteTabelaDeUsuario("@TABTESTE", null);

        Assert.True(existe);
    }

    [Fact]
    public void Deve_confirmar_que_uma_tabela_de_usuario_nao_existe()
    {
        _banco.LimparTabela(TabelaOutb);

        var existe = _camposDeUsuario.ExisteTabelaDeUsuario("@TABINEXISTENTE", null);

        Assert.False(existe);
    }

    [Fact]
    public void Nao_deve_tentar_criar_uma_tabela_de_usuario_que_ja_existe()
    {
        _banco.LimparTabela(TabelaOutb);
        _banco.Inserir(TabelaOutb, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaOutb("TABTESTE"));

        // No company is set on the transaction control here. The test passes only if the existing
        // OUTB row makes CriarTabelaUsuario return without reaching SAP.
        var excecao = Record.Exception(() => _camposDeUsuario.CriarTabelaUsuario("TABTESTE", "Descrição de teste", null));

        Assert.Null(excecao);
    }

    [Fact]
    public void Deve_lancar_excecao_ao_tentar_criar_uma_tabela_de_usuario_que_ainda_nao_existe_pois_o_sap_nao_esta_conectado()
    {
        var empresaInformada = new MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal
        {
            BancoDeDados = _empresaLogada.CompanyDb,
            CodigoDaFilial = IdPrimeiroCampo,
            NomeDaEmpresa = "Empresa Informada"
        };

        _banco.LimparTabela(TabelaOutb);

        // OUTB is empty and no company has been set on the transaction control, so creation has to
        // reach SAP and fail. ThrowsAny accepts any exception type.
        Assert.ThrowsAny<Exception>(() =>
            _camposDeUsuario.CriarTabelaUsuario("TABTESTE", "Descrição de teste", empresaInformada));
    }

    [Fact]
    public void Deve_criar_uma_tabela_de_usuario_no_sap_quando_nao_possui()
    {
        _banco.LimparTabela(TabelaOutb);

        // SetupProperty makes TableName and TableDescription keep whatever the repository assigns,
        // so the asserts below can read them back.
        var tabelaDoSapMock = new Mock<SAPbobsCOM.UserTablesMD>();
        tabelaDoSapMock.SetupProperty(x => x.TableName);
        tabelaDoSapMock.SetupProperty(x => x.TableDescription);

        tabelaDoSapMock
            .Setup(x => x.Add())
            .Returns(RetornoDeSucessoDoSap);

        var companyMock = new Mock<SAPbobsCOM.ICompany>();
        companyMock
            .Setup(x => x.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserTables))
            .Returns(tabelaDoSapMock.Object);

        // The transaction control hands this company to the repository. It is cleared in finally
        // even when an assertion fails.
        _controleDeTransacaoConfiguravel.CompanyParaRetornar = companyMock.Object;

        try
        {
            // Record.Exception returns the thrown exception or null, so the remaining checks on
            // the Moq objects still run after a success.
            var excecao = Record.Exception(() =>
                _camposDeUsuario.CriarTabelaUsuario("TABTESTE", "Descrição de teste", null));

            Assert.Null(excecao);
            // The repository must copy the name and description into the UserTablesMD, request it
            // once through GetBusinessObject(oUserTables), and call Add exactly once.
            Assert.Equal("TABTESTE", tabelaDoSapMock.Object.TableName);
            Assert.Equal("Descrição de teste", tabelaDoSapMock.Object.TableDescription);
            tabelaDoSapMock.Verify(x => x.Add(), Times.Once);
            companyMock.Verify(x => x.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserTables), Times.Once);
        }
        finally
        {
            _controleDeTransacaoConfiguravel.CompanyParaRetornar = null;
        }
    }

    [Fact]
    public void Deve_lancar_excecao_com_a_mensagem_do_sap_ao_falhar_ao_criar_uma_tabela_de_usuario()
    {
        _banco.LimparTabela(TabelaOutb);
        var mensagemDoSap = "Erro simulado ao criar a tabela de usuário";

        var tabelaDoSapMock = new Mock<SAPbobsCOM.UserTablesMD>();
        tabelaDoSapMock.SetupProperty(x => x.TableName);
        tabelaDoSapMock.SetupProperty(x => x.TableDescription);

        tabelaDoSapMock
            .Setup(x => x.Add())
            .Returns(-1);

        var companyMock = new Mock<SAPbobsCOM.ICompany>();
        companyMock
            .Setup(x => x.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserTables))
            .Returns(tabelaDoSapMock.Object);
        // GetLastError has two out parameters, so Moq needs the custom ObterUltimoErroCallback
        // delegate to assign them. The callback writes -1 and the test's message.
        companyMock
            .Setup(x => x.GetLastError(out It.Ref<int>.IsAny, out It.Ref<string>.IsAny))
            .Callback(new ObterUltimoErroCallback((out int codigo, out string mensagem) =>
            {
                codigo = -1;
                mensagem = mensagemDoSap;
            }));

        _controleDeTransacaoConfiguravel.CompanyParaRetornar = companyMock.Object;

        try
        {
            var excecao = Assert.Throws<Exception>(() =>
                _camposDeUsuario.CriarTabelaUsuario("TABTESTE", "Descrição de teste", null));

            // For tables, the exception message must be exactly the text SAP returned, with no
            // extra formatting, and GetLastError must be read exactly once.
            Assert.Equal(mensagemDoSap, excecao.Message);
            tabelaDoSapMock.Verify(x => x.Add(), Times.Once);
            companyMock.Verify(x => x.GetLastError(out It.Ref<int>.IsAny, out It.Ref<string>.IsAny), Times.Once);
        }
        finally
        {
            _controleDeTransacaoConfiguravel.CompanyParaRetornar = null;
        }
    }

    [Fact]
    public void Nao_deve_tentar_incluir_um_campo_de_usuario_que_ja_existe()
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdPrimeiroCampo, "CampoTeste"));
        var campo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = TabelaDeTeste,
            AliasID = "CampoTeste",
            TabelaDeUsuario = false
        };

        // Including a field that already exists must not add a second CUFD row. Assert.Single over
        // the whole table checks that exactly one matching row remains.
        _camposDeUsuario.Incluir(null, campo);

        var campos = _banco.ObterTodos<MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap>();
        Assert.Single(campos, c => c.TableID == TabelaDeTeste && c.AliasID == "CampoTeste");
    }

    [Fact]
    public void Nao_deve_incluir_nenhum_campo_de_um_lote_em_que_todos_ja_existem()
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdPrimeiroCampo, "CampoUm"));
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdSegundoCampo, "CampoDois"));
        var primeiroCampo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = TabelaDeTeste,
            AliasID = "CampoUm",
            TabelaDeUsuario = false
        };
        var segundoCampo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = TabelaDeTeste,
            AliasID = "CampoDois",
            TabelaDeUsuario = false
        };

        // Both fields of the batch already exist, so the table must still hold exactly the 2
        // seeded rows afterward.
        _camposDeUsuario.Incluir(null, [primeiroCampo, segundoCampo]);

        var campos = _banco.ObterTodos<MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap>();
        Assert.Equal(2, campos.Count);
    }

    [Fact]
    public void Nao_deve_tentar_incluir_um_campo_de_usuario_que_ja_existe_informando_uma_empresa_local_nao_nula()
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdPrimeiroCampo, "CampoTeste"));
        var empresaInformada = new MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal
        {
            BancoDeDados = _empresaLogada.CompanyDb,
            CodigoDaFilial = IdPrimeiroCampo,
            NomeDaEmpresa = "Empresa Informada"
        };
        var campo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = TabelaDeTeste,
            AliasID = "CampoTeste",
            TabelaDeUsuario = false
        };

        _camposDeUsuario.Incluir(empresaInformada, campo);

        var campos = _banco.ObterTodos<MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap>();
        Assert.Single(campos, c => c.TableID == TabelaDeTeste && c.AliasID == "CampoTeste");
    }

    [Fact]
    public void Deve_lancar_excecao_ao_tentar_incluir_um_campo_de_usuario_que_ainda_nao_existe()
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = TabelaDeTeste,
            AliasID = "CampoNovo",
            TabelaDeUsuario = false
        };

        // CUFD is empty and no company is set on the transaction control, so including a new field
        // must fail instead of doing nothing.
        Assert.ThrowsAny<Exception>(() => _camposDeUsuario.Incluir(null, campo));
    }

    [Fact]
    public void Deve_incluir_um_campo_de_usuario_no_sap_com_subtipo_e_valores_adicionais_quando_nao_existe()
    {
        _banco.LimparTabela(TabelaCufd);
        // Every optional property is filled. The asserts below check that each value lands on the
        // UserFieldsMD, that domain enums reach the SAP enums by a plain cast, and that Mandatory
        // is forced to tNO.
        var campo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = TabelaDeTeste,
            AliasID = "CampoRico",
            Descr = "Campo de teste rico",
            TabelaDeUsuario = false,
            Type = MeldeVel.Dominio.Sbo.CamposDeUsuario.TiposDeCamposDoSap.db_Numeric,
            SubType = MeldeVel.Dominio.Sbo.CamposDeUsuario.SubTiposDeCamposDoSap.st_Percentage,
            LinkedTo = "OITM",
            ValorPadrao = "0",
            EditSize = 10,
            LinkedSystemObject = 2,
            ValoresValidos = new Dictionary<string, string> { { "1", "Um" }, { "2", "Dois" } }
        };
        var valoresValidosDoSap = new Mock<SAPbobsCOM.ValidValuesMD>();
        valoresValidosDoSap.SetupProperty(x => x.Value);
        valoresValidosDoSap.SetupProperty(x => x.Description);

        var campoDoSapMock = new Mock<SAPbobsCOM.UserFieldsMD>();
        campoDoSapMock.SetupProperty(x => x.TableName);
        campoDoSapMock.SetupProperty(x => x.Name);
        campoDoSapMock.SetupProperty(x => x.Description);
        campoDoSapMock.SetupProperty(x => x.Type);
        campoDoSapMock.SetupProperty(x => x.Mandatory);
        campoDoSapMock.SetupProperty(x => x.LinkedTable);
        campoDoSapMock.SetupProperty(x => x.DefaultValue);
        campoDoSapMock.SetupProperty(x => x.SubType);
        campoDoSapMock.SetupProperty(x => x.EditSize);
        campoDoSapMock.SetupProperty(x => x.LinkedSystemObject);
        // ValidValues always returns the same object, so the repository writes every pair through
        // that one instance.
        campoDoSapMock.Setup(x => x.ValidValues).Returns(valoresValidosDoSap.Object);
        campoDoSapMock
            .Setup(x => x.Add())
            .Returns(RetornoDeSucessoDoSap);

        var companyMock = new Mock<SAPbobsCOM.ICompany>();
        companyMock
            .Setup(x => x.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields))
            .Returns(campoDoSapMock.Object);

        _controleDeTransacaoConfiguravel.CompanyParaRetornar = companyMock.Object;

        try
        {
            var excecao = Record.Exception(() => _camposDeUsuario.Incluir(null, campo));

            Assert.Null(excecao);
            Assert.Equal(campo.TableID, campoDoSapMock.Object.TableName);
            Assert.Equal(campo.AliasID, campoDoSapMock.Object.Name);
            Assert.Equal(campo.Descr, campoDoSapMock.Object.Description);
            Assert.Equal((SAPbobsCOM.BoFieldTypes)campo.Type, campoDoSapMock.Object.Type);
            Assert.Equal(SAPbobsCOM.BoYesNoEnum.tNO, campoDoSapMock.Object.Mandatory);
            Assert.Equal(campo.LinkedTo, campoDoSapMock.Object.LinkedTable);
            Assert.Equal(campo.ValorPadrao, campoDoSapMock.Object.DefaultValue);
            Assert.Equal((SAPbobsCOM.BoFldSubTypes)campo.SubType, campoDoSapMock.Object.SubType);
            // EditSize is nullable on the domain object; .Value is compared with the int the SAP
            // object received.
            Assert.Equal(campo.EditSize.Value, campoDoSapMock.Object.EditSize);
            Assert.Equal((SAPbobsCOM.UDFLinkedSystemObjectTypesEnum)campo.LinkedSystemObject, campoDoSapMock.Object.LinkedSystemObject);
            // The two valid values are expected to cause exactly one Add on ValidValuesMD.
            valoresValidosDoSap.Verify(x => x.Add(), Times.Once);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
            companyMock.Verify(x => x.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields), Times.Once);
        }
        finally
        {
            _controleDeTransacaoConfiguravel.CompanyParaRetornar = null;
        }
    }

    [Fact]
    public void Deve_extourar_erro_do_sap_ao_adicionar_campo_de_usuario_existente()
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = TabelaDeTeste,
            AliasID = "CampoComErro",
            TabelaDeUsuario = false
        };

        var campoDoSapMock = new Mock<SAPbobsCOM.UserFieldsMD>();
        campoDoSapMock.SetupProperty(x => x.TableName);
        campoDoSapMock.SetupProperty(x => x.Name);
        campoDoSapMock.SetupProperty(x => x.Description);
        campoDoSapMock.SetupProperty(x => x.Type);
        campoDoSapMock.SetupProperty(x => x.Mandatory);
        campoDoSapMock
            .Setup(x => x.Add())
            .Returns(-1);

        // Traced expected text: code -5002, description "Campo já existe (simulado)" and
        // OCRD:CampoComErro give "Erro [-5002 - Campo já existe (simulado)], ao criar o Campo de
        // Usuário [OCRD:CampoComErro]".
        var mensagemEsperada = $"Erro [{-5002} - {"Campo já existe (simulado)"}], ao criar o Campo de Usuário [{campo.TableID}:{campo.AliasID}]";

        var companyMock = new Mock<SAPbobsCOM.ICompany>();
        companyMock
            .Setup(x => x.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields))
            .Returns(campoDoSapMock.Object);
        // Unlike table creation, the field path is expected to read GetLastErrorCode and
        // GetLastErrorDescription separately, each exactly once as verified below.
        companyMock
            .Setup(x => x.GetLastErrorCode())
            .Returns(-5002);
        companyMock
            .Setup(x => x.GetLastErrorDescription())
            .Returns("Campo já existe (simulado)");

        _controleDeTransacaoConfiguravel.CompanyParaRetornar = companyMock.Object;

        try
        {
            var excecao = Assert.Throws<Exception>(() => _camposDeUsuario.Incluir(null, campo));

            Assert.Equal(mensagemEsperada, excecao.Message);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
            companyMock.Verify(x => x.GetLastErrorCode(), Times.Once);
            companyMock.Verify(x => x.GetLastErrorDescription(), Times.Once);
        }
        finally
        {
            _controleDeTransacaoConfiguravel.CompanyParaRetornar = null;
        }
    }

    [Fact]
    public void Deve_confirmar_a_transacao_ao_incluir_um_lote_de_campos_de_usuario_informando_a_empresa_do_sap_conectada()
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(TabelaDeTeste, IdPrimeiroCampo, "CampoExistente"));
        var campo = new MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            TableID = TabelaDeTeste,
            AliasID = "CampoExistente",
            TabelaDeUsuario = false
        };
        // Reflection finds the non-public instance overload by its exact parameter types. If that
        // signature changes, GetMethod returns null and the test fails with the message below.
        var metodoIncluir = typeof(MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario.TodosOsCamposDeUsuariosDoSap)
            .GetMethod(
                "Incluir",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                new[] { typeof(MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada), typeof(MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap[]) })
            ?? throw new Exception("Método privado Incluir(IEmpresaDoSapConectada, CampoDeUsuarioDoSap[]) não encontrado");
        var companyMock = new Mock<SAPbobsCOM.ICompany>();

        _controleDeTransacaoConfiguravel.CompanyParaRetornar = companyMock.Object;
        // The counter starts at 0 so the assertion counts only the calls made by this invocation.
        _controleDeTransacaoConfiguravel.QuantidadeDeChamadasParaComplete = 0;

        try
        {
            // MethodInfo.Invoke wraps any exception thrown inside the method in
            // TargetInvocationException, so a failure here surfaces as that type.
            metodoIncluir.Invoke(_camposDeUsuario, [_empresaDoSapConectada, new[] { campo }]);

            // A single field that already exists is still expected to produce two Complete calls
            // on the transaction control through this private path.
            Assert.Equal(2, _controleDeTransacaoConfiguravel.QuantidadeDeChamadasParaComplete);
        }
        finally
        {
            _controleDeTransacaoConfiguravel.CompanyParaRetornar = null;
        }
    }

    [Fact]
    public void Deve_incluir_o_campo_sem_preencher_as_propriedades_opcionais_quando_nao_informadas()
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais("CampoNovo", TabelaDeTeste);
        var campoDoSapMock = CriarCampoDoSapMock();
        var companyMock = ConfigurarCompanyComCampoDoSap(campoDoSapMock.Object);

        try
        {
            _camposDeUsuario.Incluir(null, campo);

            Assert.Equal(campo.TableID, campoDoSapMock.Object.TableName);
            Assert.Equal(campo.AliasID, campoDoSapMock.Object.Name);
            Assert.Equal(campo.Descr, campoDoSapMock.Object.Description);
            Assert.Equal((SAPbobsCOM.BoFieldTypes)campo.Type, campoDoSapMock.Object.Type);
            Assert.Equal(SAPbobsCOM.BoYesNoEnum.tNO, campoDoSapMock.Object.Mandatory);
            // VerifySet with Times.Never proves each optional setter was never called, which is
            // stronger than checking the value is still the default.
            campoDoSapMock.VerifySet(x => x.LinkedTable = It.IsAny<string>(), Times.Never);
            campoDoSapMock.VerifySet(x => x.DefaultValue = It.IsAny<string>(), Times.Never);
            campoDoSapMock.VerifySet(x => x.SubType = It.IsAny<SAPbobsCOM.BoFldSubTypes>(), Times.Never);
            campoDoSapMock.VerifySet(x => x.EditSize = It.IsAny<int>(), Times.Never);
            campoDoSapMock.VerifySet(x => x.LinkedSystemObject = It.IsAny<SAPbobsCOM.UDFLinkedSystemObjectTypesEnum>(), Times.Never);
            // When no valid values are given, even reading the ValidValues property is expected
            // not to happen.
            campoDoSapMock.Verify(x => x.ValidValues, Times.Never);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
            companyMock.Verify(x => x.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Deve_ignorar_o_tamanho_de_edicao_zerado_e_a_lista_de_valores_validos_vazia()
    {
        _banco.LimparTabela(TabelaCufd);
        // An edit size of 0 and an empty valid-value collection must both count as absent: no
        // EditSize assignment and no ValidValues read.
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais(
            "CampoNovo",
            TabelaDeTeste,
            tamanhoDeEdicao: 0,
            valoresValidos: DadosDeCampoDeUsuarioDoSapParaTeste.ObterNenhumValorValido());
        var campoDoSapMock = CriarCampoDoSapMock();
        ConfigurarCompanyComCampoDoSap(campoDoSapMock.Object);

        try
        {
            _camposDeUsuario.Incluir(null, campo);

            campoDoSapMock.VerifySet(x => x.EditSize = It.IsAny<int>(), Times.Never);
            campoDoSapMock.Verify(x => x.ValidValues, Times.Never);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Deve_preencher_o_tamanho_de_edicao_quando_informado_e_diferente_de_zero()
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais(
            "CampoNovo",
            TabelaDeTeste,
            tamanhoDeEdicao: 10);
        var campoDoSapMock = CriarCampoDoSapMock();
        ConfigurarCompanyComCampoDoSap(campoDoSapMock.Object);

        try
        {
            _camposDeUsuario.Incluir(null, campo);

            // With 10, the setter must run exactly once and the SAP object must hold 10.
            Assert.Equal(10, campoDoSapMock.Object.EditSize);
            campoDoSapMock.VerifySet(x => x.EditSize = It.IsAny<int>(), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    /// <summary>
    /// Runs twice, once with null and once with 0. Both must skip the EditSize setter while the
    /// field's Add still runs once.
    /// </summary>
    [Theory]
    [InlineData(null)]
    [InlineData((short)0)]
    public void Nao_deve_preencher_o_tamanho_de_edicao_quando_nao_informado_ou_igual_a_zero(short? tamanhoDeEdicao)
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais(
            "CampoNovo",
            TabelaDeTeste,
            tamanhoDeEdicao: tamanhoDeEdicao);
        var campoDoSapMock = CriarCampoDoSapMock();
        ConfigurarCompanyComCampoDoSap(campoDoSapMock.Object);

        try
        {
            _camposDeUsuario.Incluir(null, campo);

            campoDoSapMock.VerifySet(x => x.EditSize = It.IsAny<int>(), Times.Never);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Deve_preencher_o_unico_valor_valido_sem_adicionar_uma_nova_linha_de_valores_validos()
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais(
            "CampoNovo",
            TabelaDeTeste,
            valoresValidos: DadosDeCampoDeUsuarioDoSapParaTeste.ObterUmValorValido());
        var valoresValidosDoSapMock = CriarValoresValidosMock();
        var campoDoSapMock = CriarCampoDoSapMock(valoresValidosDoSapMock.Object);
        ConfigurarCompanyComCampoDoSap(campoDoSapMock.Object);

        try
        {
            _camposDeUsuario.Incluir(null, campo);

            // With the single pair ("1", "Um"), the values go into the current ValidValuesMD line
            // and its Add is never called. Only the field's own Add runs.
            Assert.Equal("1", valoresValidosDoSapMock.Object.Value);
            Assert.Equal("Um", valoresValidosDoSapMock.Object.Description);
            valoresValidosDoSapMock.Verify(x => x.Add(), Times.Never);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Deve_adicionar_uma_nova_linha_de_valores_validos_a_partir_do_segundo_valor()
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoComTodosOsOpcionais(
            DadosDeCampoDeUsuarioDoSapParaTeste.ObterDoisValoresValidos());
        var valoresValidosDoSapMock = CriarValoresValidosMock();
        var campoDoSapMock = CriarCampoDoSapMock(valoresValidosDoSapMock.Object);
        ConfigurarCompanyComCampoDoSap(campoDoSapMock.Object);

        try
        {
            _camposDeUsuario.Incluir(null, campo);

            // With two pairs, the object ends up holding the second pair ("2", "Dois") and Add on
            // ValidValuesMD runs once. Compare the single-pair test, where it runs zero times.
            Assert.Equal("2", valoresValidosDoSapMock.Object.Value);
            Assert.Equal("Dois", valoresValidosDoSapMock.Object.Description);
            valoresValidosDoSapMock.Verify(x => x.Add(), Times.Once);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Deve_propagar_a_excecao_sem_liberar_objeto_quando_o_sap_nao_retornar_o_campo_de_usuario()
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais("CampoNovo", TabelaDeTeste);
        // GetBusinessObject returns null here. The test expects the resulting
        // NullReferenceException to propagate unwrapped, after exactly one request for
        // oUserFields.
        var companyMock = ConfigurarCompanyComCampoDoSap(null);

        void Incluir() => _camposDeUsuario.Incluir(null, campo);

        try
        {
            Assert.Throws<NullReferenceException>(Incluir);
            companyMock.Verify(x => x.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Nao_deve_incluir_o_campo_de_tabela_de_usuario_que_ja_existe_com_o_prefixo_arroba()
    {
        // CUFD holds the field under @TABTESTE, the prefixed name of the user table, so Incluir is
        // expected to skip it before opening any transaction. EmpresaDoSapRecebida must stay null
        // and no business object may be requested.
        SemearCampoExistente("@TABTESTE");
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais(
            "CampoExistente",
            "TABTESTE",
            tabelaDeUsuario: true);
        var companyMock = ConfigurarCompanyComCampoDoSap(CriarCampoDoSapMock().Object);

        try
        {
            _camposDeUsuario.Incluir(null, campo);

            Assert.Null(_controleDeTransacaoConfiguravel.EmpresaDoSapRecebida);
            companyMock.Verify(x => x.GetBusinessObject(It.IsAny<SAPbobsCOM.BoObjectTypes>()), Times.Never);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Deve_incluir_o_campo_de_tabela_de_usuario_no_sap_com_o_nome_da_tabela_sem_o_prefixo_arroba()
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais(
            "CampoNovo",
            "TABTESTE",
            tabelaDeUsuario: true);
        var campoDoSapMock = CriarCampoDoSapMock();
        ConfigurarCompanyComCampoDoSap(campoDoSapMock.Object);

        try
        {
            _camposDeUsuario.Incluir(null, campo);

            // The field for a user table is sent to SAP with TableName TABTESTE, without the @
            // used in CUFD.
            Assert.Equal("TABTESTE", campoDoSapMock.Object.TableName);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Nao_deve_incluir_o_campo_de_tabela_de_usuario_quando_a_transacao_encontra_o_campo_sem_o_prefixo_arroba()
    {
        // Here the row is stored as TABTESTE without the @. The check before the transaction
        // misses it, and a transaction is opened with the connected company. No business object is
        // requested, so the test expects a second existence check inside the transaction to find
        // the field by the unprefixed name.
        SemearCampoExistente("TABTESTE");
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais(
            "CampoExistente",
            "TABTESTE",
            tabelaDeUsuario: true);
        var companyMock = ConfigurarCompanyComCampoDoSap(CriarCampoDoSapMock().Object);

        try
        {
            _camposDeUsuario.Incluir(null, campo);

            Assert.Same(_empresaDoSapConectada, _controleDeTransacaoConfiguravel.EmpresaDoSapRecebida);
            companyMock.Verify(x => x.GetBusinessObject(It.IsAny<SAPbobsCOM.BoObjectTypes>()), Times.Never);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Deve_incluir_somente_os_campos_inexistentes_de_um_lote()
    {
        SemearCampoExistente(TabelaDeTeste);
        var campoExistente = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais("CampoExistente", TabelaDeTeste);
        var campoNovo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais("CampoNovo", TabelaDeTeste);
        var campoDoSapMock = CriarCampoDoSapMock();
        var companyMock = ConfigurarCompanyComCampoDoSap(campoDoSapMock.Object);

        try
        {
            // Of the two fields only CampoNovo is new. One GetBusinessObject call, one Add, and
            // Name left as CampoNovo show the existing field was filtered out.
            _camposDeUsuario.Incluir(null, campoExistente, campoNovo);

            Assert.Equal(campoNovo.AliasID, campoDoSapMock.Object.Name);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
            companyMock.Verify(x => x.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Nao_deve_abrir_transacao_quando_nenhum_campo_for_informado()
    {
        var companyMock = ConfigurarCompanyComCampoDoSap(CriarCampoDoSapMock().Object);

        // Incluir is called with no fields at all. The test expects no transaction to be opened
        // and no business object to be requested.
        void Incluir() => _camposDeUsuario.Incluir(null);

        try
        {
            Incluir();

            Assert.Null(_controleDeTransacaoConfiguravel.EmpresaDoSapRecebida);
            companyMock.Verify(x => x.GetBusinessObject(It.IsAny<SAPbobsCOM.BoObjectTypes>()), Times.Never);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Deve_incluir_o_campo_com_a_empresa_do_sap_conectada_quando_a_empresa_local_nao_for_informada()
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais("CampoNovo", TabelaDeTeste);
        var campoDoSapMock = CriarCampoDoSapMock();
        ConfigurarCompanyComCampoDoSap(campoDoSapMock.Object);

        try
        {
            _camposDeUsuario.Incluir(null, campo);

            // Assert.Same checks reference identity: with no local company, the transaction
            // receives the injected connected company itself.
            Assert.Same(_empresaDoSapConectada, _controleDeTransacaoConfiguravel.EmpresaDoSapRecebida);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Deve_incluir_o_campo_com_os_dados_da_empresa_local_quando_informada()
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais("CampoNovo", TabelaDeTeste);
        var empresaLocal = DadosDeCampoDeUsuarioDoSapParaTeste.ObterEmpresaLocal(_empresaLogada.CompanyDb);
        var campoDoSapMock = CriarCampoDoSapMock();
        ConfigurarCompanyComCampoDoSap(campoDoSapMock.Object);

        try
        {
            _camposDeUsuario.Incluir(empresaLocal, campo);

            // With a local company, a different object reaches the transaction. Its CompanyDb
            // comes from BancoDeDados, and CodigoDaFilial and NomeDaEmpresa are carried over.
            var empresaRecebida = _controleDeTransacaoConfiguravel.EmpresaDoSapRecebida;
            Assert.NotSame(_empresaDoSapConectada, empresaRecebida);
            Assert.Equal(empresaLocal.BancoDeDados, empresaRecebida.CompanyDb);
            Assert.Equal(empresaLocal.CodigoDaFilial, empresaRecebida.CodigoDaFilial);
            Assert.Equal(empresaLocal.NomeDaEmpresa, empresaRecebida.NomeDaEmpresa);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    [Fact]
    public void Deve_incluir_pelo_metodo_privado_o_campo_que_ainda_nao_existe()
    {
        _banco.LimparTabela(TabelaCufd);
        var campo = DadosDeCampoDeUsuarioDoSapParaTeste.ObterCampoSemOpcionais("CampoNovo", TabelaDeTeste);
        var campoDoSapMock = CriarCampoDoSapMock();
        ConfigurarCompanyComCampoDoSap(campoDoSapMock.Object);
        var metodoIncluir = typeof(MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario.TodosOsCamposDeUsuariosDoSap)
            .GetMethod(
                "Incluir",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                new[] { typeof(MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada), typeof(MeldeVel.Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap[]) })
            ?? throw new Exception("Método privado Incluir(IEmpresaDoSapConectada, CampoDeUsuarioDoSap[]) não encontrado");

        try
        {
            // Calls the private overload directly with a field absent from CUFD. It must create
            // the field through SAP, leaving Name set to its alias and Add called once.
            metodoIncluir.Invoke(_camposDeUsuario, [_empresaDoSapConectada, new[] { campo }]);

            Assert.Equal(campo.AliasID, campoDoSapMock.Object.Name);
            campoDoSapMock.Verify(x => x.Add(), Times.Once);
        }
        finally
        {
            RestaurarControleDeTransacao();
        }
    }

    private void SemearCampoExistente(string tabela)
    {
        _banco.LimparTabela(TabelaCufd);
        _banco.Inserir(TabelaCufd, DadosDeCampoDeUsuarioDoSapParaTeste.ObterLinhaCufd(tabela, IdPrimeiroCampo, "CampoExistente"));
    }

    /// <summary>
    /// Value and Description keep what is assigned, so tests can read back the last pair written.
    /// </summary>
    private static Mock<SAPbobsCOM.ValidValuesMD> CriarValoresValidosMock()
    {
        var valoresValidosDoSapMock = new Mock<SAPbobsCOM.ValidValuesMD>();
        valoresValidosDoSapMock.SetupProperty(x => x.Value);
        valoresValidosDoSapMock.SetupProperty(x => x.Description);
        return valoresValidosDoSapMock;
    }

    /// <summary>
    /// Tracks every property the repository may set and returns the given ValidValuesMD, or null,
    /// from ValidValues. Add returns the success value, so a field with no errors completes.
    /// </summary>
    private static Mock<SAPbobsCOM.UserFieldsMD> CriarCampoDoSapMock(SAPbobsCOM.ValidValuesMD? valoresValidos = null)
    {
        var campoDoSapMock = new Mock<SAPbobsCOM.UserFieldsMD>();
        campoDoSapMock.SetupProperty(x => x.TableName);
        campoDoSapMock.SetupProperty(x => x.Name);
        campoDoSapMock.SetupProperty(x => x.Description);
        campoDoSapMock.SetupProperty(x => x.Type);
        campoDoSapMock.SetupProperty(x => x.Mandatory);
        campoDoSapMock.SetupProperty(x => x.LinkedTable);
        campoDoSapMock.SetupProperty(x => x.DefaultValue);
        campoDoSapMock.SetupProperty(x => x.SubType);
        campoDoSapMock.SetupProperty(x => x.EditSize);
        campoDoSapMock.SetupProperty(x => x.LinkedSystemObject);
        campoDoSapMock.Setup(x => x.ValidValues).Returns(valoresValidos);
        campoDoSapMock
            .Setup(x => x.Add())
            .Returns(RetornoDeSucessoDoSap);
        return campoDoSapMock;
    }

    /// <summary>
    /// Puts the new company on the shared transaction control and clears EmpresaDoSapRecebida, so a
    /// later read reflects only the transaction opened by the call under test. Passing null makes
    /// GetBusinessObject(oUserFields) return null.
    /// </summary>
    private Mock<SAPbobsCOM.ICompany> ConfigurarCompanyComCampoDoSap(SAPbobsCOM.UserFieldsMD? campoDoSap)
    {
        var companyMock = new Mock<SAPbobsCOM.ICompany>();
        companyMock
            .Setup(x => x.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserFields))
            .Returns(campoDoSap);

        _controleDeTransacaoConfiguravel.CompanyParaRetornar = companyMock.Object;
        _controleDeTransacaoConfiguravel.EmpresaDoSapRecebida = null;
        return companyMock;
    }

    /// <summary>
    /// Clears the state that ConfigurarCompanyComCampoDoSap sets. It is called from finally so a
    /// failed assertion does not leave a company behind for the next test.
    /// </summary>
    private void RestaurarControleDeTransacao()
    {
        _controleDeTransacaoConfiguravel.CompanyParaRetornar = null;
        _controleDeTransacaoConfiguravel.EmpresaDoSapRecebida = null;
    }

    /// <summary>
    /// Moq cannot assign out parameters through an Action, so Callback needs a delegate with
    /// exactly this out signature.
    /// </summary>
    private delegate void ObterUltimoErroCallback(out int codigo, out string mensagem);
}
