/*
 * Integration tests that check the ITodosDda repository against a real test database by writing
 * rows to the IV_IB_DDA table and reading them back. Every test follows the same order: clear the
 * table, build a Dda with DadosDeDdaParaTeste, save it with Incluir, then read it either straight
 * from the table or through the repository method under test. Clearing first is what lets
 * Assert.Single and Assert.Empty count only the rows that test wrote. ValidarDda then compares
 * what was saved with what came back, field by field.
 */
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs.Filtros;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.DDAs;

/// <summary>
/// Tests in this named xUnit collection do not run in parallel with each other, which matters
/// because they all clear and refill the same table. The TesteFixture passed to the constructor is
/// the collection's shared fixture.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosDda
{
    /// <summary>
    /// Repository under test; every test also uses its Incluir to set up the rows it queries.
    /// </summary>
    private readonly ITodosDda _todosDda;
    /// <summary>
    /// Table-level helper used to clear the table and to read rows without going through the
    /// repository. This keeps a check of Incluir, Atualizar or Remover independent of the
    /// repository's own query methods.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;
    
    /// <summary>
    /// Name of the table cleared at the start of each test. It has to match the table the
    /// repository writes to, or leftover rows would break the single-row assertions.
    /// </summary>
    private const string TabelaDda = "IV_IB_DDA";

    /// <summary>
    /// xUnit builds a new instance for each test, so both services are resolved again from the
    /// fixture's provider before every test.
    /// </summary>
    public TesteTodosDda(TesteFixture fixture)
    {
        _todosDda = fixture.Provider.GetRequiredService<ITodosDda>() ?? throw new Exception("Serviço ITodosDda não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }
    
    [Fact]
    public void Deve_ser_possivel_incluir_uma_lista_de_ddas()
    {
        // Clearing before acting, rather than after, means a row left by an earlier failed test
        // cannot change the count here.
        _banco.LimparTabela(TabelaDda);
        var dda = DadosDeDdaParaTeste.ObterDda();

        _todosDda.Incluir([dda]);

        // Reading through the table helper instead of ObterTodos checks the insert on its own: one
        // Dda passed in must give exactly one row.
        var listaDeDda = _banco.ObterTodos<Dda>();
        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_todos_os_ddas()
    {
        _banco.LimparTabela(TabelaDda);
        var dda = DadosDeDdaParaTeste.ObterDda();
        _todosDda.Incluir([dda]);

        // Here ObterTodos is the method under test, so the count and the compared fields come from
        // the repository's own read of the row.
        var listaDeDda = _todosDda.ObterTodos();
        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ddas_pelo_codigo_do_banco()
    {
        _banco.LimparTabela(TabelaDda);
        // The string "237" given when building the Dda is the same value queried at ObterPor, so
        // the one stored row must match it.
        var dda = DadosDeDdaParaTeste.ObterDda(0, 1, "237");
        _todosDda.Incluir([dda]);

        var listaDeDda = _todosDda.ObterPor("237");
        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ddas_pelo_status()
    {
        _banco.LimparTabela(TabelaDda);
        var dda = DadosDeDdaParaTeste.ObterDda(statusId: 1);
        _todosDda.Incluir([dda]);

        // The int argument picks the ObterPor overload that takes a number rather than the string
        // overload above. The 1 matches the statusId the row was built with.
        var listaDeDda = _todosDda.ObterPor(1);
        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_atualizar_um_dda()
    {
        _banco.LimparTabela(TabelaDda);
        var dda = DadosDeDdaParaTeste.ObterDda();
        _todosDda.Incluir([dda]);
        // The row is read back from the table rather than taken from the built object, so the
        // changed instance carries the Codigo that the lookup below uses.
        var ddaASerAtualizado = _banco.ObterTodos<Dda>().First();
        ddaASerAtualizado.CedenteNome = "Cedente Atualizado";

        _todosDda.Atualizar(ddaASerAtualizado);

        // The lookup goes by Codigo, and the null-forgiving operator assumes the row still exists
        // after Atualizar.
        var ddaAtualizado = _banco.ObterPor<Dda>(d => d.Codigo == ddaASerAtualizado.Codigo)!;
        // The expected object gets the same change, so ValidarDda confirms that only CedenteNome
        // differs and every other field kept its saved value.
        dda.CedenteNome = "Cedente Atualizado";
        ValidarDda(dda, ddaAtualizado);
    }
    
    [Fact]
    public void Deve_ser_possivel_remover_um_dda()
    {
        _banco.LimparTabela(TabelaDda);
        _todosDda.Incluir([DadosDeDdaParaTeste.ObterDda()]);
        // The instance passed to Remover is the one read from the table, so it holds the stored
        // row's values rather than the builder's unsaved object.
        var dda = _banco.ObterTodos<Dda>().First();

        _todosDda.Remover(dda);

        var listaDeDda = _banco.ObterTodos<Dda>();
        Assert.Empty(listaDeDda);
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ddas_por_filtro_de_contrato()
    {
        _banco.LimparTabela(TabelaDda);
        var dda = DadosDeDdaParaTeste.ObterDda(codigoDoContrato: 5);
        _todosDda.Incluir([dda]);
        // From here on the tests use the ObterPor overload that takes a collection of filter
        // objects. The contract code 5 matches the one given to the builder.
        var filtroPorContrato = new FiltroDdaPorContrato {CodigoDoContrato = 5};

        var listaDeDda = _todosDda.ObterPor([filtroPorContrato]);

        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ddas_por_filtro_de_filial()
    {
        _banco.LimparTabela(TabelaDda);
        var dda = DadosDeDdaParaTeste.ObterDda(codFilial: 7);
        _todosDda.Incluir([dda]);
        // CodigosDeFilial holds a set of codes. With [7] and a row built with codFilial 7, that
        // row is expected back.
        var filtroPorFilial = new FiltroDdaPorFilial {CodigosDeFilial = [7]};

        var listaDeDda = _todosDda.ObterPor([filtroPorFilial]);

        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ddas_por_filtro_de_fornecedor()
    {
        _banco.LimparTabela(TabelaDda);
        var dda = DadosDeDdaParaTeste.ObterDda(codigoParceiro: "F9999");
        _todosDda.Incluir([dda]);
        // The filter's CardCode is set to the same value the row got as codigoParceiro, so the
        // filter is expected to match on that field.
        var filtroPorFornecedor = new FiltroDdaPorFornecedor {CardCode = "F9999"};

        var listaDeDda = _todosDda.ObterPor([filtroPorFornecedor]);

        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ddas_por_filtro_de_servico_vinculo_automatico()
    {
        _banco.LimparTabela(TabelaDda);
        var dda = DadosDeDdaParaTeste.ObterDda();
        _todosDda.Incluir([dda]);
        // The Dda is built with default values, so this test passes only if those defaults satisfy
        // the ServicoVinculo filter. Changing the builder's defaults can make it fail.
        var filtroPorServicoVinculoAutomatico = new FiltroDdaPorServicoVinculoAutomatico {ProcessoDdaServicoEnum = ProcessoDdaServicoEnum.ServicoVinculo};
       
        var listaDeDda = _todosDda.ObterPor([filtroPorServicoVinculoAutomatico]);

        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Nao_deve_filtrar_quando_servico_vinculo_automatico_nao_for_informado()
    {
        _banco.LimparTabela(TabelaDda);
        var dda = DadosDeDdaParaTeste.ObterDda();
        _todosDda.Incluir([dda]);
        // With NaoInformado the filter is expected to add no condition, so the row is still
        // returned.
        var filtroPorServicoVinculoAutomatico = new FiltroDdaPorServicoVinculoAutomatico {ProcessoDdaServicoEnum = ProcessoDdaServicoEnum.NaoInformado};
       
        var listaDeDda = _todosDda.ObterPor([filtroPorServicoVinculoAutomatico]);

        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ddas_por_filtro_de_status()
    {
        _banco.LimparTabela(TabelaDda);
        var dda = DadosDeDdaParaTeste.ObterDda(statusId: 1);
        _todosDda.Incluir([dda]);
        var filtroPorStatus = new FiltroDdaPorStatus {StatusDda = 1};

        var listaDeDda = _todosDda.ObterPor([filtroPorStatus]);

        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ddas_por_filtro_de_vencimento_com_inicio_e_termino()
    {
        _banco.LimparTabela(TabelaDda);
        // The due date falls on day 10 counting from today, which lies inside the range from day 0
        // to day 20, so the row matches with both bounds set.
        var dda = DadosDeDdaParaTeste.ObterDda(vencimentoTitulo: DateTime.Today.AddDays(10));
        _todosDda.Incluir([dda]);
        var filtroPorVencimento = new FiltroDdaPorVencimento
        {
            DataDeInicio = DateTime.Today,
            DataDeTermino = DateTime.Today.AddDays(20)
        };

        var listaDeDda = _todosDda.ObterPor([filtroPorVencimento]);

        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ddas_por_filtro_de_vencimento_somente_com_termino()
    {
        _banco.LimparTabela(TabelaDda);
        // With only DataDeTermino set, the due date on day 5 is compared with day 20 alone; 5 is
        // not after 20, so the row is kept.
        var dda = DadosDeDdaParaTeste.ObterDda(vencimentoTitulo: DateTime.Today.AddDays(5));
        _todosDda.Incluir([dda]);
        var filtroPorVencimento = new FiltroDdaPorVencimento
        {
            DataDeTermino = DateTime.Today.AddDays(20)
        };

        var listaDeDda = _todosDda.ObterPor([filtroPorVencimento]);

        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ddas_por_filtro_de_vencimento_somente_com_inicio()
    {
        _banco.LimparTabela(TabelaDda);
        // With only DataDeInicio set, the due date on day 25 is compared with day 20 alone; 25 is
        // not before 20, so the row is kept.
        var dda = DadosDeDdaParaTeste.ObterDda(vencimentoTitulo: DateTime.Today.AddDays(25));
        _todosDda.Incluir([dda]);
        var filtroPorVencimento = new FiltroDdaPorVencimento
        {
            DataDeInicio = DateTime.Today.AddDays(20)
        };

        var listaDeDda = _todosDda.ObterPor([filtroPorVencimento]);

        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Nao_deve_filtrar_quando_filtro_de_vencimento_nao_tiver_datas()
    {
        _banco.LimparTabela(TabelaDda);
        var dda = DadosDeDdaParaTeste.ObterDda();
        _todosDda.Incluir([dda]);
        // A filter with neither date set is expected to apply no condition, so the default row
        // comes back.
        var filtroPorVencimento = new FiltroDdaPorVencimento();

        var listaDeDda = _todosDda.ObterPor([filtroPorVencimento]);

        Assert.Single(listaDeDda);
        ValidarDda(dda, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_ser_possivel_obter_ddas_combinando_filtro_de_contrato_e_de_status()
    {
        _banco.LimparTabela(TabelaDda);
        var ddaAberto = DadosDeDdaParaTeste.ObterDda(statusId: 1, codigoDoContrato: 14);
        _todosDda.Incluir([ddaAberto]);
        // The second row shares contract 14 but has statusId 0, so the contract filter alone would
        // return two rows.
        var ddaBaixado = DadosDeDdaParaTeste.ObterDda(statusId: 0, codigoDoContrato: 14);
        _todosDda.Incluir([ddaBaixado]);
        
        var filtroPorContrato = new FiltroDdaPorContrato {CodigoDoContrato = 14};
        var filtroPorStatus = new FiltroDdaPorStatus {StatusDda = 1};
        
        // Both filters must hold at once. The contract filter keeps both rows, and the status
        // filter then leaves only the one built with statusId 1, which is why the expected object
        // is ddaAberto.
        var listaDeDda = _todosDda.ObterPor([filtroPorContrato, filtroPorStatus]);

        Assert.Single(listaDeDda);
        ValidarDda(ddaAberto, listaDeDda.First());
    }
    
    [Fact]
    public void Deve_indicar_que_existem_ddas_para_o_arquivo_e_banco()
    {
        _banco.LimparTabela(TabelaDda);
        var ddaUm = DadosDeDdaParaTeste.ObterDda(codigoDoContrato: 8);
        var ddaDois = DadosDeDdaParaTeste.ObterDda(codigoDoContrato: 8);
        
        // Two rows are inserted in one call. The method below returns a bool, so the test only
        // shows that a match exists, not how many.
        _todosDda.Incluir([ddaUm, ddaDois]);

        // The 8 is the contract code both rows were built with. The file name and today's date
        // must match what the builder puts in the rows by default, or the result would be false.
        var exitemDdasParaOArquivo = _todosDda.ExisteDdasParaOArquivoEBanco(8, "arquivo.txt", DateTime.Today);
        Assert.True(exitemDdasParaOArquivo);
    }
    
    [Fact]
    public void Deve_indicar_que_existem_ddas_para_o_arquivo_banco_e_hash()
    {
        _banco.LimparTabela(TabelaDda);
        var ddaUm = DadosDeDdaParaTeste.ObterDda(codigoDoContrato: 9);
        ddaUm.HashDoArquivo = "HASH-001";
        var ddaDois = DadosDeDdaParaTeste.ObterDda(codigoDoContrato: 9);
        ddaDois.HashDoArquivo = "HASH-001";
        
        _todosDda.Incluir([ddaUm, ddaDois]);

        // The extra hash argument selects the four-argument overload; "HASH-001" was set on both
        // rows above so that they match it.
        var exitemDdasParaOArquivo = _todosDda.ExisteDdasParaOArquivoEBanco(9, "arquivo.txt", DateTime.Today, "HASH-001");
        Assert.True(exitemDdasParaOArquivo);
    }
    
    /// <summary>
    /// Compares every listed Dda property with Assert.Equal, stopping at the first mismatch and
    /// reporting that property's two values. A property added to Dda is not checked until a line is
    /// added here. Dates and amounts are compared exactly, so saving and loading must return them
    /// unchanged.
    /// </summary>
    private static void ValidarDda(Dda objetoEsperado, Dda objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.StatusId, objetoDoBanco.StatusId);
        Assert.Equal(objetoEsperado.CodigoDoContrato, objetoDoBanco.CodigoDoContrato);
        Assert.Equal(objetoEsperado.EmpresaInscricao, objetoDoBanco.EmpresaInscricao);
        Assert.Equal(objetoEsperado.EmpresaCodigoBanco, objetoDoBanco.EmpresaCodigoBanco);
        Assert.Equal(objetoEsperado.EmpresaCodigoConvenio, objetoDoBanco.EmpresaCodigoConvenio);
        Assert.Equal(objetoEsperado.EmpresaAgencia, objetoDoBanco.EmpresaAgencia);
        Assert.Equal(objetoEsperado.EmpresaAgenciaDigito, objetoDoBanco.EmpresaAgenciaDigito);
        Assert.Equal(objetoEsperado.EmpresaContaNumero, objetoDoBanco.EmpresaContaNumero);
        Assert.Equal(objetoEsperado.EmpresaContaDigito, objetoDoBanco.EmpresaContaDigito);
        Assert.Equal(objetoEsperado.CodigoDeBarras, objetoDoBanco.CodigoDeBarras);
        Assert.Equal(objetoEsperado.LinhaDigitavel, objetoDoBanco.LinhaDigitavel);
        Assert.Equal(objetoEsperado.NumeroTituloCobranca, objetoDoBanco.NumeroTituloCobranca);
        Assert.Equal(objetoEsperado.EmissaoTitulo, objetoDoBanco.EmissaoTitulo);
        Assert.Equal(objetoEsperado.VencimentoTitulo, objetoDoBanco.VencimentoTitulo);
        Assert.Equal(objetoEsperado.ValorNominalTitulo, objetoDoBanco.ValorNominalTitulo);
        Assert.Equal(objetoEsperado.CedenteTipoInscricao, objetoDoBanco.CedenteTipoInscricao);
        Assert.Equal(objetoEsperado.CedenteNumeroInscricao, objetoDoBanco.CedenteNumeroInscricao);
        Assert.Equal(objetoEsperado.CedenteNome, objetoDoBanco.CedenteNome);
        Assert.Equal(objetoEsperado.CobrancaCodigoMoeda, objetoDoBanco.CobrancaCodigoMoeda);
        Assert.Equal(objetoEsperado.CobrancaBancoCodigo, objetoDoBanco.CobrancaBancoCodigo);
        Assert.Equal(objetoEsperado.CobrancaAgencia, objetoDoBanco.CobrancaAgencia);
        Assert.Equal(objetoEsperado.CobrancaAgenciaDigito, objetoDoBanco.CobrancaAgenciaDigito);
        Assert.Equal(objetoEsperado.CobrancaConta, objetoDoBanco.CobrancaConta);
        Assert.Equal(objetoEsperado.CobrancaContaDigito, objetoDoBanco.CobrancaContaDigito);
        Assert.Equal(objetoEsperado.CobrancaPraca, objetoDoBanco.CobrancaPraca);
        Assert.Equal(objetoEsperado.CobrancaCodigoCarteira, objetoDoBanco.CobrancaCodigoCarteira);
        Assert.Equal(objetoEsperado.EspecieTitulo, objetoDoBanco.EspecieTitulo);
        Assert.Equal(objetoEsperado.Codigo1Desconto, objetoDoBanco.Codigo1Desconto);
        Assert.Equal(objetoEsperado.Data1Desconto, objetoDoBanco.Data1Desconto);
        Assert.Equal(objetoEsperado.Percentual1Desconto, objetoDoBanco.Percentual1Desconto);
        Assert.Equal(objetoEsperado.Valor1Desconto, objetoDoBanco.Valor1Desconto);
        Assert.Equal(objetoEsperado.Codigo2Desconto, objetoDoBanco.Codigo2Desconto);
        Assert.Equal(objetoEsperado.Data2Desconto, objetoDoBanco.Data2Desconto);
        Assert.Equal(objetoEsperado.Percentual2Desconto, objetoDoBanco.Percentual2Desconto);
        Assert.Equal(objetoEsperado.Valor2Desconto, objetoDoBanco.Valor2Desconto);
        Assert.Equal(objetoEsperado.Codigo3Desconto, objetoDoBanco.Codigo3Desconto);
        Assert.Equal(objetoEsperado.Data3Desconto, objetoDoBanco.Data3Desconto);
        Assert.Equal(objetoEsperado.Percentual3Desconto, objetoDoBanco.Percentual3Desconto);
        Assert.Equal(objetoEsperado.Valor3Desconto, objetoDoBanco.Valor3Desconto);
        Assert.Equal(objetoEsperado.CodigoDeProtesto, objetoDoBanco.CodigoDeProtesto);
        Assert.Equal(objetoEsperado.DiasProtesto, objetoDoBanco.DiasProtesto);
        Assert.Equal(objetoEsperado.DataLimitePagamento, objetoDoBanco.DataLimitePagamento);
        Assert.Equal(objetoEsperado.CodigoMulta, objetoDoBanco.CodigoMulta);
        Assert.Equal(objetoEsperado.DataMulta, objetoDoBanco.DataMulta);
        Assert.Equal(objetoEsperado.PercentualMulta, objetoDoBanco.PercentualMulta);
        Assert.Equal(objetoEsperado.ValorDaMulta, objetoDoBanco.ValorDaMulta);
        Assert.Equal(objetoEsperado.CodigoJurosMora, objetoDoBanco.CodigoJurosMora);
        Assert.Equal(objetoEsperado.PercentualJuroMora, objetoDoBanco.PercentualJuroMora);
        Assert.Equal(objetoEsperado.JurosMora, objetoDoBanco.JurosMora);
        Assert.Equal(objetoEsperado.ValorAbatimento, objetoDoBanco.ValorAbatimento);
        Assert.Equal(objetoEsperado.SacadorAvalistaNome, objetoDoBanco.SacadorAvalistaNome);
        Assert.Equal(objetoEsperado.SacadorAvalistaTipoInscricao, objetoDoBanco.SacadorAvalistaTipoInscricao);
        Assert.Equal(objetoEsperado.SacadorAvalistaNumeroInscricao, objetoDoBanco.SacadorAvalistaNumeroInscricao);
        Assert.Equal(objetoEsperado.Instrucao1, objetoDoBanco.Instrucao1);
        Assert.Equal(objetoEsperado.Instrucao2, objetoDoBanco.Instrucao2);
        Assert.Equal(objetoEsperado.CodigoParceiro, objetoDoBanco.CodigoParceiro);
        Assert.Equal(objetoEsperado.ChaveBoleto, objetoDoBanco.ChaveBoleto);
        Assert.Equal(objetoEsperado.CodigoDoContasAPagar, objetoDoBanco.CodigoDoContasAPagar);
        Assert.Equal(objetoEsperado.NomeDoArquivo, objetoDoBanco.NomeDoArquivo);
        Assert.Equal(objetoEsperado.DataDoArquivo, objetoDoBanco.DataDoArquivo);
        Assert.Equal(objetoEsperado.UsuarioDoProcesso, objetoDoBanco.UsuarioDoProcesso);
        Assert.Equal(objetoEsperado.DataDoProcesso, objetoDoBanco.DataDoProcesso);
        Assert.Equal(objetoEsperado.CompanyId, objetoDoBanco.CompanyId);
        Assert.Equal(objetoEsperado.NumeroNota, objetoDoBanco.NumeroNota);
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
        Assert.Equal(objetoEsperado.EmissaoNota, objetoDoBanco.EmissaoNota);
        Assert.Equal(objetoEsperado.VencimentoNota, objetoDoBanco.VencimentoNota);
        Assert.Equal(objetoEsperado.ValorNota, objetoDoBanco.ValorNota);
        Assert.Equal(objetoEsperado.MensagemDaUltimaOcorrencia, objetoDoBanco.MensagemDaUltimaOcorrencia);
        Assert.Equal(objetoEsperado.MotivoDeCancelamento, objetoDoBanco.MotivoDeCancelamento);
        Assert.Equal(objetoEsperado.DescontoPorInstrucao, objetoDoBanco.DescontoPorInstrucao);
        Assert.Equal(objetoEsperado.DataPagamento, objetoDoBanco.DataPagamento);
        Assert.Equal(objetoEsperado.CodFilial, objetoDoBanco.CodFilial);
        Assert.Equal(objetoEsperado.ErroVinculo, objetoDoBanco.ErroVinculo);
        Assert.Equal(objetoEsperado.ValorDoPagamento, objetoDoBanco.ValorDoPagamento);
        Assert.Equal(objetoEsperado.VinculoAutomaticoServico, objetoDoBanco.VinculoAutomaticoServico);
        Assert.Equal(objetoEsperado.LogVinculo, objetoDoBanco.LogVinculo);
        Assert.Equal(objetoEsperado.ErroVinculoAutomatico, objetoDoBanco.ErroVinculoAutomatico);
        Assert.Equal(objetoEsperado.ContratoVinculo, objetoDoBanco.ContratoVinculo);
        Assert.Equal(objetoEsperado.PermitirPagaBoletoMultaJuros, objetoDoBanco.PermitirPagaBoletoMultaJuros);
        Assert.Equal(objetoEsperado.NumeroBoleto, objetoDoBanco.NumeroBoleto);
        Assert.Equal(objetoEsperado.HashDoArquivo, objetoDoBanco.HashDoArquivo);
        Assert.Equal(objetoEsperado.ItemDeFormulario, objetoDoBanco.ItemDeFormulario);
    }
}
