/*
 * Runs integration tests against a repository of local company records, using the add-on database
 * named by the shared fixture. Almost every test first resets the table through Inserir, which
 * clears it and loads the fixed test rows. It then acts through the repository and reads the
 * result back either through the repository or straight from the table through the test database
 * helper. The tests cover lookup by code, listing, filter objects alone and combined, the
 * selection-list interface, insert, update, removal and token updates. The last group compiles
 * each filter's expression and runs it against an in-memory object, without touching the database.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Linq.Expressions;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.EmpresasLocais;

/// <summary>
/// xUnit does not run tests in the same collection in parallel, so these tests cannot clear and
/// reseed the shared table while another test in the collection is reading it.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsEmpresaLocal
{
    /// <summary>
    /// Inserir and Limpar write to this table directly, while the repository reads EmpresaLocal
    /// through its own mapping, so the tests only agree when both point at the same table.
    /// </summary>
    private const string Tabela = "IV_IB_CompanyLocal";
    private const int CodigoDaEmpresaUm = 1;
    private const int CodigoDaEmpresaDois = 2;
    /// <summary>
    /// Chosen so it matches none of the seeded rows, which makes the lookup come back empty.
    /// </summary>
    private const int CodigoDaEmpresaInexistente = 999;
    /// <summary>
    /// Must equal the number of rows returned by
    /// DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste, because the listing and insert tests
    /// assert this exact count.
    /// </summary>
    private const int QuantidadeDeEmpresasParaTeste = 2;

    /// <summary>
    /// The repository being tested, resolved from the fixture's service provider rather than built
    /// by hand.
    /// </summary>
    private readonly ITodasAsEmpresaLocal _repositorio;
    /// <summary>
    /// Reads and writes the table directly, giving the tests an independent view to check the
    /// repository against.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodasAsEmpresaLocal(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsEmpresaLocal>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Every direct helper call receives this name, so seeding, clearing and reading back all
        // happen in the add-on database.
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_empresa_por_codigo()
    {
        Inserir();

        var empresaDoRepositorio = _repositorio.ObterPor(CodigoDaEmpresaUm);
        // The expected row is read through the helper, not the repository, so any mapping error in
        // the repository shows up as a field mismatch.
        var empresaBanco = _banco.ObterPor<EmpresaLocal>(x => x.Codigo == CodigoDaEmpresaUm, _bancoDoAddon);

        ValidarEmpresaLocal(empresaBanco, empresaDoRepositorio);
    }

    [Fact]
    public void Deve_retornar_nulo_quando_empresa_nao_existir()
    {
        Inserir();

        // The repository is expected to return null for an unknown code rather than throw.
        var empresaDoRepositorio = _repositorio.ObterPor(CodigoDaEmpresaInexistente);

        Assert.Null(empresaDoRepositorio);
    }

    [Fact]
    public void Deve_obter_todas_as_empresas()
    {
        Inserir();

        var empresasDoRepositorio = _repositorio.ObterTodas();

        // With the table freshly seeded, every seeded row must come back, so the count equals
        // QuantidadeDeEmpresasParaTeste.
        Assert.Equal(QuantidadeDeEmpresasParaTeste, empresasDoRepositorio.Count);
    }

    [Fact]
    public void Deve_obter_todas_as_empresas_quando_nao_informar_filtros()
    {
        Inserir();

        // Calling ObterPor with no filter arguments is expected to behave like ObterTodas and
        // apply no restriction.
        var empresasDoRepositorio = _repositorio.ObterPor();

        Assert.Equal(QuantidadeDeEmpresasParaTeste, empresasDoRepositorio.Count);
    }

    [Fact]
    public void Deve_obter_empresa_por_filtro()
    {
        Inserir();
        // A single database-name filter; of the seeded rows only code 2 is expected to have
        // BancoDeDados "EMPRESA_2".
        var filtros = new IFiltroEmpresaLocal[]
        {
            new FiltroEmpresaLocalPorBancoDados { BancoDeDados = "EMPRESA_2" }
        };

        var empresasDoRepositorio = _repositorio.ObterPor(filtros);

        Assert.Single(empresasDoRepositorio);
        Assert.Equal(CodigoDaEmpresaDois, empresasDoRepositorio.First().Codigo);
    }

    [Fact]
    public void Deve_combinar_os_filtros_informados()
    {
        Inserir();
        // Filters are expected to combine as AND. The code filter admits codes 1 and 2, and the
        // branch filter then keeps only branch 2, leaving one row whose BancoDeDados is
        // "EMPRESA_2".
        var filtros = new IFiltroEmpresaLocal[]
        {
            new FiltroEmpresaLocalPorCodigo { Codigos = [CodigoDaEmpresaUm, CodigoDaEmpresaDois] },
            new FiltroEmpresaLocalPorCodigoDaFilial { CodigosDeFilial = [2] }
        };

        var empresasDoRepositorio = _repositorio.ObterPor(filtros);

        Assert.Single(empresasDoRepositorio);
        Assert.Equal("EMPRESA_2", empresasDoRepositorio.First().BancoDeDados);
    }

    [Fact]
    public void Deve_retornar_vazio_quando_filtro_de_codigo_nao_possuir_codigos()
    {
        Inserir();
        // Codigos is left at its default, and the expected result is no rows, not every row: an
        // empty code list excludes everything.
        var empresasDoRepositorio = _repositorio.ObterPor(new FiltroEmpresaLocalPorCodigo());

        Assert.Empty(empresasDoRepositorio);
    }

    [Fact]
    public void Deve_pesquisar_empresa_pela_interface_de_lista_de_selecao()
    {
        Inserir();
        // The cast only succeeds if the repository also implements the selection-list interface;
        // otherwise it throws InvalidCastException and the test fails there.
        var listaDeSelecao = (MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<EmpresaLocal>)_repositorio;

        // Searches by property name and text; "Empresa dois" is expected to match the name of code
        // 2 only.
        var empresasDoRepositorio = listaDeSelecao.ObterPor(nameof(EmpresaLocal.NomeDaEmpresa), "Empresa dois");

        Assert.Single(empresasDoRepositorio);
        Assert.Equal(CodigoDaEmpresaDois, empresasDoRepositorio.First().Codigo);
    }

    [Fact]
    public void Deve_aplicar_condicao_na_lista_de_selecao()
    {
        Inserir();
        var listaDeSelecao = (MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<EmpresaLocal>)_repositorio;
        // The search text "Empresa" on its own is not expected to narrow the result to one row;
        // the equality condition on CodigoDaFilial = 1 is what leaves only code 1.
        var condicoes = new System.Collections.Generic.List<MeldeVel.Dominio.Comum.ListaDeSelecao.CondicaoListaDeSelecao>
        {
            new()
            {
                Propriedade = nameof(EmpresaLocal.CodigoDaFilial),
                Operacao = MeldeVel.Dominio.Comum.ListaDeSelecao.CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = 1
            }
        };

        // This overload also takes the database name, passed here as the same add-on database the
        // rows were seeded into.
        var empresasDoRepositorio = listaDeSelecao.ObterPor(
            nameof(EmpresaLocal.NomeDaEmpresa),
            "Empresa",
            condicoes,
            _bancoDoAddon);

        Assert.Single(empresasDoRepositorio);
        Assert.Equal(CodigoDaEmpresaUm, empresasDoRepositorio.First().Codigo);
    }

    [Fact]
    public void Deve_retornar_todas_na_lista_de_selecao_sem_criterio_de_pesquisa()
    {
        Inserir();
        var listaDeSelecao = (MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<EmpresaLocal>)_repositorio;

        // Null property and null text mean no search criterion, so all seeded rows are expected.
        var empresasDoRepositorio = listaDeSelecao.ObterPor(null, null);

        Assert.Equal(QuantidadeDeEmpresasParaTeste, empresasDoRepositorio.Count);
    }

    [Fact]
    public void Deve_obter_empresas_que_usam_tax()
    {
        Inserir();

        // Exactly one seeded row is expected to qualify for this query.
        var empresasDoRepositorio = _repositorio.ObterTodasPorTaxNfeOuTaxNfse();

        Assert.Single(empresasDoRepositorio);
    }

    [Fact]
    public void Deve_incluir_empresas()
    {
        // ObterTipadas seeds the table and returns its rows as stored. Their codes are changed to
        // 101 and 102 and the table is cleared, so Incluir writes into an empty table and the
        // count reflects only the inserted rows.
        var empresasTipadas = ObterTipadas();
        empresasTipadas[0].Codigo = 101;
        empresasTipadas[1].Codigo = 102;
        Limpar();

        _repositorio.Incluir(empresasTipadas);
        var empresasIncluidas = _banco.ObterTodos<EmpresaLocal>(_bancoDoAddon);

        Assert.Equal(QuantidadeDeEmpresasParaTeste, empresasIncluidas.Count);
        // The first stored row is paired with the in-memory row that has the same BancoDeDados, so
        // the check does not depend on the order ObterTodos returns rows in.
        ValidarEmpresaLocal(
            empresasTipadas.Single(x => x.BancoDeDados == empresasIncluidas.First().BancoDeDados),
            empresasIncluidas.First());
    }

    [Fact]
    public void Deve_atualizar_empresas()
    {
        // The row is read back before the change, so every column except the name still holds its
        // stored value. The read-back below fetches code 1, so this relies on the first row
        // returned being code 1.
        var empresaTipada = ObterTipadas().First();
        empresaTipada.NomeDaEmpresa = "Atualizada";

        // Passed as a one-element collection expression, because Atualizar takes a collection.
        _repositorio.Atualizar([empresaTipada]);
        var empresaBanco = _banco.ObterPor<EmpresaLocal>(x => x.Codigo == CodigoDaEmpresaUm, _bancoDoAddon);

        ValidarEmpresaLocal(empresaTipada, empresaBanco);
    }

    [Fact]
    public void Deve_atualizar_token_da_api_do_whatsapp()
    {
        Inserir();
        var dataExpiracao = new DateTime(2026, 08, 15, 10, 30, 0);
        // Only the key and the two token fields are set. The test checks just those two columns
        // after the update; it does not verify that the other columns were left unchanged.
        var empresa = new EmpresaLocal
        {
            Codigo = CodigoDaEmpresaUm,
            AcessoTokenApiWhatsApp = "NOVO_TOKEN_WHATSAPP",
            DataExpiracaoToken = dataExpiracao
        };

        _repositorio.AtualizarTokenApiWhatsApp(empresa);
        var empresaBanco = _banco.ObterPor<EmpresaLocal>(x => x.Codigo == CodigoDaEmpresaUm, _bancoDoAddon);

        Assert.Equal("NOVO_TOKEN_WHATSAPP", empresaBanco.AcessoTokenApiWhatsApp);
        Assert.Equal(dataExpiracao, empresaBanco.DataExpiracaoToken);
    }

    [Fact]
    public void Deve_atualizar_token_da_api_de_email()
    {
        Inserir();
        var dataValidade = new DateTime(2026, 08, 15, 11, 30, 0);
        // A UTF-8 string literal turned into a byte array. Assert.Equal on arrays compares them
        // element by element, so the stored bytes must match exactly.
        var jsonEmail = """{"token":"email"}"""u8.ToArray();
        var empresa = new EmpresaLocal
        {
            Codigo = CodigoDaEmpresaUm,
            EmailAuth2AcessToken = "NOVO_TOKEN_EMAIL",
            EmailAuth2ValidadeAcessToken = dataValidade,
            EmailAuth2Json = jsonEmail
        };

        _repositorio.AtualizarTokenApiEmail(empresa);
        var empresaBanco = _banco.ObterPor<EmpresaLocal>(x => x.Codigo == CodigoDaEmpresaUm, _bancoDoAddon);

        Assert.Equal("NOVO_TOKEN_EMAIL", empresaBanco.EmailAuth2AcessToken);
        Assert.Equal(dataValidade, empresaBanco.EmailAuth2ValidadeAcessToken);
        Assert.Equal(jsonEmail, empresaBanco.EmailAuth2Json);
    }

    [Fact]
    public void Deve_remover_empresas()
    {
        var empresaTipada = ObterTipadas().First();

        // Removes the row built from the stored code 1 record, so its absence is then checked by
        // that code.
        _repositorio.Remover([empresaTipada]);

        // The helper is expected to return null when no row matches the predicate, which is what
        // proves the removal.
        Assert.Null(_banco.ObterPor<EmpresaLocal>(x => x.Codigo == CodigoDaEmpresaUm, _bancoDoAddon));
    }

    [Fact]
    public void Deve_filtrar_por_codigo()
    {
        // From here on, the filter tests never touch the database. Each builds the filter's
        // expression, compiles it to a delegate and applies it to the object from
        // ObterEmpresaParaFiltro.
        var filtro = new FiltroEmpresaLocalPorCodigo { Codigos = [CodigoDaEmpresaUm] };
        var lamda = filtro.ObterExpressaoLambdaParaFiltro();

        // Code 1 is in the list and the object's Codigo is 1, so the predicate should return true.
        var resultado = lamda.Compile().Invoke(ObterEmpresaParaFiltro());

        Assert.True(resultado);
    }

    [Fact]
    public void Deve_filtrar_por_codigo_da_filial()
    {
        // The object has CodigoDaFilial 2, matching the single branch code in the filter.
        var filtro = new FiltroEmpresaLocalPorCodigoDaFilial { CodigosDeFilial = [2] };
        var lamda = filtro.ObterExpressaoLambdaParaFiltro();

        var resultado = lamda.Compile().Invoke(ObterEmpresaParaFiltro());

        Assert.True(resultado);
    }

    [Fact]
    public void Deve_filtrar_por_banco_de_dados()
    {
        // Matches the object's BancoDeDados "EMPRESA_1" exactly.
        var filtro = new FiltroEmpresaLocalPorBancoDados { BancoDeDados = "EMPRESA_1" };
        var lamda = filtro.ObterExpressaoLambdaParaFiltro();

        var resultado = lamda.Compile().Invoke(ObterEmpresaParaFiltro());

        Assert.True(resultado);
    }

    [Fact]
    public void Deve_filtrar_por_envio_de_email()
    {
        // The object sets EnviarBoleto to true and leaves the other send flags at their defaults,
        // so this filter's expression must accept that state.
        var filtro = new FiltroEmpresaLocalPorEnviarEmail { EnviarBoletoDanfeXml = true };
        var lamda = filtro.ObterExpressaoLambdaParaFiltro();

        var resultado = lamda.Compile().Invoke(ObterEmpresaParaFiltro());

        Assert.True(resultado);
    }

    [Fact]
    public void Deve_filtrar_por_impressao_automatica()
    {
        // The object's only print flag set is ImpressaoBoleto, so the expression must be satisfied
        // by that field.
        var filtro = new FiltroEmpresaLocalPorImpressaoAutomatica { ImpressaoAutomatica = true };
        var lamda = filtro.ObterExpressaoLambdaParaFiltro();

        var resultado = lamda.Compile().Invoke(ObterEmpresaParaFiltro());

        Assert.True(resultado);
    }

    [Fact]
    public void Deve_filtrar_por_servico_habilitado()
    {
        // The object has ServicoHabilitado = true, matching the filter value.
        var filtro = new FiltroEmpresaLocalPorServicoHabilitado { ServicoHabilitado = true };
        var lamda = filtro.ObterExpressaoLambdaParaFiltro();

        var resultado = lamda.Compile().Invoke(ObterEmpresaParaFiltro());

        Assert.True(resultado);
    }

    /// <summary>
    /// Built so that every filter test's predicate returns true; changing a value here can break
    /// the filter test that depends on it.
    /// </summary>
    private static EmpresaLocal ObterEmpresaParaFiltro() => new()
    {
        Codigo = CodigoDaEmpresaUm,
        CodigoDaFilial = 2,
        BancoDeDados = "EMPRESA_1",
        EnviarBoleto = true,
        ImpressaoBoleto = true,
        ServicoHabilitado = true
    };

    /// <summary>
    /// Compares the expected and actual objects property by property. A property added to
    /// EmpresaLocal is only covered by the round-trip tests once it is added here. The first
    /// argument is treated as the expected value in each Assert.Equal.
    /// </summary>
    private void ValidarEmpresaLocal(EmpresaLocal objetoEsperado, EmpresaLocal objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
        Assert.Equal(objetoEsperado.BancoDeDados, objetoDoBanco.BancoDeDados);
        Assert.Equal(objetoEsperado.CodigoDaFilial, objetoDoBanco.CodigoDaFilial);
        Assert.Equal(objetoEsperado.NomeDaEmpresa, objetoDoBanco.NomeDaEmpresa);
        Assert.Equal(objetoEsperado.EnviarEmail, objetoDoBanco.EnviarEmail);
        Assert.Equal(objetoEsperado.EnviarEmailParceiro, objetoDoBanco.EnviarEmailParceiro);
        Assert.Equal(objetoEsperado.EnviarEmailContato, objetoDoBanco.EnviarEmailContato);
        Assert.Equal(objetoEsperado.EmailSmtp, objetoDoBanco.EmailSmtp);
        Assert.Equal(objetoEsperado.EmailPorta, objetoDoBanco.EmailPorta);
        Assert.Equal(objetoEsperado.Email, objetoDoBanco.Email);
        Assert.Equal(objetoEsperado.EmailHabilitaTls, objetoDoBanco.EmailHabilitaTls);
        Assert.Equal(objetoEsperado.EmailUsuario, objetoDoBanco.EmailUsuario);
        Assert.Equal(objetoEsperado.EmailSenha, objetoDoBanco.EmailSenha);
        Assert.Equal(objetoEsperado.EmailCc, objetoDoBanco.EmailCc);
        Assert.Equal(objetoEsperado.EmailTeste, objetoDoBanco.EmailTeste);
        Assert.Equal(objetoEsperado.EmailCustomizaMensagem, objetoDoBanco.EmailCustomizaMensagem);
        Assert.Equal(objetoEsperado.EmailMensagemCustomizada, objetoDoBanco.EmailMensagemCustomizada);
        Assert.Equal(objetoEsperado.EmailCustomizaAssunto, objetoDoBanco.EmailCustomizaAssunto);
        Assert.Equal(objetoEsperado.EmailAssuntoCustomizado, objetoDoBanco.EmailAssuntoCustomizado);
        Assert.Equal(objetoEsperado.EnviarBoleto, objetoDoBanco.EnviarBoleto);
        Assert.Equal(objetoEsperado.EnviarXml, objetoDoBanco.EnviarXml);
        Assert.Equal(objetoEsperado.EnviarDanfe, objetoDoBanco.EnviarDanfe);
        Assert.Equal(objetoEsperado.DiretorioDanfe, objetoDoBanco.DiretorioDanfe);
        Assert.Equal(objetoEsperado.DiretorioXml, objetoDoBanco.DiretorioXml);
        Assert.Equal(objetoEsperado.Impressora, objetoDoBanco.Impressora);
        Assert.Equal(objetoEsperado.ServicoHabilitado, objetoDoBanco.ServicoHabilitado);
        Assert.Equal(objetoEsperado.ImpressaoBoleto, objetoDoBanco.ImpressaoBoleto);
        Assert.Equal(objetoEsperado.ImpressaoDeDanfe, objetoDoBanco.ImpressaoDeDanfe);
        Assert.Equal(objetoEsperado.DiretorioParaBoleto, objetoDoBanco.DiretorioParaBoleto);
        Assert.Equal(objetoEsperado.SalvarBoleto, objetoDoBanco.SalvarBoleto);
        Assert.Equal(objetoEsperado.UsaTaxNfe, objetoDoBanco.UsaTaxNfe);
        Assert.Equal(objetoEsperado.UsaTaxNfse, objetoDoBanco.UsaTaxNfse);
        Assert.Equal(objetoEsperado.GerarBoletoAposAutorizacaoNf, objetoDoBanco.GerarBoletoAposAutorizacaoNf);
        Assert.Equal(objetoEsperado.FormaDePagamento, objetoDoBanco.FormaDePagamento);
        Assert.Equal(objetoEsperado.TentativaGeracaoBoleto, objetoDoBanco.TentativaGeracaoBoleto);
        Assert.Equal(objetoEsperado.DiretorioDanfeNfse, objetoDoBanco.DiretorioDanfeNfse);
        Assert.Equal(objetoEsperado.DiretorioXmlNfse, objetoDoBanco.DiretorioXmlNfse);
        Assert.Equal(objetoEsperado.DiretorioNfModel21, objetoDoBanco.DiretorioNfModel21);
        Assert.Equal(objetoEsperado.DiretorioNfModel22, objetoDoBanco.DiretorioNfModel22);
        Assert.Equal(objetoEsperado.EmailNaoEnviarDocumentoEmAnexo, objetoDoBanco.EmailNaoEnviarDocumentoEmAnexo);
        Assert.Equal(objetoEsperado.EnviarEmailProjeto, objetoDoBanco.EnviarEmailProjeto);
        Assert.Equal(objetoEsperado.NomeDoPdfDoBoleto, objetoDoBanco.NomeDoPdfDoBoleto);
        Assert.Equal(objetoEsperado.OrganizarDiretorioPorData, objetoDoBanco.OrganizarDiretorioPorData);
        Assert.Equal(objetoEsperado.OrganizarDiretorioPorContrato, objetoDoBanco.OrganizarDiretorioPorContrato);
        Assert.Equal(objetoEsperado.EmailCustomizarQuery, objetoDoBanco.EmailCustomizarQuery);
        Assert.Equal(objetoEsperado.EmailQueryCustomizada, objetoDoBanco.EmailQueryCustomizada);
        Assert.Equal(objetoEsperado.EnviaEmailCopiaClienteSemEmail, objetoDoBanco.EnviaEmailCopiaClienteSemEmail);
        Assert.Equal(objetoEsperado.UsarNfeTerceiro, objetoDoBanco.UsarNfeTerceiro);
        Assert.Equal(objetoEsperado.SoftwareTerceiroNfe, objetoDoBanco.SoftwareTerceiroNfe);
        Assert.Equal(objetoEsperado.EnvioPdfProtegidoPorSenha, objetoDoBanco.EnvioPdfProtegidoPorSenha);
        Assert.Equal(objetoEsperado.AssuntoEmailNotaCustom, objetoDoBanco.AssuntoEmailNotaCustom);
        Assert.Equal(objetoEsperado.EmailAssuntoNotaCustom, objetoDoBanco.EmailAssuntoNotaCustom);
        Assert.Equal(objetoEsperado.MensagemEmailNotaCustom, objetoDoBanco.MensagemEmailNotaCustom);
        Assert.Equal(objetoEsperado.EmailMensagemNotaCustom, objetoDoBanco.EmailMensagemNotaCustom);
        Assert.Equal(objetoEsperado.AssuntoEmailPixCustom, objetoDoBanco.AssuntoEmailPixCustom);
        Assert.Equal(objetoEsperado.EmailAssuntoPixCustom, objetoDoBanco.EmailAssuntoPixCustom);
        Assert.Equal(objetoEsperado.MensagemEmailPixCustom, objetoDoBanco.MensagemEmailPixCustom);
        Assert.Equal(objetoEsperado.EmailMensagemPixCustom, objetoDoBanco.EmailMensagemPixCustom);
        Assert.Equal(objetoEsperado.AssuntoEmailLinkCustom, objetoDoBanco.AssuntoEmailLinkCustom);
        Assert.Equal(objetoEsperado.EmailAssuntoLinkCustom, objetoDoBanco.EmailAssuntoLinkCustom);
        Assert.Equal(objetoEsperado.MensagemEmailLinkCustom, objetoDoBanco.MensagemEmailLinkCustom);
        Assert.Equal(objetoEsperado.EmailMensagemLinkCustom, objetoDoBanco.EmailMensagemLinkCustom);
        Assert.Equal(objetoEsperado.DiaBuscaDocumento, objetoDoBanco.DiaBuscaDocumento);
        Assert.Equal(objetoEsperado.NaoImprimirBoletosRenegociacao, objetoDoBanco.NaoImprimirBoletosRenegociacao);
        Assert.Equal(objetoEsperado.ImprimirBoletoEmCarne, objetoDoBanco.ImprimirBoletoEmCarne);
        Assert.Equal(objetoEsperado.DanfeNFSeViaLink, objetoDoBanco.DanfeNFSeViaLink);
        Assert.Equal(objetoEsperado.NaoEnviaCopiaOculta, objetoDoBanco.NaoEnviaCopiaOculta);
        Assert.Equal(objetoEsperado.EnviarMensagemCelularPrincipal, objetoDoBanco.EnviarMensagemCelularPrincipal);
        Assert.Equal(objetoEsperado.EnviarMensagemContatosCliente, objetoDoBanco.EnviarMensagemContatosCliente);
        Assert.Equal(objetoEsperado.EnviarListaCustomizadaTelefone, objetoDoBanco.EnviarListaCustomizadaTelefone);
        Assert.Equal(objetoEsperado.TelefoneQueryCustomizada, objetoDoBanco.TelefoneQueryCustomizada);
        Assert.Equal(objetoEsperado.TokenApiWhatsApp, objetoDoBanco.TokenApiWhatsApp);
        Assert.Equal(objetoEsperado.ChaveSecretaApiWhatsApp, objetoDoBanco.ChaveSecretaApiWhatsApp);
        Assert.Equal(objetoEsperado.NumeroApiWhatsApp, objetoDoBanco.NumeroApiWhatsApp);
        Assert.Equal(objetoEsperado.TemplateMensagemBoletoWhatsApp, objetoDoBanco.TemplateMensagemBoletoWhatsApp);
        Assert.Equal(objetoEsperado.TipoAmbienteApiWhatsApp, objetoDoBanco.TipoAmbienteApiWhatsApp);
        Assert.Equal(objetoEsperado.EnviarMensagemWatsApp, objetoDoBanco.EnviarMensagemWatsApp);
        Assert.Equal(objetoEsperado.TemplateMensagemNotaWhatsApp, objetoDoBanco.TemplateMensagemNotaWhatsApp);
        Assert.Equal(objetoEsperado.TelefoneTesteWhatsApp, objetoDoBanco.TelefoneTesteWhatsApp);
        Assert.Equal(objetoEsperado.AcessoTokenApiWhatsApp, objetoDoBanco.AcessoTokenApiWhatsApp);
        Assert.Equal(objetoEsperado.DataExpiracaoToken, objetoDoBanco.DataExpiracaoToken);
        Assert.Equal(objetoEsperado.ExportarXml, objetoDoBanco.ExportarXml);
        Assert.Equal(objetoEsperado.XmlEDanfeComSenha, objetoDoBanco.XmlEDanfeComSenha);
        Assert.Equal(objetoEsperado.EmailTipoEnvio, objetoDoBanco.EmailTipoEnvio);
        Assert.Equal(objetoEsperado.EmailAuth2Comunicacao1, objetoDoBanco.EmailAuth2Comunicacao1);
        Assert.Equal(objetoEsperado.EmailAuth2Comunicacao2, objetoDoBanco.EmailAuth2Comunicacao2);
        Assert.Equal(objetoEsperado.EmailAuth2Comunicacao3, objetoDoBanco.EmailAuth2Comunicacao3);
        Assert.Equal(objetoEsperado.EmailAuth2Json, objetoDoBanco.EmailAuth2Json);
        Assert.Equal(objetoEsperado.EmailAuth2AcessToken, objetoDoBanco.EmailAuth2AcessToken);
        Assert.Equal(objetoEsperado.EmailAuth2ValidadeAcessToken, objetoDoBanco.EmailAuth2ValidadeAcessToken);
        Assert.Equal(objetoEsperado.EnviarWhatsAppServico, objetoDoBanco.EnviarWhatsAppServico);
    }

    /// <summary>
    /// Seeds the table and returns its rows as stored, so update and removal tests start from
    /// values the database actually holds.
    /// </summary>
    private System.Collections.Generic.List<EmpresaLocal> ObterTipadas()
    {
        Inserir();
        return _banco.ObterTodos<EmpresaLocal>(_bancoDoAddon);
    }

    private void Inserir()
    {
        // Clears first so rows left by an earlier test cannot collide with the seeded codes, and
        // every test starts with exactly the seeded set.
        Limpar();
        _banco.Inserir(Tabela, DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste(), _bancoDoAddon);
    }

    private void Limpar()
    {
        // Empties the whole table in the add-on database, and is also used directly when a test
        // needs an empty table before inserting its own rows.
        _banco.LimparTabela(Tabela, _bancoDoAddon);
    }
}
