/*
 * Integration tests for the boleto repository, run against a real database. Each database test
 * first resets the boleto table, and where needed the local company, installment and history
 * tables, through a direct table helper. It then calls one repository method and checks the result
 * either from that call or by reading the row straight back from the table. Keys are generated on
 * insert, so tests find rows by NossoNumero through ObterIdsDosBoletos, and ObterIdReal remaps the
 * fixture references. A second group builds one boleto in memory and compiles each filter's
 * expression against it, with no database at all.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca;

using BoletoDeCobrancaDominio = MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.EmpresasLocais;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

/// <summary>
/// Contém os testes de integração e funcionalidade para o repositório ITodosOsBoletosDeCobranca.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsBoletosDeCobranca
{
    #region Constantes
    /// <summary>
    /// Physical table of the boletos, cleared and filled directly by the tests.
    /// </summary>
    private const string Tabela = "IV_IB_BillOfExchange";
    /// <summary>
    /// The three NossoNumero values are how tests find the rows that Preparar inserts, because
    /// their Codigo is only known after insert. ObterIdReal maps fixture IDs 1, 2 and 3 to these
    /// three numbers, in that order.
    /// </summary>
    private const string NossoNumeroBoleto1 = "1000019";
    private const string NossoNumeroBoleto2 = "1000027";
    private const string NossoNumeroBoleto3 = "2000015";
    /// <summary>
    /// These four dates are given only to the in-memory boleto built by ObterBoletoParaFiltro. Each
    /// date-range filter test chooses bounds around them, so moving one of these dates can push it
    /// outside a tested range.
    /// </summary>
    private static readonly DateTime DataLancamentoFiltro = new DateTime(2026, 8, 10);
    private static readonly DateTime DataDocumentoFiltro = new DateTime(2026, 8, 10);
    private static readonly DateTime DataVencimentoFiltro = new DateTime(2026, 9, 10);
    private static readonly DateTime DataDoPagamentoFiltro = new DateTime(2026, 9, 8);
    /// <summary>
    /// Contract 7 holds NossoNumeroBoleto2, as ValidarCamposDoBoleto checks, and is the contract
    /// whose largest NossoNumero is read in both forms.
    /// </summary>
    private const int ContratoId1 = 7;
    /// <summary>
    /// Filtering by EmpresaId1 is expected to yield two rows. EmpresaId2 only needs at least one
    /// row, so that the existence check by company returns true.
    /// </summary>
    private const int EmpresaId1 = 1;
    private const int EmpresaId2 = 2;
    /// <summary>
    /// Document 20, type 13 and installment 2 together identify the single NossoNumeroBoleto2 row
    /// that the lookup test reads and then checks column by column.
    /// </summary>
    private const int DocumentoIdBoleto2 = 20;
    private const int TipoDeDocumentoPadrao = 13;
    private const int ParcelaIdBoleto2 = 2;
    /// <summary>
    /// NossoNumeroBoleto1 and NossoNumeroBoleto3 are both asked for at line 110, so two boletos are
    /// expected.
    /// </summary>
    private const int QuantidadeDeBoletosBuscadosPorId = 2;
    /// <summary>
    /// Matches the three rows that Preparar inserts. ContarPor with an empty filter list must count
    /// every one of them.
    /// </summary>
    private const int QuantidadeTotalDeBoletos = 3;
    /// <summary>
    /// Of the three fixture boletos, two belong to company 1.
    /// </summary>
    private const int QuantidadeDeBoletosDaEmpresa1 = 2;
    /// <summary>
    /// Status value that Cancelar writes, as checked at line 330.
    /// </summary>
    private const int StatusCancelado = 5;
    /// <summary>
    /// These values must stay absent from the fixture data, because the negative tests expect
    /// false, zero or no match for them.
    /// </summary>
    private const int CodigoDeContratoInexistente = 999;
    private const int CodigoDeEmpresaInexistente = 999;
    private const string NossoNumeroInexistente = "INEXISTENTE";
    /// <summary>
    /// The largest number for contract 7 in the form returned when the flag is true. See line 190.
    /// </summary>
    private const string NossoNumeroMaiorComDigitoContrato1 = "100002";
    private const string NomeDaEmpresaTeste = "Empresa teste";
    /// <summary>
    /// Expected back from ObterBoletoParaTeste and also used as an input NossoNumero in a
    /// field-value test. The leading zeros are part of the string, so it is compared as text.
    /// </summary>
    private const string NossoNumeroPadraoParaTeste = "00000000012345678";
    private const int DocumentoIdPadraoParaTeste = 989898;
    /// <summary>
    /// Company code and branch passed to ObterEmpresaLocal. The branch value 3 must come back as
    /// FilialId on the document that the repository builds for tests.
    /// </summary>
    private const int CodigoDaEmpresaTeste = 2;
    private const int CodigoDaFilialTeste = 3;
    /// <summary>
    /// Used only by the insert tests, which call Limpar first, so this document id and number
    /// cannot clash with fixture rows.
    /// </summary>
    private const int DocumentoIdNovoBoleto = 99;
    private const string NossoNumeroNovoBoleto = "9000010";
    private const string ObservacaoAtualizada = "Atualizado";
    /// <summary>
    /// A short message that is expected to be stored unchanged. A separate test sends 5000
    /// characters to exercise the length limit.
    /// </summary>
    private const string MensagemDeErroCurta = "falha";
    private const string MotivoDoCancelamento = "teste";
    /// <summary>
    /// One mark call on a counter that starts at zero in the fixture data is expected to leave it
    /// at exactly one.
    /// </summary>
    private const int QuantidadeAposUmaAtualizacao = 1;
    /// <summary>
    /// Value 10 is the Codigo of the in-memory filter boleto. It is also reused as a document id in
    /// the note check and as the template code in the ObterPorTemplate tests.
    /// </summary>
    private const int CodigoBoletoFiltro = 10;
    private const int EmpresaIdFiltro = 1;
    private const int ContratoIdFiltro = 7;
    private const int DocumentoIdFiltro = 20;
    private const int TipoDeDocumentoFiltro = 13;
    private const int ParcelaIdFiltro = 2;
    /// <summary>
    /// Status 1 and situation 3 are set on the filter boleto and are also asserted on the
    /// NossoNumeroBoleto2 row, so both sources share these values.
    /// </summary>
    private const int StatusFiltro = 1;
    private const int SituacaoFiltro = 3;
    private const int TipoCobrancaFiltro = 4;
    private const string NossoNumeroFiltro = "1234567";
    private const string NumeroDeControleFiltro = "CTRL-10";
    private const string ParceiroCodigoFiltro = "CLI-01";
    private const string ProjetoFiltro = "PRJ-1";
    private const string MeioDePagamentoFiltro = "BOL";
    private const string SerialDaNfFiltro = "NF-20";
    private const string NumeroNfseFiltro = "NFSE-20";
    private const string TxIdPixFiltro = "PIX-10";
    private const string UfCobrancaFiltro = "SP";
    private const string CodigoMunicipioCobrancaFiltro = "3550308";
    /// <summary>
    /// This masked form is what the in-memory boleto stores. The constant below holds the same
    /// digits with the punctuation removed.
    /// </summary>
    private const string InscricaoParceiroFiltro = "12.345.678/0001-90";
    private const string InscricaoParceiroSemMascaraFiltro = "12345678000190";
    #endregion
    #region Atributos
    /// <summary>
    /// The repository under test. It is resolved from the same provider as the helpers, so it
    /// writes to the same database that _banco reads.
    /// </summary>
    private readonly ITodosOsBoletosDeCobranca _repositorio;
    /// <summary>
    /// Direct table access, used both to seed rows and to read them back. This keeps the assertions
    /// independent of the repository's own read methods.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Only its BancoDeDados property is used here. It is passed on every _banco call to name the
    /// database the tests work in.
    /// </summary>
    private readonly IBancoDeDadosAddon _addon;
    /// <summary>
    /// Its CompanyDb is copied into the seeded local company and into the companies built for the
    /// query tests, so repository lookups by database match the logged-in company.
    /// </summary>
    private readonly IEmpresaLogada _empresaLogada;
    #endregion

    #region Construtor
    /// <summary>
    /// Resolve os serviços necessários a partir do contêiner de injeção de dependência da aplicação.
    /// </summary>
    public TestesDeTodosOsBoletosDeCobranca(TesteFixture fixture)
    {
        // xUnit creates a new class instance for each test, so these services are resolved again
        // every time from the fixture's shared provider. GetRequiredService throws if a service is
        // not registered. Tests in the same collection do not run in parallel, which lets them
        // share tables.
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsBoletosDeCobranca>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _addon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>();
        _empresaLogada = fixture.Provider.GetRequiredService<IEmpresaLogada>();
    }

    #endregion

    #region Testes

    [Fact]
    public void Deve_obter_boletos_pelos_ids()
    {
        // The ids must be read after Preparar, because every reinsert gives the rows new keys.
        // Asking for two of the three keys must return exactly those two rows.
        Preparar();
        var ids = ObterIdsDosBoletos();
        var boletos = _repositorio.ObterPor(new List<int>
        {
            ids[NossoNumeroBoleto1],
            ids[NossoNumeroBoleto3]
        });

        Assert.Equal(QuantidadeDeBoletosBuscadosPorId, boletos.Count);
    }

    [Fact]
    public void Deve_obter_boleto_pelo_documento_tipo_e_parcela()
    {
        Preparar();
        // Document, type and installment together return one boleto. ValidarCamposDoBoleto then
        // checks every mapped column, so a column left out of the repository's mapping makes this
        // test fail.
        var boleto = _repositorio.ObterPor(DocumentoIdBoleto2, TipoDeDocumentoPadrao, ParcelaIdBoleto2);
        ValidarCamposDoBoleto(boleto);
    }

    [Fact]
    public void Deve_filtrar_contar_ordenar_e_paginar_boletos()
    {
        Preparar();
        // Company, ordering, paging and row-limit filters go together in one array, showing that
        // ObterPor accepts where, order and size filters mixed in one list. The order filter is
        // left at its default direction.
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorEmpresaId { EmpresaIds = new List<int> { EmpresaId1 } },
            new FiltraBoletoCobrancaPorOrder(),
            new FiltraBoletoCobrancaPorTotalPaginados { RegistrosPaginados = 1 },
            new FiltraBoletoCobrancaPorLimitarLinha { LimiteRegistro = 1 }
        };

        // Takes the first page of one record from company 1 in ascending order. In the other
        // tests, NossoNumeroBoleto1 is the one that comes first in that order.
        var boletos = _repositorio.ObterPor(filtros);

        // Both size filters are set to one, so exactly one row must come back.
        Assert.Single(boletos);
        Assert.Equal(NossoNumeroBoleto1, boletos[0].NossoNumero);
    }

    [Fact]
    public void Deve_contar_boletos_filtrados_por_empresa()
    {
        Preparar();
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorEmpresaId { EmpresaIds = new List<int> { EmpresaId1 } }
        };

        // ContarPor takes the same filter interface as ObterPor and is expected to count the rows
        // the company filter selects.
        var quantidade = _repositorio.ContarPor(filtros);

        Assert.Equal(QuantidadeDeBoletosDaEmpresa1, quantidade);
    }

    [Fact]
    public void Deve_verificar_existencia_de_boleto_por_contrato()
    {
        Preparar();
        // Contract 7 has at least one fixture row, so the check must be true. The counterpart test
        // with contract 999 expects false.
        bool existe = _repositorio.ExisteBoletoComContrato(ContratoId1);

        Assert.True(existe);
    }

    [Fact]
    public void Deve_verificar_existencia_de_boleto_pela_empresa()
    {
        Preparar();
        // Company 2 owns the fixture row that company 1 does not, namely the third of the three
        // rows.
        bool existe = _repositorio.ExisteBoletoComAEmpresa(EmpresaId2);

        Assert.True(existe);
    }

    [Fact]
    public void Deve_verificar_existencia_de_boleto_por_contrato_e_nosso_numero()
    {
        Preparar();
        // This method returns a number rather than a bool. The positive case only needs it above
        // zero, while the negative test with an unknown number expects exactly 0.
        var quantidade = _repositorio.ExisteBoletoComContratoENossoNumero(ContratoId1, NossoNumeroBoleto2);

        Assert.True(quantidade > 0);
    }

    [Fact]
    public void Deve_obter_maior_nosso_numero_do_contrato_com_digito()
    {
        Preparar();
        // With true, the largest NossoNumero is returned in a different form than with false:
        // "100002" against "1000027" for the same contract (line 550).
        var nossoNumero = _repositorio.ObterMaiorNossoNumeroDoContrato(ContratoId1, true);

        // NossoNumeroMaiorComDigitoContrato1 is NossoNumeroBoleto2 without its last character. The
        // test with false expects the full stored value for the same contract.
        Assert.Equal(NossoNumeroMaiorComDigitoContrato1, nossoNumero);
    }

    [Fact]
    public void Deve_incluir_boleto()
    {
        // Limpar empties only the boleto table. Company rows from earlier tests stay in place, and
        // this test does not read them.
        Limpar();
        // The zero values for code, company and contract make this a new row. The key is generated
        // by the database and returned by Incluir.
        var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(
            codigo: 0,
            empresaId: 0,
            contratoId: 0,
            documentoId: DocumentoIdNovoBoleto,
            tipoDeDocumento: TipoDeDocumentoPadrao,
            parcelaId: 1,
            status: 0,
            situacao: 0,
            tipoCobranca: 0,
            nossoNumero: NossoNumeroNovoBoleto,
            dataGeracaoBoleto: new DateTime(2026, 11, 10),
            dataLancamento: new DateTime(2026, 11, 10),
            dataDocumento: new DateTime(2026, 11, 10),
            dataVencimento: new DateTime(2026, 12, 10));

        // With a single boleto, Incluir returns the generated key, which is then used to read the
        // row back directly from the table.
        var id = _repositorio.Incluir(boleto);
        var boletoSalvo = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == id,
            _addon.BancoDeDados);

        Assert.NotNull(boletoSalvo);
        // Incluir sets NumeroDeControle to the generated key. IncluirSemAtualizarControle (line
        // 593) keeps the value it was given.
        Assert.Equal(id.ToString(), boletoSalvo.NumeroDeControle);
    }

    [Fact]
    public void Deve_atualizar_boleto()
    {
        Preparar();
        // The row is read straight from the table, so the object passed to Atualizar carries the
        // real generated Codigo, which is how the update finds its row.
        var boletoId = ObterIdDoBoleto(NossoNumeroBoleto1);
        var boletoParaAtualizar = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);

        boletoParaAtualizar.Observacoes = ObservacaoAtualizada;

        // Atualizar takes a list of boletos; one element is enough to check that a changed field
        // is written.
        _repositorio.Atualizar(new List<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca> { boletoParaAtualizar });
        var boletoAtualizado = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);

        // Reread from the table, so the check confirms that the change reached the database and
        // did not just stay on the in-memory object.
        Assert.Equal(ObservacaoAtualizada, boletoAtualizado.Observacoes);
    }

    [Fact]
    public void Deve_remover_boleto()
    {
        Preparar();
        var boletoId = ObterIdDoBoleto(NossoNumeroBoleto1);
        var boletoParaRemover = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);

        // Remover also takes whole boleto objects rather than ids, so the row is loaded first.
        _repositorio.Remover(new List<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca> { boletoParaRemover });
        var boletoRemovido = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);

        // Assert.Null relies on _banco.ObterPor returning null when no row matches the predicate.
        Assert.Null(boletoRemovido);
    }

    [Fact]
    public void Deve_marcar_boleto_como_impresso()
    {
        Preparar();
        var boletoId = ObterIdDoBoleto(NossoNumeroBoleto1);

        // Unlike Atualizar and Remover, the mark methods take a list of ids, so no entity has to
        // be loaded before the call.
        _repositorio.AtualizarBoletoComoImpresso(new List<int> { boletoId });
        var boleto = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);

        // Each status mark increments a counter that starts at 0 in the fixture data, so one call
        // leaves it at 1.
        Assert.Equal(QuantidadeAposUmaAtualizacao, boleto.NrImpressao);
    }

    [Fact]
    public void Deve_marcar_boleto_como_salvo_no_disco()
    {
        Preparar();
        var boletoId = ObterIdDoBoleto(NossoNumeroBoleto1);

        // The saved-to-disk flag starts false in the fixture data, so true here can only come from
        // this call.
        _repositorio.AtualizarBoletoComoSalvoNoDisco(new List<int> { boletoId });
        var boleto = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);

        Assert.True(boleto.BoletoSalvoPeloServico);
    }

    [Fact]
    public void Deve_marcar_boleto_como_enviado_por_email()
    {
        Preparar();
        var boletoId = ObterIdDoBoleto(NossoNumeroBoleto1);

        // One send call is expected to raise two counters, NrEmailEnviado and NrBoletoEnviado, and
        // to fill DataDeEnvio.
        _repositorio.AtualizarBoletoComoEnviadoPorEmail(new List<int> { boletoId });

        var boleto = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);
        Assert.Equal(QuantidadeAposUmaAtualizacao, boleto.NrEmailEnviado);
        Assert.Equal(QuantidadeAposUmaAtualizacao, boleto.NrBoletoEnviado);
        // default(DateTime?) is null, so this passes as long as the column was read back with some
        // value.
        Assert.NotEqual(default(DateTime?), boleto.DataDeEnvio);
    }

    [Fact]
    public void Deve_marcar_boleto_com_erro_no_envio_do_email()
    {
        Preparar();
        var boletoId = ObterIdDoBoleto(NossoNumeroBoleto1);

        // Takes ids plus the message. The message must end up in UltimaOcorrenciaErroEnvioEmail,
        // and the error flag must be set.
        _repositorio.AtualizarBoletoComoErroNoEnvioDoEmail(new List<int> { boletoId }, MensagemDeErroCurta);

        var boleto = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);
        Assert.True(boleto.ErroAoEnviarEmail);
        Assert.Equal(MensagemDeErroCurta, boleto.UltimaOcorrenciaErroEnvioEmail);
    }

    [Fact]
    public void Deve_cancelar_boleto()
    {
        Preparar();
        var boletoId = ObterIdDoBoleto(NossoNumeroBoleto1);

        // Besides the ids, Cancelar receives a reason text. The assertions below check the status
        // and Observacoes.
        _repositorio.Cancelar(new List<int> { boletoId }, MotivoDoCancelamento);

        var boleto = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);
        // StatusCancelado is 5, so after the call the row's Status must read 5.
        Assert.Equal(StatusCancelado, boleto.Status);
        // Cancelar writes the text "Cancelado" into Observacoes. The reason passed in ("teste") is
        // not what the test expects to find there.
        Assert.Equal("Cancelado", boleto.Observacoes!);
    }

    [Fact]
    public void Deve_obter_boletos_sem_filtros()
    {
        Preparar();

        // Array.Empty returns a shared empty array, which stands here for the case where no filter
        // applies at all.
        var boletos = _repositorio.ObterPor(Array.Empty<IFiltraBoletoCobranca>());

        // Only two boletos come back with no filters, while ContarPor with no filters counts three
        // (line 516). This test therefore relies on ObterPor leaving out one of the fixture rows
        // even when the filter list is empty.
        Assert.Equal(2, boletos.Count);
    }

    [Fact]
    public void Deve_ordenar_boletos_por_vencimento_decrescente()
    {
        Preparar();
        // Only the direction is set. The explicit ascending tests expect NossoNumeroBoleto1 first,
        // and this one expects NossoNumeroBoleto2 first.
        var filtro = new FiltraBoletoCobrancaPorOrder { TipoOrdenacao = TipoOrdenacaoEnum.Decrescente };

        var boletos = _repositorio.ObterPor(new IFiltraBoletoCobranca[] { filtro });

        // With descending order by due date, NossoNumeroBoleto2 comes first among the boletos that
        // ObterPor returns.
        Assert.Equal(NossoNumeroBoleto2, boletos.First().NossoNumero);
    }

    [Fact]
    public void Deve_filtrar_boletos_sem_ordenacao_e_sem_limite()
    {
        Preparar();
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorEmpresaId { EmpresaIds = new List<int> { EmpresaId1 } }
        };

        // Only the company filter applies. Both company 1 rows must come back, in any order.
        var boletos = _repositorio.ObterPor(filtros);

        // With no ordering, the result order is not guaranteed, so it is sorted before the
        // comparison.
        Assert.Equal(
            [NossoNumeroBoleto1, NossoNumeroBoleto2],
            boletos.Select(x => x.NossoNumero).Order());
    }

    [Fact]
    public void Deve_filtrar_e_limitar_boletos_sem_ordenacao()
    {
        Preparar();
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorEmpresaId { EmpresaIds = new List<int> { EmpresaId1 } },
            new FiltraBoletoCobrancaPorLimitarLinha { LimiteRegistro = 1 }
        };

        // The row limit without an order filter still caps the result at one row. Which row comes
        // back is left unchecked.
        var boletos = _repositorio.ObterPor(filtros);

        Assert.Single(boletos);
    }

    [Fact]
    public void Deve_filtrar_e_ordenar_boletos_por_vencimento_crescente_sem_limite()
    {
        Preparar();
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorEmpresaId { EmpresaIds = new List<int> { EmpresaId1 } },
            new FiltraBoletoCobrancaPorOrder { TipoOrdenacao = TipoOrdenacaoEnum.Crescente }
        };

        // Ascending by due date puts NossoNumeroBoleto1 before NossoNumeroBoleto2, so
        // NossoNumeroBoleto1 has the earlier due date of the two.
        var boletos = _repositorio.ObterPor(filtros);

        Assert.Equal([NossoNumeroBoleto1, NossoNumeroBoleto2], boletos.Select(x => x.NossoNumero));
    }

    [Fact]
    public void Deve_filtrar_ordenar_por_vencimento_crescente_e_limitar_boletos()
    {
        Preparar();
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorEmpresaId { EmpresaIds = new List<int> { EmpresaId1 } },
            new FiltraBoletoCobrancaPorOrder { TipoOrdenacao = TipoOrdenacaoEnum.Crescente },
            new FiltraBoletoCobrancaPorLimitarLinha { LimiteRegistro = 1 }
        };

        // Ordering is applied before the limit, so the single row kept must be the earliest due
        // date, NossoNumeroBoleto1.
        var boletos = _repositorio.ObterPor(filtros);

        Assert.Single(boletos);
        Assert.Equal(NossoNumeroBoleto1, boletos.First().NossoNumero);
    }

    [Fact]
    public void Deve_filtrar_e_ordenar_boletos_por_vencimento_decrescente_sem_limite()
    {
        Preparar();
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorEmpresaId { EmpresaIds = new List<int> { EmpresaId1 } },
            new FiltraBoletoCobrancaPorOrder { TipoOrdenacao = TipoOrdenacaoEnum.Decrescente }
        };

        // The same two rows in reverse, which checks that the Decrescente direction is honoured
        // and not ignored.
        var boletos = _repositorio.ObterPor(filtros);

        Assert.Equal([NossoNumeroBoleto2, NossoNumeroBoleto1], boletos.Select(x => x.NossoNumero));
    }

    [Fact]
    public void Deve_filtrar_ordenar_por_vencimento_decrescente_e_limitar_boletos()
    {
        Preparar();
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorEmpresaId { EmpresaIds = new List<int> { EmpresaId1 } },
            new FiltraBoletoCobrancaPorOrder { TipoOrdenacao = TipoOrdenacaoEnum.Decrescente },
            new FiltraBoletoCobrancaPorLimitarLinha { LimiteRegistro = 1 }
        };

        // Descending order plus a one-row limit must keep the latest due date, NossoNumeroBoleto2.
        var boletos = _repositorio.ObterPor(filtros);

        Assert.Single(boletos);
        Assert.Equal(NossoNumeroBoleto2, boletos.First().NossoNumero);
    }

    [Fact]
    public void Deve_limitar_boletos_sem_filtro_e_sem_ordenacao()
    {
        Preparar();
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorLimitarLinha { LimiteRegistro = 1 }
        };

        // A row limit on its own, with no where or order, still returns one row.
        var boletos = _repositorio.ObterPor(filtros);

        Assert.Single(boletos);
    }

    [Fact]
    public void Deve_ordenar_boletos_por_vencimento_crescente_sem_filtro_e_sem_limite()
    {
        Preparar();
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorOrder { TipoOrdenacao = TipoOrdenacaoEnum.Crescente }
        };

        // There is no company filter, yet the full expected sequence has only two numbers, so
        // NossoNumeroBoleto3 must not be among the rows ObterPor returns here.
        var boletos = _repositorio.ObterPor(filtros);

        Assert.Equal([NossoNumeroBoleto1, NossoNumeroBoleto2], boletos.Select(x => x.NossoNumero));
    }

    [Fact]
    public void Deve_ordenar_por_vencimento_crescente_e_limitar_boletos_sem_filtro()
    {
        Preparar();
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorOrder { TipoOrdenacao = TipoOrdenacaoEnum.Crescente },
            new FiltraBoletoCobrancaPorLimitarLinha { LimiteRegistro = 1 }
        };

        // With no company filter, NossoNumeroBoleto1 is still expected first in ascending order.
        var boletos = _repositorio.ObterPor(filtros);

        Assert.Single(boletos);
        Assert.Equal(NossoNumeroBoleto1, boletos.First().NossoNumero);
    }

    [Fact]
    public void Deve_ordenar_por_vencimento_decrescente_e_limitar_boletos_sem_filtro()
    {
        Preparar();
        var filtros = new IFiltraBoletoCobranca[]
        {
            new FiltraBoletoCobrancaPorOrder { TipoOrdenacao = TipoOrdenacaoEnum.Decrescente },
            new FiltraBoletoCobrancaPorLimitarLinha { LimiteRegistro = 1 }
        };

        // With no company filter, NossoNumeroBoleto2 is still expected first in descending order.
        var boletos = _repositorio.ObterPor(filtros);

        Assert.Single(boletos);
        Assert.Equal(NossoNumeroBoleto2, boletos.First().NossoNumero);
    }
    [Fact]
    public void Deve_contar_todos_os_boletos_sem_filtros()
    {
        Preparar();

        // No filter means the count covers the whole table, so it must equal the three rows
        // Preparar inserted.
        var quantidade = _repositorio.ContarPor(Array.Empty<IFiltraBoletoCobranca>());

        Assert.Equal(QuantidadeTotalDeBoletos, quantidade);
    }
    [Fact]
    public void Deve_retornar_falso_quando_contrato_nao_possuir_boleto()
    {
        Preparar();
        // Contract 999 has no fixture row, so the existence check must be false.
        bool existe = _repositorio.ExisteBoletoComContrato(CodigoDeContratoInexistente);

        Assert.False(existe);
    }

    [Fact]
    public void Deve_retornar_falso_quando_empresa_nao_possuir_boleto()
    {
        Preparar();
        // Company 999 has no fixture row, so the existence check must be false.
        bool existe = _repositorio.ExisteBoletoComAEmpresa(CodigoDeEmpresaInexistente);

        Assert.False(existe);
    }

    [Fact]
    public void Deve_retornar_zero_quando_nosso_numero_nao_existir_no_contrato()
    {
        Preparar();
        // The contract exists but the number does not, so the returned count must be exactly zero
        // and not merely negative or false.
        var quantidade = _repositorio.ExisteBoletoComContratoENossoNumero(ContratoId1, NossoNumeroInexistente);

        Assert.Equal(0, quantidade);
    }

    [Fact]
    public void Deve_obter_maior_nosso_numero_com_digito()
    {
        Preparar();

        // With false, the largest number comes back as stored, the same string as
        // NossoNumeroBoleto2.
        var nossoNumero = _repositorio.ObterMaiorNossoNumeroDoContrato(ContratoId1, false);

        Assert.Equal(NossoNumeroBoleto2, nossoNumero);
    }

    [Fact]
    public void Deve_retornar_vazio_quando_contrato_nao_possuir_nosso_numero()
    {
        Limpar();
        // This repeats the company part of Preparar, but only one boleto row is inserted, so the
        // contract has no usable NossoNumero.
        _banco.LimparTabela("IV_IB_CompanyLocal", _addon.BancoDeDados);
        var empresa = TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.EmpresasLocais.DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste()[0];
        empresa["CompanyDb"] = _empresaLogada.CompanyDb;
        _banco.Inserir("IV_IB_CompanyLocal", empresa, _addon.BancoDeDados);
        // The fixture rows are column-to-value maps, so a single column can be overwritten before
        // insert.
        var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletos().First();
        // An empty OurNumber leaves the contract with no number, so the largest one comes back as
        // an empty string rather than null.
        boleto["OurNumber"] = string.Empty;
        _banco.Inserir(Tabela, boleto, _addon.BancoDeDados);

        // The same call with true as the positive test, so only the emptied number changes the
        // outcome.
        var nossoNumero = _repositorio.ObterMaiorNossoNumeroDoContrato(ContratoId1, true);

        Assert.Empty(nossoNumero);
    }

    [Fact]
    public void Deve_incluir_boleto_sem_atualizar_numero_de_controle()
    {
        // Starts from an empty boleto table, so the inserted row is the only one there.
        Limpar();
        var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(
            codigo: 0,
            empresaId: 0,
            contratoId: 0,
            documentoId: DocumentoIdNovoBoleto,
            tipoDeDocumento: TipoDeDocumentoPadrao,
            parcelaId: 1,
            status: 0,
            situacao: 0,
            tipoCobranca: 0,
            nossoNumero: NossoNumeroNovoBoleto,
            numeroDeControle: "CONTROLE-ORIGINAL",
            dataGeracaoBoleto: new DateTime(2026, 11, 10),
            dataLancamento: new DateTime(2026, 11, 10),
            dataDocumento: new DateTime(2026, 11, 10),
            dataVencimento: new DateTime(2026, 12, 10));

        // Like Incluir, it returns the generated key, but NumeroDeControle is expected to stay as
        // it was given.
        var id = _repositorio.IncluirSemAtualizarControle(boleto);
        var boletoSalvo = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == id,
            _addon.BancoDeDados);

        Assert.Equal("CONTROLE-ORIGINAL", boletoSalvo.NumeroDeControle);
    }

    [Fact]
    public void Deve_incluir_boletos_em_lote()
    {
        Limpar();
        // The positional arguments follow the named ones used elsewhere: code, company and
        // contract at zero, then document 91 or 92, type, installment 1, and zero status,
        // situation and charge type.
        var boletos = new List<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>
        {
            DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(0, 0, 0, 91, TipoDeDocumentoPadrao, 1, 0, 0, 0, nossoNumero: "LOTE-1", numeroDeControle: "LOTE-1", dataGeracaoBoleto: new DateTime(2026, 11, 10), dataLancamento: new DateTime(2026, 11, 10), dataDocumento: new DateTime(2026, 11, 10), dataVencimento: new DateTime(2026, 12, 10)),
            DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(0, 0, 0, 92, TipoDeDocumentoPadrao, 1, 0, 0, 0, nossoNumero: "LOTE-2", numeroDeControle: "LOTE-2", dataGeracaoBoleto: new DateTime(2026, 11, 11), dataLancamento: new DateTime(2026, 11, 11), dataDocumento: new DateTime(2026, 11, 11), dataVencimento: new DateTime(2026, 12, 11))
        };

        // The list overload of Incluir is used here, and the test reads no keys from it.
        _repositorio.Incluir(boletos);
        // Counts every row in the table, which equals the inserted rows only because Limpar
        // emptied it first.
        var quantidade = _banco.ObterTodos<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(_addon.BancoDeDados).Count;

        Assert.Equal(2, quantidade);
    }

    [Fact]
    public void Deve_obter_boleto_padrao_para_teste()
    {
        // Builds the company in memory only; no table is seeded, so this test reads nothing from
        // the fixture rows.
        var empresa = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal(CodigoDaEmpresaTeste, _empresaLogada.CompanyDb, CodigoDaFilialTeste);

        // Expected to return Codigo 2 and the zero-padded NossoNumero constant for this company.
        var boleto = _repositorio.ObterBoletoParaTeste(empresa);

        Assert.Equal(2, boleto.Codigo);
        Assert.Equal(NossoNumeroPadraoParaTeste, boleto.NossoNumero);
    }

    [Fact]
    public void Deve_obter_documento_ou_parcela_padrao_para_teste()
    {
        var empresa = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal(CodigoDaEmpresaTeste, _empresaLogada.CompanyDb, CodigoDaFilialTeste);

        // The test document must take its database and branch from the company passed in.
        var documento = _repositorio.ObterDocumentoOuParcelaParaTeste(empresa);

        // The database name must be the logged-in company's CompanyDb, copied in through
        // ObterEmpresaLocal.
        Assert.Equal(_empresaLogada.CompanyDb, documento.BancoDeDados);
        Assert.Equal(CodigoDaFilialTeste, documento.FilialId);
    }
    [Fact]
    public void Deve_obter_campos_somente_do_boleto()
    {
        // With true only the boleto's fields are returned, with no company fields, and a null
        // boleto is accepted.
        var campos = _repositorio.ObterCampos((BoletoDeCobrancaDominio)null, true);

        // The result is a set of key-value entries. Boleto fields such as NossoNumero must be
        // among the keys.
        Assert.Contains(campos, x => x.Key == "NossoNumero");
        // With true, company fields such as NomeDaEmpresa must be absent.
        Assert.DoesNotContain(campos, x => x.Key == "NomeDaEmpresa");
    }

    [Fact]
    public void Deve_obter_campos_do_boleto_e_da_empresa()
    {
        // Called with no arguments, the helper gives a boleto built from its default values.
        var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca();

        // With false, company fields are included even though no company object is passed here.
        var campos = _repositorio.ObterCampos(boleto, false);

        Assert.Contains(campos, x => x.Key == "NomeDaEmpresa");
    }

    [Fact]
    public void Deve_obter_campos_e_valores_do_boleto()
    {
        var empresa = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal(bancoDeDados: _empresaLogada.CompanyDb, nomeDaEmpresa: NomeDaEmpresaTeste);
        var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(nossoNumero: NossoNumeroPadraoParaTeste);

        // With false, the dictionary holds both the boleto's NossoNumero and the company's name
        // under their field keys.
        var valores = _repositorio.ObterCamposDoBoletoEValor(boleto, empresa, false);

        Assert.Equal(NossoNumeroPadraoParaTeste, valores["NossoNumero"]);
        Assert.Equal(NomeDaEmpresaTeste, valores["NomeDaEmpresa"]);
    }

    [Fact]
    public void Deve_obter_valores_somente_do_boleto()
    {
        var empresa = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal(nomeDaEmpresa: "Empresa ignorada");
        var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(nossoNumero: NossoNumeroFiltro);

        // With true, the company passed in is ignored, so its name must not appear as a key.
        var valores = _repositorio.ObterCamposDoBoletoEValor(boleto, empresa, true);

        Assert.Equal(NossoNumeroFiltro, valores["NossoNumero"]);
        Assert.DoesNotContain("NomeDaEmpresa", valores.Keys);
    }

    [Fact]
    public void Deve_manter_serial_da_nota_quando_boleto_nao_for_agrupado()
        {
        // Not grouped, so the serial given to the boleto must come through unchanged.
        var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(serialDaNf: "NF-10", parcelasAgrupadas: false);

        // A null company is accepted when only the boleto's fields are asked for (true).
        var valores = _repositorio.ObterCamposDoBoletoEValor(boleto, empresaLocal: null, true);

        Assert.Equal("NF-10", valores["SerialDaNf"]);
        }

    [Fact]
    public void Deve_preencher_serial_das_parcelas_agrupadas_carregadas()
        {
        // Two installments with different serials. They are joined in the order given, NF-20 then
        // NF-21.
        var parcelas = new List<BoletoDeCobrancaParcela>
            {
            DadosDeBoletosDeCobrancaParaTeste.ObterParcela(serialNota: SerialDaNfFiltro),
            DadosDeBoletosDeCobrancaParaTeste.ObterParcela(serialNota: "NF-21")
            };
        // Grouped and carrying installments already, so the repository uses these instead of
        // querying the installment table.
        var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(parcelasAgrupadas: true, parcelas: parcelas);

        var valores = _repositorio.ObterCamposDoBoletoEValor(boleto, empresaLocal: null, true);

        // For grouped installments, SerialDaNf is rebuilt by joining the serials of the loaded
        // installments with ", ", whatever value the boleto carried.
        Assert.Equal("NF-20, NF-21", valores["SerialDaNf"]);
        }

    [Fact]
    public void Deve_preencher_serial_das_parcelas_agrupadas_obtidas_do_banco()
        {
        // PrepararComParcelas reseeds the boletos and company, then writes installment rows linked
        // to the real keys of the inserted boletos.
        PrepararComParcelas();
        var boleto = _banco.ObterPor<BoletoDeCobrancaDominio>(
            x => x.Codigo == ObterIdDoBoleto(NossoNumeroBoleto1),
            _addon.BancoDeDados);
        // The boleto read from the table does not carry the flag, so it is forced here to make the
        // repository look up the installments in the database.
        boleto.ParcelasAgrupadas = true;

        // The boleto arrives with no loaded installments, so the serials must come from the rows
        // PrepararComParcelas wrote for NossoNumeroBoleto1.
        var valores = _repositorio.ObterCamposDoBoletoEValor(boleto, empresaLocal: null, true);

        // NF-10 and NF-11 are the serials of the installment rows linked to NossoNumeroBoleto1.
        Assert.Equal("NF-10, NF-11", valores["SerialDaNf"]);
        }

    [Fact]
    public void Deve_manter_informacoes_de_parcelas_preenchidas()
        {
        var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(
            informacoesParcelas: "Mensagem existente",
            parcelasAgrupadas: false);

        // Not grouped, with InformacoesParcelas already filled in, so that text must pass through
        // unchanged.
        var valores = _repositorio.ObterCamposDoBoletoEValor(boleto, empresaLocal: null, true);

        // An InformacoesParcelas that is already filled in is kept and not rebuilt.
        Assert.Equal("Mensagem existente", valores["InformacoesParcelas"]);
        }

    [Fact]
    public void Deve_montar_informacoes_da_parcela_do_boleto_nao_agrupado()
        {
        // Not grouped and no installment text, so the single line must be built from this serial,
        // installment id and value.
        var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(
            parcelaId: ParcelaIdBoleto2,
            serialDaNf: "NF-10",
            valorDaParcela: 150,
            parcelasAgrupadas: false);

        // Worked example: serial NF-10, installment 2 and value 150 give "NF NF-10 Parcela 2,
        // Valor: 150<br>".
        var valores = _repositorio.ObterCamposDoBoletoEValor(boleto, empresaLocal: null, true);

        // A boleto that is not grouped builds a single line in the form "NF {serial} Parcela {id},
        // Valor: {value}<br>", with the value not formatted as currency.
        Assert.Equal("NF NF-10 Parcela 2, Valor: 150<br>", valores["InformacoesParcelas"]);
        }

    [Fact]
    public void Deve_obter_campos_quando_documento_ou_parcela_for_nulo()
    {
        // The cast picks the DocumentoOuParcela overload. A null document must still yield the
        // field list, including DocumentoId.
        var campos = _repositorio.ObterCampos((DocumentoOuParcela)null, false);

        Assert.Contains(campos, x => x.Key == "DocumentoId");
    }

    [Fact]
    public void Deve_montar_informacoes_das_parcelas_agrupadas_carregadas()
        {
        // The installments are given as 2 then 1, so the expected text listing installment 1 first
        // shows that they are sorted and not kept in input order.
        var parcelas = new List<BoletoDeCobrancaParcela>
            {
            DadosDeBoletosDeCobrancaParaTeste.ObterParcela(2, documentoId: DocumentoIdBoleto2, serialNota: SerialDaNfFiltro, valorDaParcela: 200),
            DadosDeBoletosDeCobrancaParaTeste.ObterParcela(1, documentoId: CodigoBoletoFiltro, serialNota: "NF-10", valorDaParcela: 100)
            };
        // The boleto's ValorBrutoParcelas starts at 15, which is what the sum is checked against
        // after the call.
        var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(parcelasAgrupadas: true, parcelas: parcelas, valorDaParcela: 300, valorBrutoParcelas: 15);

        var valores = _repositorio.ObterCamposDoBoletoEValor(boleto, empresaLocal: null, true);

        // Grouped installments are ordered by installment number, with the value in Brazilian
        // currency format ("R$ 100,00"). ValorBrutoParcelas is added to the installment total on
        // the boleto itself: 15 + 100 + 200 = 315.
        Assert.Equal("NF NF-10 Parcela 1 Valor:R$ 100,00<br>NF NF-20 Parcela 2 Valor:R$ 200,00<br>", valores["InformacoesParcelas"]);
        // The assertion reads the boleto object itself, not the returned dictionary, so the call
        // is expected to change the boleto it receives.
        Assert.Equal(315, boleto.ValorBrutoParcelas);
        }

    [Fact]
    public void Deve_combinar_multiplos_filtros_ao_obter_boletos_por_template()
        {
        // PrepararComHistoricos seeds the boletos and company, then history rows linked to the
        // real keys.
        PrepararComHistoricos();

        var filtros = new IFiltraBoletoCobranca[]
            {
            new FiltraBoletoCobrancaPorEmpresaId { EmpresaIds = new List<int> { EmpresaId1 } },
            new FiltraBoletoCobrancaPorContrato { ContratoId = ContratoId1 }
            };

        // Template code 10 with the service flag false. Each returned row must pass both the
        // company filter and the contract filter.
        var boletos = _repositorio.ObterPorTemplate(filtros, CodigoBoletoFiltro, false);

        Assert.All(boletos, boleto =>
            {
            Assert.Equal(EmpresaId1, boleto.EmpresaId);
            Assert.Equal(ContratoId1, boleto.ContratoId);
            });
        }

    [Fact]
    public void Deve_considerar_limite_de_registros_ao_obter_boletos_por_template()
        {
        PrepararComHistoricos();

        // A row limit is honoured by ObterPorTemplate as it is by ObterPor.
        var filtros = new IFiltraBoletoCobranca[] { new FiltraBoletoCobrancaPorLimitarLinha { LimiteRegistro = 1 } };
        var boletos = _repositorio.ObterPorTemplate(filtros, CodigoBoletoFiltro, false);

        Assert.Single(boletos);
        }

    [Fact]
    public void Deve_obter_campos_somente_do_documento_ou_parcela()
    {
        // Builds a document from the helper's defaults, with no database access.
        var documento = DadosDeBoletosDeCobrancaParaTeste.ObterDocumentoOuParcela();

        // With true, only the document's own fields are returned, without the company ones.
        var campos = _repositorio.ObterCampos(documento, true);

        Assert.Contains(campos, x => x.Key == "DocumentoId");
        Assert.DoesNotContain(campos, x => x.Key == "NomeDaEmpresa");
    }

    [Fact]
    public void Deve_obter_campos_e_valores_do_documento_ou_parcela()
    {
        var empresa = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal(bancoDeDados: _empresaLogada.CompanyDb, nomeDaEmpresa: NomeDaEmpresaTeste);
        var documento = DadosDeBoletosDeCobrancaParaTeste.ObterDocumentoOuParcela(DocumentoIdPadraoParaTeste);

        // With false, the company's name must appear beside the document's fields.
        var valores = _repositorio.ObterCamposDoDocumentoOuParcelaEValor(documento, empresa, false);

        Assert.Equal(DocumentoIdPadraoParaTeste, valores["DocumentoId"]);
        Assert.Equal(NomeDaEmpresaTeste, valores["NomeDaEmpresa"]);
    }

    [Fact]
    public void Deve_obter_somente_valores_do_documento_ou_parcela()
    {
        var empresa = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal(nomeDaEmpresa: "Empresa ignorada");
        var documento = DadosDeBoletosDeCobrancaParaTeste.ObterDocumentoOuParcela(123);

        // With true, the company passed in is ignored, and only the document's id is expected.
        var valores = _repositorio.ObterCamposDoDocumentoOuParcelaEValor(documento, empresa, true);

        Assert.Equal(123, valores["DocumentoId"]);
        Assert.DoesNotContain("NomeDaEmpresa", valores.Keys);
    }

    [Fact]
    public void Deve_marcar_boleto_como_exportado_em_lote()
        {
        Preparar();
        var boletoId = ObterIdDoBoleto(NossoNumeroBoleto1);

        // Takes ids, like the other mark methods. The row's flag and print counter start at their
        // fixture values of false and zero.
        _repositorio.AtualizarBoletoComoExportadoEmLote(new List<int> { boletoId });

        var boleto = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);
        // Marking as exported in bulk sets the saved-to-disk flag and also increments the print
        // count.
        Assert.True(boleto.BoletoSalvoPeloServico);
        Assert.Equal(QuantidadeAposUmaAtualizacao, boleto.NrImpressao);
        }

    [Fact]
    public void Deve_marcar_boleto_como_enviado_por_email_recorrente()
        {
        Preparar();
        var boletoId = ObterIdDoBoleto(NossoNumeroBoleto1);

        // DataEnvioRecorrente must be filled after the call. The test checks only that it is not
        // null.
        _repositorio.AtualizarBoletoComoEnviadoPorEmailRecorrente(new List<int> { boletoId });

        var boleto = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);
        Assert.NotNull(boleto.DataEnvioRecorrente);
        }

    [Fact]
    public void Deve_limitar_mensagem_de_erro_do_envio_de_email()
        {
        Preparar();
        var boletoId = ObterIdDoBoleto(NossoNumeroBoleto1);

        // new string('E', 5000) builds a 5000-character message, longer than the column keeps.
        _repositorio.AtualizarBoletoComoErroNoEnvioDoEmail(new List<int> { boletoId }, new string('E', 5000));

        var boleto = _banco.ObterPor<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(
            x => x.Codigo == boletoId,
            _addon.BancoDeDados);
        // A 5000-character message is stored cut down to 4000 characters.
        Assert.Equal(4000, boleto.UltimaOcorrenciaErroEnvioEmail.Length);
        }

    [Fact]
    public void Deve_obter_boletos_por_contratos()
        {
        Preparar();

        // The value 8 is the contract of NossoNumeroBoleto3 in the fixture data, the only boleto
        // that comes back.
        var boletos = _repositorio.ObterPorContratos(new List<int> { 8 });

        // Only NossoNumeroBoleto3 has contract 8, so exactly one row must come back, and it must
        // be that one.
        Assert.Single(boletos);
        Assert.Equal(NossoNumeroBoleto3, boletos.First().NossoNumero);
        }

    [Fact]
    public void Deve_identificar_boleto_nao_cancelado_para_nota()
        {
        Preparar();
        var empresa = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal(
            bancoDeDados: _empresaLogada.CompanyDb);
        // Document 10 of the default type is expected to have a boleto that is not cancelled for
        // company 1.
        var documentoReferencia = DadosDeBoletosDeCobrancaParaTeste.ObterIdDoDocumento(CodigoBoletoFiltro, TipoDeDocumentoPadrao);

        // The company gives the database to search. The document reference and the company id
        // narrow the lookup.
        var existe = _repositorio.ExisteBoletoNaoCanceladoParaNota(empresa, documentoReferencia, EmpresaId1);

        Assert.True(existe);
        }

    [Fact]
    public void Nao_deve_identificar_boleto_cancelado_para_nota()
        {
        Preparar();
        var empresa = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal(
            bancoDeDados: _empresaLogada.CompanyDb);
        // Document 30 of type 14 has only a cancelled boleto in the fixture data, so no valid
        // boleto is found.
        var documentoReferencia = DadosDeBoletosDeCobrancaParaTeste.ObterIdDoDocumento(30, 14);

        // Same company and company id as the positive case; only the document reference changes.
        var existe = _repositorio.ExisteBoletoNaoCanceladoParaNota(empresa, documentoReferencia, EmpresaId1);

        Assert.False(existe);
        }

    [Fact]
    public void Deve_obter_parcelas_por_ids_dos_documentos()
        {
        PrepararComParcelas();
        var empresa = DadosDeBoletosDeCobrancaParaTeste.ObterEmpresaLocal(
            bancoDeDados: _empresaLogada.CompanyDb);
        // Document 11 is the document that the installment rows from PrepararComParcelas refer to.
        var documento = DadosDeBoletosDeCobrancaParaTeste.ObterIdDoDocumento(11, TipoDeDocumentoPadrao);

        // Takes the company and a list of document references, and returns installments rather
        // than boletos.
        var parcelas = _repositorio.ObterPorIdsDosDocumentos(empresa, new List<IdDoDocumento> { documento });

        // BoletoId 0 identifies an installment of the document that is not yet linked to a boleto.
        Assert.Contains(parcelas, x => x.DocumentoId == 11 && x.BoletoId == 0);
        }

    [Fact]
    public void Deve_obter_boletos_com_documentos_agrupados()
        {
        PrepararComParcelas();
        var boletoId = ObterIdDoBoleto(NossoNumeroBoleto1);

        // Returns boletos joined with their grouped documents, filtered here by company 1.
        var boletos = _repositorio.ObterPorComAgrupado(new IFiltraBoletoCobranca[]
            {
            new FiltraBoletoCobrancaPorEmpresaId { EmpresaIds = new List<int> { EmpresaId1 } }
            });

        // The row for NossoNumeroBoleto1 must carry DocumentoId 11, the document from its
        // installment rows.
        Assert.Contains(boletos, x => x.Codigo == boletoId && x.DocumentoId == 11);
        }

    [Fact]
    public void Deve_excluir_boletos_ja_processados_pelo_template()
        {
        PrepararComHistoricos();

        // Boletos that already have history for template CodigoBoletoFiltro are left out. Only
        // NossoNumeroBoleto3, which has no history for it, is returned.
        var boletos = _repositorio.ObterPorTemplate(Array.Empty<IFiltraBoletoCobranca>(), CodigoBoletoFiltro, false);

        // Both company 1 boletos must be excluded, since they already have history for this
        // template.
        Assert.DoesNotContain(boletos, x => x.NossoNumero == NossoNumeroBoleto1 || x.NossoNumero == NossoNumeroBoleto2);
        Assert.Contains(boletos, x => x.NossoNumero == NossoNumeroBoleto3);
        }

    [Fact]
    public void Deve_considerar_erros_ao_obter_boletos_para_template_pelo_servico()
        {
        PrepararComHistoricos();

        // With the service flag set, history entries with errors also count, and
        // NossoNumeroBoleto1 is left out for template DocumentoIdBoleto2.
        var boletos = _repositorio.ObterPorTemplate(Array.Empty<IFiltraBoletoCobranca>(), DocumentoIdBoleto2, true);

        // Template code 20 here, with the service flag true, so the error history entries for
        // NossoNumeroBoleto1 count toward excluding it.
        Assert.DoesNotContain(boletos, x => x.NossoNumero == NossoNumeroBoleto1);
        }

    [Fact]
    public void Deve_filtrar_por_empresa()
        {
        // The filter boleto is created with EmpresaId1, so a filter listing that company must
        // accept it.
        var filtro = new FiltraBoletoCobrancaPorEmpresaId { EmpresaIds = new List<int> { EmpresaId1 } };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_contrato()
        {
        // ContratoId1 and ContratoIdFiltro are both 7, so the contract filter matches the filter
        // boleto.
        var filtro = new FiltraBoletoCobrancaPorContrato { ContratoId = ContratoId1 };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_parcela()
        {
        // ParcelaIdBoleto2 and ParcelaIdFiltro are both 2, so the listed installment matches.
        var filtro = new FiltraBoletoCobrancaPorParcela { ParcelaIds = new List<int> { ParcelaIdBoleto2 } };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_status()
        {
        // The list holds StatusFiltro, the same status given to the filter boleto.
        var filtro = new FiltraBoletoCobrancaPorStatus { StatusIds = new List<int> { StatusFiltro } };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_situacao()
        {
        // The list holds SituacaoFiltro, the situation given to the filter boleto.
        var filtro = new FiltraBoletoCobrancaPorSituacaoIds { SituacaoIds = new List<int> { SituacaoFiltro } };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_tipo_de_cobranca()
        {
        // The list holds TipoCobrancaFiltro, the charge type given to the filter boleto.
        var filtro = new FiltraBoletoCobrancaPorTipoCobranca { TiposCobranca = new List<int> { TipoCobrancaFiltro } };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_nosso_numero()
        {
        // The list holds an extra value that is not on the boleto. Matching any one item is enough
        // for the filter to pass.
        var filtro = new FiltraBoletoCobrancaPorNossoNumero { NossoNumero = new List<string> { NossoNumeroFiltro, "outro" } };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_numero_de_controle()
        {
        // The list holds the same control number given to the filter boleto.
        var filtro = new FiltraBoletoCobrancaPorNumeroDeControle { NumerosDeControle = new List<string> { NumeroDeControleFiltro } };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_parceiro()
        {
        // A single partner code, equal to the one on the filter boleto.
        var filtro = new FiltraBoletoCobrancaPorParceiro { ParceiroCodigo = ParceiroCodigoFiltro };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_projeto()
        {
        // A single project value, equal to the filter boleto's project.
        var filtro = new FiltraBoletoCobrancaPorProjeto { Projeto = ProjetoFiltro };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_meio_de_pagamento()
        {
        // A single payment method, equal to the filter boleto's.
        var filtro = new FiltraBoletoCobrancaPorMeioDePagamento { MeioDePagamento = MeioDePagamentoFiltro };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_serial_da_nota()
        {
        // Single serial, SerialDaNfFiltro. The next test passes the same serial through the
        // list-based serial filter.
        var filtro = new FiltraBoletoCobrancaPorSerialNota { SerialNota = SerialDaNfFiltro };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_numeros_de_serial()
        {
        // List form of the serial filter, holding the one serial set on the filter boleto.
        var filtro = new FiltraBoletoCobrancaPorNumerosSerial { NumerosSerial = new List<string> { SerialDaNfFiltro } };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_numeros_de_nfse()
        {
        // The list holds NumeroNfseFiltro, the NFS-e number on the filter boleto.
        var filtro = new FiltraBoletoCobrancaPorNumerosNfse { NumerosNfse = new List<string> { NumeroNfseFiltro } };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_tx_id_pix()
        {
        // The list holds TxIdPixFiltro, the Pix id on the filter boleto.
        var filtro = new FiltraBoletoCobrancaPorTxIdsPix { TxIdsPix = new List<string> { TxIdPixFiltro } };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_uf_da_cobranca()
        {
        // The state code here equals the one the filter boleto carries as UfCobranca.
        var filtro = new FiltraBoletoCobrancaPorUfCobranca { UfCobranca = UfCobrancaFiltro };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_codigo_do_municipio()
        {
        // The municipality code here equals the one on the filter boleto.
        var filtro = new FiltraBoletoCobrancaPorCodigoMunicipioCobranca { CodigoMunicipioCobranca = CodigoMunicipioCobrancaFiltro };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_inscricao_do_parceiro()
        {
        // The filter receives the document number without the mask, and the boleto holds it with
        // the mask. The test only passes if the comparison ignores the formatting.
        var filtro = new FiltraBoletoCobrancaPorInscricaoParceiro { InscricaoParceiro = InscricaoParceiroSemMascaraFiltro };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_documentos()
        {
        // DocumentoIdFiltro is 20, the document id given to the filter boleto.
        var filtro = new FiltraBoletoCobrancaPorDocumentosIds { DocumentosIds = new List<int> { DocumentoIdFiltro } };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_por_id_e_tipo_do_documento()
        {
        // Document 20 with type 13 matches both the id and the type of the filter boleto, so the
        // pair must pass.
        var filtro = new FiltraBoletoCobrancaPorIdDocumento
            {
            IdsDoDocumento = new List<IdDoDocumento>
                {
                DadosDeBoletosDeCobrancaParaTeste.ObterIdDoDocumento(DocumentoIdBoleto2, TipoDeDocumentoFiltro)
                }
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_boletos_que_nao_sao_nota_fiscal_de_servico()
        {
        // The filter class name differs from this test's name. The test only checks that the built
        // boleto passes it.
        var filtro = new FiltraBoletoCobrancaPorNaoImprimirBoletoRenegociacao();

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_processo_de_envio_de_email()
        {
        // The e-mail process filter must yield an expression that the filter boleto satisfies.
        var filtro = new FiltraBoletoCobrancaPorProcesso
            {
            ProcessoDoServico = MeldeVel.Dominio.CobrancaBancaria.Servicos.ProcessoDoServicoEnum.EnviarEmail
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_processo_de_impressao_de_boleto()
        {
        // The print process filter is checked against the same boleto and is also expected to
        // accept it.
        var filtro = new FiltraBoletoCobrancaPorProcesso
            {
            ProcessoDoServico = MeldeVel.Dominio.CobrancaBancaria.Servicos.ProcessoDoServicoEnum.ImprimirBoleto
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_processo_de_envio_de_email_por_template()
        {
        // Same filter and process as the plain e-mail test; it is expected to give the same
        // result.
        var filtro = new FiltraBoletoCobrancaPorProcesso
            {
            ProcessoDoServico = MeldeVel.Dominio.CobrancaBancaria.Servicos.ProcessoDoServicoEnum.EnviarEmail
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_retornar_filtro_nulo_para_processo_nao_suportado()
        {
        // NaoInformado is the process value with no criterion behind it.
        var filtro = new FiltraBoletoCobrancaPorProcesso
            {
            ProcessoDoServico = MeldeVel.Dominio.CobrancaBancaria.Servicos.ProcessoDoServicoEnum.NaoInformado
            };

        // The NaoInformado process has no criterion, and the filter returns null instead of an
        // expression.
        var expressao = filtro.ObterExpressaoParaFiltro();

        Assert.Null(expressao);
        }

    [Fact]
    public void Deve_filtrar_emissao_por_intervalo()
        {
        // A closed range over the month that holds both DataLancamentoFiltro and
        // DataDocumentoFiltro, so the test cannot tell which of the two the emission filter reads.
        var filtro = new FiltraBoletoCobrancaPorEmissao
            {
            DataDeInicio = new DateTime(2026, 8, 1),
            DataDeTermino = new DateTime(2026, 8, 31)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_emissao_ate_a_data_de_termino()
        {
        // Only the upper bound is set. An unset lower bound must not be applied, or the expression
        // would reject the boleto.
        var filtro = new FiltraBoletoCobrancaPorEmissao
            {
            DataDeTermino = new DateTime(2026, 8, 31)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_emissao_a_partir_da_data_de_inicio()
        {
        // Only the lower bound is set. The missing upper bound must leave the range open.
        var filtro = new FiltraBoletoCobrancaPorEmissao
            {
            DataDeInicio = new DateTime(2026, 8, 1)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_retornar_filtro_nulo_quando_emissao_nao_tem_datas()
        {
        // With no start or end date, there is no expression to apply.
        var filtro = new FiltraBoletoCobrancaPorEmissao();

        // Each date filter returns null when neither bound is set. AtendeAoFiltro cannot be used
        // for this case, because it compiles the expression.
        Assert.Null(filtro.ObterExpressaoParaFiltro());
        }

    [Fact]
    public void Deve_filtrar_vencimento_por_intervalo()
        {
        // Range over the month that holds DataVencimentoFiltro, the due date of the filter boleto.
        var filtro = new FiltraBoletoCobrancaPorVencimento
            {
            DataDeInicio = new DateTime(2026, 9, 1),
            DataDeTermino = new DateTime(2026, 9, 30)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_vencimento_ate_a_data_de_termino()
        {
        // Upper bound only, placed after the filter boleto's due date.
        var filtro = new FiltraBoletoCobrancaPorVencimento
            {
            DataDeTermino = new DateTime(2026, 9, 30)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_vencimento_a_partir_da_data_de_inicio()
        {
        // Lower bound only, placed before the filter boleto's due date.
        var filtro = new FiltraBoletoCobrancaPorVencimento
            {
            DataDeInicio = new DateTime(2026, 9, 1)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_retornar_filtro_nulo_quando_vencimento_nao_tem_datas()
        {
        var filtro = new FiltraBoletoCobrancaPorVencimento();

        Assert.Null(filtro.ObterExpressaoParaFiltro());
        }

    [Fact]
    public void Deve_filtrar_lancamento_por_intervalo()
        {
        // Range over the month that holds DataLancamentoFiltro.
        var filtro = new FiltraBoletoCobrancaPorLancamento
            {
            DataDeInicio = new DateTime(2026, 8, 1),
            DataDeTermino = new DateTime(2026, 8, 31)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_lancamento_ate_a_data_de_termino()
        {
        // Upper bound only, after the filter boleto's launch date.
        var filtro = new FiltraBoletoCobrancaPorLancamento
            {
            DataDeTermino = new DateTime(2026, 8, 31)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_lancamento_a_partir_da_data_de_inicio()
        {
        // Lower bound only, before the filter boleto's launch date.
        var filtro = new FiltraBoletoCobrancaPorLancamento
            {
            DataDeInicio = new DateTime(2026, 8, 1)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_retornar_filtro_nulo_quando_lancamento_nao_tem_datas()
        {
        // No bounds set, so there is no launch-date expression.
        var filtro = new FiltraBoletoCobrancaPorLancamento();

        Assert.Null(filtro.ObterExpressaoParaFiltro());
        }

    [Fact]
    public void Deve_filtrar_pagamento_por_intervalo()
        {
        // Range over the month that holds DataDoPagamentoFiltro, the payment date of the filter
        // boleto.
        var filtro = new FiltraBoletoCobrancaPorDataDoPagamento
            {
            DataDeInicio = new DateTime(2026, 9, 1),
            DataDeTermino = new DateTime(2026, 9, 30)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_pagamento_ate_a_data_de_termino()
        {
        // Upper bound only, after the payment date.
        var filtro = new FiltraBoletoCobrancaPorDataDoPagamento
            {
            DataDeTermino = new DateTime(2026, 9, 30)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_filtrar_pagamento_a_partir_da_data_de_inicio()
        {
        // Lower bound only, before the payment date.
        var filtro = new FiltraBoletoCobrancaPorDataDoPagamento
            {
            DataDeInicio = new DateTime(2026, 9, 1)
            };

        Assert.True(AtendeAoFiltro(filtro));
        }

    [Fact]
    public void Deve_retornar_filtro_nulo_quando_pagamento_nao_tem_datas()
        {
        // No bounds set, so there is no payment-date expression.
        var filtro = new FiltraBoletoCobrancaPorDataDoPagamento();

        Assert.Null(filtro.ObterExpressaoParaFiltro());
        }
    #endregion

    #region Métodos auxiliares

    /// <summary>
    /// The filter is passed as dynamic because the filter classes do not share a statically known
    /// typed expression method here. The expression is compiled and run in memory against a single
    /// built boleto, without the database. If ObterExpressaoParaFiltro returns null, Compile fails
    /// at run time, so this helper should not be used with filters that have no criteria.
    /// </summary>
    private static bool AtendeAoFiltro(dynamic filtro)
    {
        return filtro.ObterExpressaoParaFiltro().Compile()(ObterBoletoParaFiltro());
    }

    /// <summary>
    /// Builds the boleto that every in-memory filter test checks against. Each field uses the
    /// matching *Filtro constant, so a filter passes only if its criterion agrees with these
    /// values. For example, InscricaoParceiroFiltro carries the mask "12.345.678/0001-90", while
    /// the filter at 1103 uses the bare digits.
    /// </summary>
    private static MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca ObterBoletoParaFiltro()
    {
        return DadosDeBoletosDeCobrancaParaTeste.ObterBoletoDeCobranca(
            codigo: CodigoBoletoFiltro,
            empresaId: EmpresaId1,
            contratoId: ContratoIdFiltro,
            documentoId: DocumentoIdFiltro,
            tipoDeDocumento: TipoDeDocumentoFiltro,
            parcelaId: ParcelaIdFiltro,
            status: StatusFiltro,
            situacao: SituacaoFiltro,
            tipoCobranca: TipoCobrancaFiltro,
            nossoNumero: NossoNumeroFiltro,
            numeroDeControle: NumeroDeControleFiltro,
            parceiroCodigo: ParceiroCodigoFiltro,
            projeto: ProjetoFiltro,
            meioDePagamento: MeioDePagamentoFiltro,
            serialDaNf: SerialDaNfFiltro,
            numeroNfse: NumeroNfseFiltro,
            txIdPix: TxIdPixFiltro,
            ufCobranca: UfCobrancaFiltro,
            codigoMunicipioCobranca: CodigoMunicipioCobrancaFiltro,
            inscricaoParceiro: InscricaoParceiroFiltro,
            dataLancamento: DataLancamentoFiltro,
            dataDocumento: DataDocumentoFiltro,
            dataVencimento: DataVencimentoFiltro,
            dataDoPagamento: DataDoPagamentoFiltro);
    }
    /// <summary>
    /// Leaves the table with the three fixture boletos and a single local company, whose CompanyDb
    /// is replaced by the logged-in company's database. The tests that depend on the company join
    /// or lookup rely on that replacement.
    /// </summary>
    private void Preparar()
    {
        // The boletos table is cleared first, so every test starts from the same three rows
        // whatever earlier tests inserted.
        Limpar();
        // Emptying the company table first leaves exactly one local company, so a lookup by
        // company database cannot match a row left by an earlier test.
        _banco.LimparTabela("IV_IB_CompanyLocal", _addon.BancoDeDados);
        var empresa = TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.EmpresasLocais.DadosDeEmpresaLocalParaTeste.ObterEmpresasParaTeste()[0];
        empresa["CompanyDb"] = _empresaLogada.CompanyDb;
        _banco.Inserir("IV_IB_CompanyLocal", empresa, _addon.BancoDeDados);
        // All fixture rows go in one call. Their Codigo values are generated here, which is why
        // tests look them up afterwards instead of using constants.
        _banco.Inserir(Tabela, DadosDeBoletosDeCobrancaParaTeste.ObterBoletos(), _addon.BancoDeDados);
    }

    private void PrepararComParcelas()
        {
        Preparar();
        // Installments are cleared separately, because Limpar only touches the boleto table and
        // old installments would point at keys that no longer exist.
        _banco.LimparTabela("IV_IB_BillOfExchangeInstallment", _addon.BancoDeDados);
        // The keys must be read after Preparar has inserted the boletos, since this is the only
        // point where the new keys are known.
        var ids = ObterIdsDosBoletos();
        var parcelas = DadosDeBoletosDeCobrancaParaTeste.ObterParcelas();
        // Fixture rows carry the test IDs 1, 2 and 3 in BoeId, but the real keys are assigned by
        // the database on insert. This remaps each one to the key of the boleto with the matching
        // NossoNumero. Without it, the installments would point at boletos that do not exist.
        parcelas.ForEach(parcela => parcela["BoeId"] = ObterIdReal(Convert.ToInt32(parcela["BoeId"]), ids));
        // Inserted after the remapping, so every installment references a boleto row that exists.
        _banco.Inserir("IV_IB_BillOfExchangeInstallment", parcelas, _addon.BancoDeDados);
        }

    private void PrepararComHistoricos()
        {
        Preparar();
        // History rows are cleared too, for the same reason as the installments: Limpar leaves
        // them in place.
        _banco.LimparTabela("IV_IB_BillOfExchangeHist", _addon.BancoDeDados);
        var ids = ObterIdsDosBoletos();
        var historicos = DadosDeBoletosDeCobrancaParaTeste.ObterHistoricos();
        // Same remapping as the installments: the BillOfExchange column holds the test ID 1..3 and
        // is replaced by the real key of the inserted boleto before the history is written.
        historicos.ForEach(historico => historico["BillOfExchange"] = ObterIdReal(Convert.ToInt32(historico["BillOfExchange"]), ids));
        // Written only after the remapping above, so each history row references a boleto inserted
        // in this run.
        _banco.Inserir("IV_IB_BillOfExchangeHist", historicos, _addon.BancoDeDados);
        }

    /// <summary>
    /// Maps NossoNumero to Codigo for every row in the table. ToDictionary throws on a repeated
    /// NossoNumero, so the test data must keep this number unique.
    /// </summary>
    private Dictionary<string, int> ObterIdsDosBoletos()
    {
        // Reads every row through _banco rather than the repository, so the lookup does not depend
        // on the code under test.
        return _banco
            .ObterTodos<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca>(_addon.BancoDeDados)
            .ToDictionary(x => x.NossoNumero, x => x.Codigo);
    }

    /// <summary>
    /// Throws KeyNotFoundException when no boleto with that NossoNumero exists. This helper must
    /// only be called after Preparar.
    /// </summary>
    private int ObterIdDoBoleto(string nossoNumero) => ObterIdsDosBoletos()[nossoNumero];

    /// <summary>
    /// Translates the fixed test IDs 1, 2 and 3 into the real keys by way of NossoNumero. Any other
    /// value throws, so every installment or history row in the fixture data must point only at one
    /// of the three boletos inserted by Preparar.
    /// </summary>
    private static int ObterIdReal(int idDosDadosDeTeste, IReadOnlyDictionary<string, int> ids)
    {
        // Worked example: a fixture installment with BoeId 2 gets the Codigo of the row whose
        // NossoNumero is NossoNumeroBoleto2.
        return idDosDadosDeTeste switch
        {
            1 => ids[NossoNumeroBoleto1],
            2 => ids[NossoNumeroBoleto2],
            3 => ids[NossoNumeroBoleto3],
            _ => throw new ArgumentOutOfRangeException(nameof(idDosDadosDeTeste))
        };
    }

    /// <summary>
    /// Clears only the boleto table. Companies, installments and histories stay unless a caller
    /// clears them as well.
    /// </summary>
    private void Limpar() => _banco.LimparTabela(Tabela, _addon.BancoDeDados);

    /// <summary>
    /// Checks one row against the fixture values for NossoNumeroBoleto2. Any column that the
    /// repository fails to map shows up as a mismatch here.
    /// </summary>
    private static void ValidarCamposDoBoleto(MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca boleto)
    {
        // The key is generated on insert, so only a positive value can be checked, not a fixed
        // one.
        Assert.True(boleto.Codigo > 0);
        Assert.Equal(DocumentoIdBoleto2, boleto.DocumentoId);
        Assert.Equal(TipoDeDocumentoPadrao, boleto.TipoDeDocumento);
        Assert.Equal(ParcelaIdBoleto2, boleto.ParcelaId);
        // EmpresaId1 is the company that owns this row, written here as the literal 1.
        Assert.Equal(1, boleto.EmpresaId);
        Assert.Equal(NossoNumeroBoleto2, boleto.NossoNumero);
        // The fixture uses the same text for partner code, name and trade name, so all three
        // checks expect CLI-02.
        Assert.Equal("CLI-02", boleto.ParceiroCodigo);
        Assert.Equal("CLI-02", boleto.ParceiroNome);
        Assert.Equal("CLI-02", boleto.ParceiroNomeFantasia);
        Assert.Equal(ContratoId1, boleto.ContratoId);
        Assert.Equal(StatusFiltro, boleto.Status);
        Assert.Equal(SituacaoFiltro, boleto.Situacao);
        // The values below must match the fixture row for NossoNumeroBoleto2, document 20,
        // installment 2. Changing that data means changing these checks.
        Assert.Equal(new DateTime(2026, 9, 10), boleto.DataVencimento);
        Assert.Equal(new DateTime(2026, 8, 10), boleto.DataLancamento);
        Assert.Equal(new DateTime(2026, 8, 10), boleto.DataGeracaoBoleto);
        // The fixture sets this control number directly. This row was not created by Incluir,
        // which would overwrite it with the key.
        Assert.Equal("CTRL-2", boleto.NumeroDeControle);
        Assert.Equal("BOL", boleto.MeioDePagamento);
        Assert.Equal("PRJ-1", boleto.Projeto);
        Assert.Equal("SP", boleto.Uf);
        Assert.Equal("SP", boleto.UfCobranca);
        Assert.Equal("NF-20", boleto.SerialDaNf);
        Assert.Equal("NFSE-20", boleto.NumeroNfse);
        Assert.Equal("PIX-2", boleto.TxIdPix);
        Assert.Equal("12.345.678/0001-90", boleto.InscricaoParceiro);
        // All counters and flags start at zero or false in the fixture data, and the mark tests
        // count up from that state.
        Assert.Equal(0, boleto.NrImpressao);
        Assert.Equal(0, boleto.NrEmailEnviado);
        Assert.Equal(0, boleto.NrBoletoEnviado);
        Assert.False(boleto.BoletoSalvoPeloServico);
        Assert.False(boleto.ErroAoEnviarEmail);
        // The installment value and the document value differ in the fixture data, 200 against
        // 250, so swapping the two columns in the mapping would be caught.
        Assert.Equal(200, boleto.ValorDaParcela);
        Assert.True(boleto.ParcelasAgrupadas);
        // Each money field has a distinct small number, so two columns swapped in the mapping give
        // a visible mismatch.
        Assert.Equal(5, boleto.ValorDeCorrecao);
        Assert.Equal(2, boleto.JurosContratual);
        Assert.Equal(1, boleto.JurosDeMoraDoContrato);
        Assert.Equal(3, boleto.MultaContratual);
        Assert.Equal(4, boleto.ValorDeAbatimento);
        Assert.Equal(6, boleto.Desconto);
        Assert.Equal(7, boleto.MultaPorAtraso);
        Assert.Equal(8, boleto.JurosPorAtraso);
        Assert.Equal(9, boleto.OutrasTaxas);
        Assert.Equal(250, boleto.ValorDocumento);
        // Stored as given in the fixture data; here it is only compared for equality.
        Assert.Equal("34191790010104351004791020150008188770000020000", boleto.LinhaDigitavel);
        Assert.Equal(2, boleto.ModalidadeId);
        Assert.Equal("Boleto padrão", boleto.Observacoes);
        Assert.Equal(50, boleto.CodigoDoContasReceber);
        Assert.False(boleto.SituacaoManual);
        Assert.Equal(0, boleto.NrDanfeEnviado);
        Assert.Equal(0, boleto.NrXmlEnviado);
        Assert.Equal("BRL", boleto.MoedaDoBoleto);
        Assert.False(boleto.MoedaEstrangeira);
        Assert.Equal(1, boleto.BoletoGeradoPor);
        Assert.Equal(0, boleto.ImpostoRetinoNoPagamento);
        Assert.False(boleto.LinhaDigitavelRecalculada);
        Assert.Equal(new DateTime(2026, 8, 11), boleto.DataDeEnvio);
        Assert.Equal(0, boleto.CodigoDoAdiantamento);
        Assert.Equal(0, boleto.Desconto2);
        Assert.Equal(0, boleto.Desconto3);
        Assert.Equal(new DateTime(2026, 9, 8), boleto.DataDoPagamento);
        // QueryNfse is stored as plain text and compared as a string; nothing runs it here.
        Assert.Equal("SELECT 1", boleto.QueryNfse);
        Assert.Equal(0, boleto.DescontoFinanceiro);
        Assert.Equal("QRCODE-2", boleto.QrCodePix);
        Assert.Equal("https://pix.exemplo.com/2", boleto.LinkUrlPix);
        Assert.False(boleto.EhNotaFiscalTipoServico);
        Assert.Equal(TipoCobrancaFiltro, boleto.TipoCobranca);
        // Text columns that are empty in the row come back as "" rather than null.
        Assert.Equal("", boleto.ErroProcessamentoOnLine);
        Assert.Equal(1, boleto.CondicaoDePagamentoCodigo);
        Assert.Equal("3550308", boleto.CodigoMunicipioCobranca);
        Assert.Equal("BEN-01", boleto.BeneficiarioFinalCodigo);
        Assert.Equal("Beneficiário Final", boleto.BeneficiarioFinalNome);
        Assert.Equal(0, boleto.ParcelamentoCartao);
        Assert.Equal(new DateTime(2026, 8, 12), boleto.DataEnvioRecorrente);
        Assert.Equal("Info cobrança", boleto.InformacaoCobranca);
        Assert.Equal(1, boleto.TaxaMoeda);
        Assert.Equal("FAT-20", boleto.NumeroDaFatura);
        Assert.Equal(new DateTime(2026, 8, 9), boleto.DataDocumento);
        Assert.Equal("CORR-1000027", boleto.NossoNumeroCorrespondente);
        Assert.Equal(0, boleto.DespesaCartorio);
        Assert.Equal(0, boleto.CodigoLcmDespesasCartorio);
        Assert.False(boleto.BoletoRenegociacaoAlternativa);
        Assert.Equal(1, boleto.ModeloDaNota);
        Assert.Equal("MOD-1", boleto.CodigoModeloDaNota);
        Assert.Equal("CHAVE-2", boleto.ChaveBoletoApi);
        // Empty in the fixture row, so it reads back as an empty string, like the other empty text
        // columns.
        Assert.Equal("", boleto.UltimaOcorrenciaErroEnvioEmail);
        Assert.Equal(new DateTime(2026, 9, 11), boleto.DataCredito);
        Assert.Equal(200, boleto.ValorPago);
        Assert.Equal(0, boleto.ValorJurosPago);
        Assert.Equal(0, boleto.ValorMultaPaga);
        Assert.Equal(0, boleto.ValorDescontoConcedido);
        Assert.Equal(0, boleto.ValorAbatimentoConcedido);
        // The m suffix makes the expected value a decimal literal, so the comparison is decimal
        // against decimal rather than against a floating-point value.
        Assert.Equal(1.5m, boleto.TaxaBancaria);
        Assert.Equal("CONTA-01", boleto.ContaVinculadaRetorno);
        // Checks the occurrence date together with the other return fields such as credit date and
        // amount paid, all of which this row carries.
        Assert.Equal(new DateTime(2026, 9, 9), boleto.DataOcorrencia);
        }
    #endregion
}
