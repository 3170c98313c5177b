/*
 * Integration tests for the bank-contract repository, run against a real test database and a set
 * of filter objects. Each database test first calls Preparar or Limpar, which empty three tables
 * in the addon database and, for Preparar, insert the three seed contracts. Writes go through the
 * repository and are read back directly through IBancoDeDadosParaTeste, so the check does not
 * reuse the code under test. Company-link and local-company rows are inserted after Preparar,
 * because Limpar clears them. The last group of tests compiles each filter's expression and runs
 * it on an in-memory contract, with no database.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios;

/// <summary>
/// xUnit runs test classes in the same named collection one after another, not in parallel. These
/// tests clear and refill shared tables, so running them alongside the other migration and
/// repository tests would let one test's data leak into another.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsContratoBancario
{
    /// <summary>
    /// The contract table that Preparar seeds and Limpar empties last.
    /// </summary>
    private const string Tabela = "IV_IB_ContractBank";
    /// <summary>
    /// Link rows between contracts and companies. The company-filter tests insert rows here so a
    /// contract can match a company other than its own EmpresaId.
    /// </summary>
    private const string TabelaEmpresas = "IV_IB_ContractBankCompany";
    /// <summary>
    /// Local-company rows. Only the bancoDeDados selection-list tests insert here.
    /// </summary>
    private const string TabelaEmpresasLocais = "IV_IB_CompanyLocal";
    private readonly ITodosOsContratoBancario _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Database name passed to every direct read, insert and table clear in this class.
    /// </summary>
    private readonly string _bancoDoAddon;

    /// <summary>
    /// GetRequiredService throws if a service is not registered in the fixture's provider, so a
    /// wiring error fails construction instead of a later assertion.
    /// </summary>
    public TestesDeTodosOsContratoBancario(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsContratoBancario>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_todos_os_contratos_ordenados()
    {
        Preparar();

        var contratos = _repositorio.ObterTodos();

        var descricoes = contratos.Select(x => x.Descricao);

        // Assert.Equal on two sequences compares them element by element in order, so this checks
        // the ordering as well as the contents. The expected order is Um, Dois, Três, which is not
        // alphabetical by description (that would be Dois, Três, Um).
        Assert.Equal(["Contrato Banco Um", "Contrato Banco Dois", "Contrato Banco Três"], descricoes);
    }

    [Fact]
    public void Deve_obter_contrato_pelo_codigo()
    {
        Preparar();

        // The code is read from the table rather than hard-coded, so the test does not depend on
        // the value the seed insert gave the row.
        var codigo = _banco.ObterPor<ContratoBancario>(x => x.Descricao == "Contrato Banco Um", _bancoDoAddon).Codigo;

        var contrato = _repositorio.ObterPor(codigo);

        ValidarCamposDoContrato(contrato, codigo);
    }

    [Fact]
    public void Deve_retornar_nulo_quando_contrato_nao_existir()
    {
        Preparar();

        // 999 must not be the code of any seeded row; otherwise this test would find a contract.
        var contrato = _repositorio.ObterPor(999);

        Assert.Null(contrato);
    }

    [Fact]
    public void Deve_incluir_contrato()
    {
        // Only Limpar runs here, with no seed data, so the table starts empty and the read-back
        // can only find the row Incluir just created.
        Limpar();

        var codigo = _repositorio.Incluir(new ContratoBancario
        {
            Data = new DateTime(2026, 8, 14),
            Descricao = "Contrato novo",
            EmpresaId = 9,
            BancoId = 33,
            FormaDePagamento = "BOL",
            ValidadeTokenApi = new DateTime(2026, 8, 14)
        });

        // Incluir returns the new row's code. Reading by that code checks both the returned value
        // and the stored description.
        var descricao = _repositorio.ObterPor(codigo).Descricao;

        Assert.Equal("Contrato novo", descricao);
    }

    [Fact]
    public void Deve_atualizar_contrato()
    {
        Preparar();

        var contrato = _banco.ObterPor<ContratoBancario>(x => x.Descricao == "Contrato Banco Três", _bancoDoAddon);

        contrato.Descricao = "Contrato atualizado";
        _repositorio.Atualizar(contrato);

        // Read back straight from the table, not through the repository, so a fault in Atualizar
        // cannot be hidden by the same repository's read.
        var descricao = _banco.ObterPor<ContratoBancario>(x => x.Codigo == contrato.Codigo, _bancoDoAddon).Descricao;

        Assert.Equal("Contrato atualizado", descricao);
    }

    [Fact]
    public void Deve_remover_contrato()
    {
        Preparar();

        var contrato = _banco.ObterPor<ContratoBancario>(x => x.Descricao == "Contrato Banco Três", _bancoDoAddon);

        _repositorio.Remover(contrato);

        var contratoRemovido = _banco.ObterPor<ContratoBancario>(x => x.Codigo == contrato.Codigo, _bancoDoAddon);

        Assert.Null(contratoRemovido);
    }

    [Fact]
    public void Deve_atualizar_somente_proximo_nosso_numero()
    {
        Preparar();

        var contrato = _banco.ObterPor<ContratoBancario>(x => x.Descricao == "Contrato Banco Um", _bancoDoAddon);

        contrato.ProximoNossoNumero = "99999";
        // The description is also changed in memory. The assertion at 126 then proves
        // AtualizarProximoNossoNumero writes only that one column: a full-row update would have
        // stored "não alterar".
        contrato.Descricao = "não alterar";
        _repositorio.AtualizarProximoNossoNumero(contrato);

        var contratoAtualizado = _banco.ObterPor<ContratoBancario>(x => x.Codigo == contrato.Codigo, _bancoDoAddon);

        Assert.Equal("99999", contratoAtualizado.ProximoNossoNumero);
        Assert.Equal("Contrato Banco Um", contratoAtualizado.Descricao);
    }

    [Fact]
    public void Deve_atualizar_somente_dados_da_api()
    {
        var validadeEsperada = new DateTime(2027, 1, 1);
        Preparar();

        var contrato = _banco.ObterPor<ContratoBancario>(x => x.Descricao == "Contrato Banco Um", _bancoDoAddon);

        contrato.TokenApi = "token-novo";
        contrato.ValidadeTokenApi = validadeEsperada;
        contrato.ChaveAutenticacao3Api = "chave-nova";
        // Same check as in the nosso-número test. The three API fields must change while the
        // description edited in memory stays "Contrato Banco Um".
        contrato.Descricao = "não alterar";
        _repositorio.AtualizarDadosApi(contrato);

        var contratoAtualizado = _banco.ObterPor<ContratoBancario>(
            x => x.Codigo == contrato.Codigo,
            _bancoDoAddon);

        Assert.Equal("token-novo", contratoAtualizado.TokenApi);
        Assert.Equal(validadeEsperada, contratoAtualizado.ValidadeTokenApi);
        Assert.Equal("chave-nova", contratoAtualizado.ChaveAutenticacao3Api);
        Assert.Equal("Contrato Banco Um", contratoAtualizado.Descricao);
    }

    [Fact]
    public void Deve_combinar_filtros_de_contrato()
    {
        Preparar();

        var filtroBancos = new FiltroContratoBancarioPorBancosIds
        {
            BancosIds = [1, 341]
        };
        var filtroFormaDePagamento = new FIltroContratoBancarioPorFormaDePagamento
        {
            FormasDePagamento = ["PIX"]
        };

        // The one expected result shows the filters are ANDed. Um has BancoId 1, so it passes the
        // bank filter, but it is a BOL contract; it would appear if the two filters were ORed.
        var contratos = _repositorio.ObterPor([filtroBancos, filtroFormaDePagamento]);

        Assert.Single(contratos);
        Assert.Equal("Contrato Banco Dois", contratos.First().Descricao);
    }

    [Fact]
    public void Deve_ignorar_filtro_de_contrato_sem_expressao()
    {
        Preparar();

        // With both Ativo and Inativo set, ObterExpressaoParaFiltro returns null (see the status
        // test further down). The repository must skip that filter instead of failing, which
        // leaves only the description match on "Três".
        var filtroSemExpressao = new FiltroContratoBancarioPorStatus
        {
            Ativo = true,
            Inativo = true
        };
        var filtro = new FiltroContratoBancarioPorDescricao
        {
            Descricao = "Três"
        };

        var contratos = _repositorio.ObterPor([filtroSemExpressao, filtro]);

        Assert.Single(contratos);
    }

    [Fact]
    public void Deve_obter_todos_os_contratos_quando_nao_informar_filtros()
    {
        Preparar();

        // Called with no filters, the repository returns every seeded contract.
        var contratos = _repositorio.ObterPor();

        Assert.Equal(3, contratos.Count);
    }

    [Fact]
    public void Deve_filtrar_contratos_por_empresa_vinculada()
    {
        Preparar();

        // Um's own EmpresaId is 1 (see ValidarCamposDoContrato), so the company-9 filter can match
        // it only through the link row inserted below.
        var contratoSemEmpresaDireta = _banco.ObterPor<ContratoBancario>(
            x => x.Descricao == "Contrato Banco Um",
            _bancoDoAddon);
        // ObterEmpresaVinculada builds link rows for a contract code and company id; only the
        // first row is inserted.
        _banco.Inserir(
            TabelaEmpresas,
            DadosDeContratoBancarioParaTeste.ObterEmpresaVinculada(
                contratoSemEmpresaDireta.Codigo,
                9).First(),
            _bancoDoAddon);

        var contratos = _repositorio.ObterPor([
            new FiltroContratoBancarioPorEmpresaIds
            {
                EmpresaIds = [9]
            }
        ]);

        Assert.Single(contratos);
        // Matching on Codigo confirms that the contract returned is the linked one, not merely
        // some single contract.
        Assert.Equal(contratoSemEmpresaDireta.Codigo, contratos.First().Codigo);
    }

    [Fact]
    public void Deve_adicionar_somente_contrato_vinculado_que_ainda_nao_foi_obtido()
    {
        Preparar();

        // Um already has EmpresaId 1 directly. Dois is given only a link row to company 1.
        var contratoDireto = _banco.ObterPor<ContratoBancario>(
            x => x.Descricao == "Contrato Banco Um",
            _bancoDoAddon);
        var contratoSomenteVinculado = _banco.ObterPor<ContratoBancario>(
            x => x.Descricao == "Contrato Banco Dois",
            _bancoDoAddon);

        // Linking Um to company 1 as well means it matches both directly and through the link.
        _banco.Inserir(
            TabelaEmpresas,
            DadosDeContratoBancarioParaTeste.ObterEmpresaVinculada(
                contratoDireto.Codigo,
                1).First(),
            _bancoDoAddon);
        _banco.Inserir(
            TabelaEmpresas,
            DadosDeContratoBancarioParaTeste.ObterEmpresaVinculada(
                contratoSomenteVinculado.Codigo,
                1).First(),
            _bancoDoAddon);

        var contratos = _repositorio.ObterPor([
            new FiltroContratoBancarioPorEmpresaIds
            {
                EmpresaIds = [1]
            }
        ]);

        Assert.Equal(2, contratos.Count);
        // Two results, with Um appearing exactly once, shows that a contract found both directly
        // and through a link is not added twice.
        Assert.Single(contratos, x => x.Codigo == contratoDireto.Codigo);
        Assert.Contains(contratos, x => x.Codigo == contratoSomenteVinculado.Codigo);
    }

    [Fact]
    public void Deve_pesquisar_contrato_para_lista_de_selecao()
    {
        Preparar();

        // The repository also implements the selection-list interface. The cast throws
        // InvalidCastException if it ever stops doing so.
        var repositorioComListaDeSelecao = (ITodasListaDeSelecao<ContratoBancario>)_repositorio;

        // The arguments are the property to search, the search text, the conditions and the
        // database name. "Banco Dois" is only part of "Contrato Banco Dois", so the search matches
        // text contained in the property value.
        var contratos = repositorioComListaDeSelecao.ObterPor("Descricao", "Banco Dois", null, null);

        Assert.Single(contratos);
        Assert.Equal("Contrato Banco Dois", contratos.First().Descricao);
    }

    [Fact]
    public void Deve_combinar_pesquisa_da_lista_de_selecao_com_condicao()
    {
        Preparar();

        var repositorioComListaDeSelecao = (ITodasListaDeSelecao<ContratoBancario>)_repositorio;
        // A property condition with the Igual operation. Its value "BOL" must equal
        // FormaDePagamento exactly.
        var condicoes = new List<CondicaoListaDeSelecao>
        {
            new()
            {
                Propriedade = "FormaDePagamento",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = "BOL"
            }
        };

        // "Contrato Banco" alone matches all three seed descriptions. The BOL condition cuts that
        // to the two boleto contracts, Um and Três.
        var contratos = repositorioComListaDeSelecao.ObterPor("Descricao", "Contrato Banco", condicoes, null);

        Assert.Equal(2, contratos.Count);
    }

    [Fact]
    public void Deve_aplicar_filtro_da_condicao_na_lista_de_selecao()
    {
        Preparar();

        var repositorioComListaDeSelecao = (ITodasListaDeSelecao<ContratoBancario>)_repositorio;
        // This condition carries only Filtros, with no property, operation or value, so the filter
        // objects themselves restrict the result.
        var condicoes = new List<CondicaoListaDeSelecao>();
        condicoes.Add(new CondicaoListaDeSelecao
        {
            Filtros =
            [
                new FiltroContratoBancarioPorDescricao
                {
                    Descricao = "Dois"
                }
            ]
        });

        // Empty property and search text mean no text search, so only the condition's description
        // filter ("Dois") narrows the list.
        var contratos = repositorioComListaDeSelecao.ObterPor(string.Empty, string.Empty, condicoes, null);

        Assert.Single(contratos);
        Assert.Equal("Contrato Banco Dois", contratos.First().Descricao);
    }

    [Fact]
    public void Deve_combinar_pesquisa_com_filtro_da_condicao_na_lista_de_selecao()
    {
        Preparar();

        var repositorioComListaDeSelecao = (ITodasListaDeSelecao<ContratoBancario>)_repositorio;
        var condicoes = new List<CondicaoListaDeSelecao>();
        condicoes.Add(new CondicaoListaDeSelecao
        {
            Filtros =
            [
                new FIltroContratoBancarioPorFormaDePagamento
                {
                    FormasDePagamento = ["BOL"]
                }
            ]
        });

        var contratos = repositorioComListaDeSelecao.ObterPor("Descricao", "Contrato Banco", condicoes, null);

        // The result keeps the same order as ObterTodos, with Dois dropped because it is not a BOL
        // contract.
        Assert.Equal(["Contrato Banco Um", "Contrato Banco Três"], contratos.Select(x => x.Descricao));
    }

    [Fact]
    public void Deve_manter_contratos_diretos_ao_aplicar_filtro_de_empresa_sem_pesquisa()
    {
        Preparar();

        // Um is linked to company 9, the same setup as the repository filter test above.
        var primeiro = _banco.ObterPor<ContratoBancario>(
            x => x.Descricao == "Contrato Banco Um",
            _bancoDoAddon);
        _banco.Inserir(
            TabelaEmpresas,
            DadosDeContratoBancarioParaTeste.ObterEmpresaVinculada(
                primeiro.Codigo,
                9).First(),
            _bancoDoAddon);

        var repositorioComListaDeSelecao = (ITodasListaDeSelecao<ContratoBancario>)_repositorio;
        var condicoes = new List<CondicaoListaDeSelecao>();
        condicoes.Add(new CondicaoListaDeSelecao
        {
            Filtros =
            [
                new FiltroContratoBancarioPorEmpresaIds
                {
                    EmpresaIds = [9]
                }
            ]
        });

        // The database-name argument is left out here and takes its default value.
        var contratos = repositorioComListaDeSelecao.ObterPor(
            string.Empty,
            string.Empty,
            condicoes);

        // With no search text, the test expects the company filter inside the condition not to
        // narrow the list: all three contracts return, the linked one among them. Compare the next
        // test, where a search is given and the result narrows.
        Assert.Equal(3, contratos.Count);
        Assert.Contains(contratos, contrato => contrato.Codigo == primeiro.Codigo);
    }

    [Fact]
    public void Deve_combinar_pesquisa_e_filtros_da_condicao_com_empresa_vinculada()
    {
        Preparar();

        var contratoFiltradoPorEmpresa = _banco.ObterPor<ContratoBancario>(
            x => x.Descricao == "Contrato Banco Um",
            _bancoDoAddon);
        _banco.Inserir(
            TabelaEmpresas,
            DadosDeContratoBancarioParaTeste.ObterEmpresaVinculada(
                contratoFiltradoPorEmpresa.Codigo,
                9).First(),
            _bancoDoAddon);

        var repositorioComListaDeSelecao = (ITodasListaDeSelecao<ContratoBancario>)_repositorio;
        // Both kinds of condition are in play: a property equality on FormaDePagamento, plus
        // filter objects added below.
        var condicoes = new List<CondicaoListaDeSelecao>
        {
            new()
            {
                Propriedade = "FormaDePagamento",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = "BOL"
            }
        };
        condicoes.Add(new CondicaoListaDeSelecao
        {
            Filtros =
            [
                new FiltroContratoBancarioPorEmpresaIds
                {
                    EmpresaIds = [9]
                },
                new FiltroContratoBancarioPorDescricao
                {
                    Descricao = "Um"
                }
            ]
        });

        // Every part must hold at once: the description contains "Contrato Banco", the contract is
        // BOL, it is linked to company 9, and its description contains "Um". Only Um passes all
        // four.
        var contratos = repositorioComListaDeSelecao.ObterPor(
            "Descricao",
            "Contrato Banco",
            condicoes);

        Assert.Single(contratos);
        Assert.Equal(contratoFiltradoPorEmpresa.Codigo, contratos.First().Codigo);
    }

    [Fact]
    public void Deve_combinar_filtro_de_empresa_vinculada_com_outro_filtro_de_contrato()
    {
        Preparar();

        var contratoFiltradoPorEmpresa = _banco.ObterPor<ContratoBancario>(
            x => x.Descricao == "Contrato Banco Um",
            _bancoDoAddon);
        _banco.Inserir(
            TabelaEmpresas,
            DadosDeContratoBancarioParaTeste.ObterEmpresaVinculada(
                contratoFiltradoPorEmpresa.Codigo,
                9).First(),
            _bancoDoAddon);

        // This is the repository's own filter overload. The company match comes only through the
        // link row, and it must still be ANDed with the description filter.
        var contratos = _repositorio.ObterPor([
            new FiltroContratoBancarioPorEmpresaIds
            {
                EmpresaIds = [9]
            },
            new FiltroContratoBancarioPorDescricao
            {
                Descricao = "Um"
            }
        ]);

        Assert.Single(contratos);
        Assert.Equal(contratoFiltradoPorEmpresa.Codigo, contratos.First().Codigo);
    }

    [Fact]
    public void Deve_filtrar_lista_de_selecao_pelo_banco_de_dados_quando_nao_existe_expressao()
    {
        Preparar();

        // The row comes from the local-company test data. The test expects that, with this row
        // present, passing EMPRESA_1 as bancoDeDados narrows the list to Um alone.
        _banco.Inserir(
            TabelaEmpresasLocais,
            Repositorios.CobrancasBancarias.EmpresasLocais.DadosDeEmpresaLocalParaTeste
                .ObterEmpresasParaTeste().First(),
            _bancoDoAddon);

        var repositorioComListaDeSelecao = (ITodasListaDeSelecao<ContratoBancario>)_repositorio;

        // Empty property and search text with a database name. The test name says the database
        // filtering is used when there is no expression.
        var contratos = repositorioComListaDeSelecao.ObterPor(
            string.Empty,
            string.Empty,
            bancoDeDados: "EMPRESA_1");

        Assert.Single(contratos);
        Assert.Equal("Contrato Banco Um", contratos.First().Descricao);
    }

    [Fact]
    public void Deve_combinar_pesquisa_da_lista_de_selecao_com_banco_de_dados()
    {
        Preparar();

        _banco.Inserir(
            TabelaEmpresasLocais,
            Repositorios.CobrancasBancarias.EmpresasLocais.DadosDeEmpresaLocalParaTeste
                .ObterEmpresasParaTeste().First(),
            _bancoDoAddon);

        var repositorioComListaDeSelecao = (ITodasListaDeSelecao<ContratoBancario>)_repositorio;

        // The text search and the database name apply together: Um passes both.
        var contratos = repositorioComListaDeSelecao.ObterPor(
            "Descricao",
            "Contrato Banco Um",
            bancoDeDados: "EMPRESA_1");

        Assert.Single(contratos);
        Assert.Equal("Contrato Banco Um", contratos.First().Descricao);
    }

    [Fact]
    public void Deve_obter_contratos_pelo_certificado()
    {
        Preparar();

        // The seed data is expected to give certificate 101 to exactly two contracts, one of them
        // Um (see ValidarCamposDoContrato).
        var quantidade = _repositorio.ObterTodosPor(101).Count;

        Assert.Equal(2, quantidade);
    }

    [Fact]
    public void Deve_identificar_quando_existem_contratos_com_certificado()
    {
        Preparar();

        // Passes only if at least one seed contract has certificate 202.
        var existe = _repositorio.ExistemContratosComCertificado(202);

        Assert.True(existe);
    }

    [Fact]
    public void Deve_identificar_quando_nao_existem_contratos_com_certificado()
    {
        Preparar();

        // 999 must not be a certificate used by any seed row.
        var existe = _repositorio.ExistemContratosComCertificado(999);

        Assert.False(existe);
    }

    [Fact]
    public void Deve_atualizar_somente_sequencia_de_remessa()
    {
        Preparar();

        var contrato = _banco.ObterPor<ContratoBancario>(x => x.Descricao == "Contrato Banco Um", _bancoDoAddon);

        contrato.SequenciaDeRemessa = 99;
        // As in the other partial-update tests, the edited description must not reach the table.
        contrato.Descricao = "não alterar";
        _repositorio.AtualizarSequenciaDeRemessa(contrato);

        var contratoAtualizado = _banco.ObterPor<ContratoBancario>(x => x.Codigo == contrato.Codigo, _bancoDoAddon);

        Assert.Equal(99, contratoAtualizado.SequenciaDeRemessa);
        Assert.Equal("Contrato Banco Um", contratoAtualizado.Descricao);
    }

    [Fact]
    public void Deve_filtrar_por_banco()
    {
        // Each filter test below uses this in-memory contract, so no database setup is needed.
        var contrato = ObterContratoParaFiltro();
        IFiltroContratoBancario filtro = new FiltroContratoBancarioPorBancosIds
        {
            BancosIds = [1]
        };

        // Compile turns the returned expression tree into a delegate, and Invoke runs it on the
        // contract. This checks the expression's logic without the database's query translation.
        var retorno = filtro.ObterExpressaoParaFiltro().Compile().Invoke(contrato);

        Assert.True(retorno);
    }

    [Fact]
    public void Deve_filtrar_por_codigo()
    {
        var contrato = ObterContratoParaFiltro();
        IFiltroContratoBancario filtro = new FiltroContratoBancarioPorCodigos
        {
            Codigos = [10]
        };

        var retorno = filtro.ObterExpressaoParaFiltro().Compile().Invoke(contrato);

        Assert.True(retorno);
    }

    [Fact]
    public void Deve_filtrar_por_descricao()
    {
        var contrato = ObterContratoParaFiltro();
        // "principal" is a lowercase part of "Contrato principal", so this shows a partial match
        // but not whether case is ignored.
        IFiltroContratoBancario filtro = new FiltroContratoBancarioPorDescricao
        {
            Descricao = "principal"
        };

        var retorno = filtro.ObterExpressaoParaFiltro().Compile().Invoke(contrato);

        Assert.True(retorno);
    }

    [Fact]
    public void Deve_filtrar_por_empresa()
    {
        var contrato = ObterContratoParaFiltro();
        IFiltroContratoBancario filtro = new FiltroContratoBancarioPorEmpresaIds
        {
            EmpresaIds = [2]
        };

        var retorno = filtro.ObterExpressaoParaFiltro().Compile().Invoke(contrato);

        Assert.True(retorno);
    }

    [Fact]
    public void Deve_filtrar_por_forma_de_pagamento()
    {
        var contrato = ObterContratoParaFiltro();
        IFiltroContratoBancario filtro = new FIltroContratoBancarioPorFormaDePagamento
        {
            FormasDePagamento = ["BOL"]
        };

        var retorno = filtro.ObterExpressaoParaFiltro().Compile().Invoke(contrato);

        Assert.True(retorno);
    }

    [Fact]
    public void Deve_filtrar_por_registro_via_api()
    {
        var contrato = ObterContratoParaFiltro();
        // The filter property is RegistraBoletoPelaApi while the entity field is
        // RegistrarBoletoOnlineApi. This test pins that mapping.
        IFiltroContratoBancario filtro = new FiltroContratoBancarioPorRegistraBoletoPelaApi
        {
            RegistraBoletoPelaApi = true
        };

        var retorno = filtro.ObterExpressaoParaFiltro().Compile().Invoke(contrato);

        Assert.True(retorno);
    }

    [Fact]
    public void Deve_filtrar_por_remessa_automatica()
    {
        var contrato = ObterContratoParaFiltro();
        // Maps to GerarRemessaAutomatica on the contract.
        IFiltroContratoBancario filtro = new FiltroContratoBancarioPorRemessaAutomatica
        {
            RemessaAutomatica = true
        };

        var retorno = filtro.ObterExpressaoParaFiltro().Compile().Invoke(contrato);

        Assert.True(retorno);
    }

    [Fact]
    public void Deve_filtrar_por_retorno_automatico()
    {
        var contrato = ObterContratoParaFiltro();
        // Maps to ProcessarRetornoAutomatico on the contract.
        IFiltroContratoBancario filtro = new FiltroContratoBancarioPorRetornoAutomatico
        {
            RetornoAutomatico = true
        };

        var retorno = filtro.ObterExpressaoParaFiltro().Compile().Invoke(contrato);

        Assert.True(retorno);
    }

    [Fact]
    public void Deve_filtrar_por_status()
    {
        var contrato = ObterContratoParaFiltro();
        // The contract leaves Inativo at its default of false, so the Ativo filter should match it
        // and the Inativo filter should not.
        IFiltroContratoBancario filtroAtivo = new FiltroContratoBancarioPorStatus
        {
            Ativo = true
        };
        IFiltroContratoBancario filtroInativo = new FiltroContratoBancarioPorStatus
        {
            Inativo = true
        };
        IFiltroContratoBancario filtroAmbos = new FiltroContratoBancarioPorStatus
        {
            Ativo = true,
            Inativo = true
        };
        // No flag set is the other null case. Setting both flags or neither yields no expression,
        // meaning the status does not restrict the result.
        IFiltroContratoBancario filtroInvalido = new FiltroContratoBancarioPorStatus();

        var expressaoAmbos = filtroAmbos.ObterExpressaoParaFiltro();
        var expressaoInvalida = filtroInvalido.ObterExpressaoParaFiltro();

        Assert.True(filtroAtivo.ObterExpressaoParaFiltro().Compile().Invoke(contrato));
        Assert.False(filtroInativo.ObterExpressaoParaFiltro().Compile().Invoke(contrato));
        Assert.Null(expressaoAmbos);
        Assert.Null(expressaoInvalida);
    }

    /// <summary>
    /// Every value is chosen so that each single-field filter test above evaluates to true: Codigo
    /// 10, BancoId 1, EmpresaId 2, description containing "principal", BOL, and all three
    /// automation flags true.
    /// </summary>
    private static ContratoBancario ObterContratoParaFiltro()
    {
        return new ContratoBancario
        {
            Codigo = 10,
            BancoId = 1,
            EmpresaId = 2,
            Descricao = "Contrato principal",
            FormaDePagamento = "BOL",
            RegistrarBoletoOnlineApi = true,
            GerarRemessaAutomatica = true,
            ProcessarRetornoAutomatico = true
        };
    }

    /// <summary>
    /// Runs Limpar before inserting, so every test starts from the same three rows whatever earlier
    /// tests left behind.
    /// </summary>
    private void Preparar()
    {
        Limpar();

        IEnumerable<Dictionary<string, object>> contratos = DadosDeContratoBancarioParaTeste.ObterContratos();

        // Each seed entry is a column-to-value dictionary inserted as one row into the contract
        // table.
        foreach (Dictionary<string, object> contrato in contratos) _banco.Inserir(Tabela, contrato, _bancoDoAddon);
    }

    private void Limpar()
    {
        // Tables are cleared in this order: local companies, then contract-company links, then
        // contracts.
        _banco.LimparTabela(TabelaEmpresasLocais, _bancoDoAddon);
        _banco.LimparTabela(TabelaEmpresas, _bancoDoAddon);
        _banco.LimparTabela(Tabela, _bancoDoAddon);
    }

    /// <summary>
    /// Expects every field to equal Um's seed row, so a change to Um in the seed data requires
    /// matching changes here.
    /// </summary>
    private static void ValidarCamposDoContrato(ContratoBancario? contrato, int codigoEsperado)
    {
        Assert.Equal(codigoEsperado, contrato.Codigo);
        Assert.Equal(new DateTime(2026, 1, 10), contrato.Data);
        Assert.Equal("Contrato Banco Um", contrato.Descricao);
        Assert.Equal(1, contrato.Tipo);
        Assert.Equal(1, contrato.EmpresaId);
        Assert.Equal("BOL", contrato.FormaDePagamento);
        Assert.Equal(1, contrato.BancoId);
        Assert.Equal("1234", contrato.Agencia);
        Assert.Equal("12345-6", contrato.Conta);
        Assert.Equal("10001", contrato.ProximoNossoNumero);
        Assert.Equal(10, contrato.SequenciaDeRemessa);
        Assert.Equal("token-1", contrato.TokenApi);
        Assert.Equal(new DateTime(2026, 12, 31), contrato.ValidadeTokenApi);
        Assert.Equal("chave-1", contrato.ChaveAutenticacao3Api);
        Assert.Equal(101, contrato.CertificadoApi);
        Assert.True(contrato.GerarRemessaAutomatica);
        Assert.False(contrato.ProcessarRetornoAutomatico);
        Assert.True(contrato.RegistrarBoletoOnlineApi);
        Assert.False(contrato.Inativo);
    }
}
