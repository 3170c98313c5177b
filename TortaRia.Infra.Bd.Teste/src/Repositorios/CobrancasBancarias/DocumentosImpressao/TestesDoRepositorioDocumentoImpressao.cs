/*
 * Integration tests that seed rows into the company and add-on databases and then check what the
 * print-document repository returns for invoices and for journal entries. Most tests call one of
 * two seeding helpers: one writes a model, a payment method, an invoice, its instalment and its
 * address, and the other writes an entry with its lines. Both helpers first replace the single
 * partner row. Each test then queries through ObterPor, ObterPorLcm or ObterPorLcmEmAberto with
 * filter objects, and narrows results by per-instance ids, because document rows are never cleared
 * between tests. Two validation helpers hold the full expected field mapping, with a flag for the
 * fields that differ by query.
 */
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.DocumentosImpressao;

/// <summary>
/// Tests in this collection share one database and run serially, since each test clears and reseeds
/// shared tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioDocumentoImpressao
{
	/// <summary>
	/// Used both as the type filter in every invoice query and as the expected raw and enum type of
	/// the seeded invoice, so it must match the type written by ObterDocumentos.
	/// </summary>
	private const int DocumentoTipo = 18;
	/// <summary>
	/// Tests compare the returned partner code with this constant, so it must equal the code in the
	/// first row of the shared partner test data that InserirParceiro inserts.
	/// </summary>
	private const string ParceiroCodigo = "F000001";

	/// <summary>
	/// Repository under test; every assertion in this class is about what its three query methods
	/// return.
	/// </summary>
	private readonly ITodosOsDocumentoImpressao _repositorio;
	private readonly IEmpresaLocal _empresaLocal;
	/// <summary>
	/// Test-side database helper used only to clear tables and insert seed rows, never to read
	/// results back.
	/// </summary>
	private readonly IBancoDeDadosParaTeste _banco;
	/// <summary>
	/// Name of the company database; partner, model, payment method, invoice, instalment, address
	/// and entry rows all go here through InserirDados.
	/// </summary>
	private readonly string _bancoDaEmpresa;
	/// <summary>
	/// Name of the add-on database, which in these tests only receives the settings table that
	/// PrepararDocumento clears and InserirConfiguracaoGeral fills.
	/// </summary>
	private readonly string _bancoDoAddon;
	/// <summary>
	/// Ids are drawn at random per test instance from high ranges so that rows seeded by one test
	/// are unlikely to collide with ids already present in the shared database.
	/// </summary>
	private readonly int _documentoId = Random.Shared.Next(500_000_000, 900_000_000);
	/// <summary>
	/// Drawn independently of _documentoId; entry queries filter by it, and
	/// ValidarCamposDoLancamento also expects it back as Numero, NumeroSerial and, as text,
	/// NumeroRefCliente.
	/// </summary>
	private readonly int _lancamentoId = Random.Shared.Next(500_000_000, 900_000_000);
	/// <summary>
	/// Random.Next excludes the upper bound, so the model id lies in 100000..899999; it is written
	/// into the model row and the invoice, and the model filter test queries by it.
	/// </summary>
	private readonly int _modeloId = Random.Shared.Next(100_000, 900_000);
	/// <summary>
	/// The payment method code is a fixed prefix plus GUID hex, cut to 15 characters so each test
	/// gets a distinct code; the slice throws if the string were shorter than 15.
	/// </summary>
	private readonly string _formaDePagamento = $"DPI{Guid.NewGuid():N}"[..15];

	/// <summary>
	/// xUnit builds a new instance for each test, so the random ids and payment method code above
	/// are fresh per test while the fixture's service provider is shared across the collection.
	/// </summary>
	public TestesDoRepositorioDocumentoImpressao(TesteFixture fixture)
	{
		var serviceProvider = fixture.Provider;
		// A lookup on the partner repository is made before the document repository is resolved,
		// so whatever it sets up on first use is in place for the document queries.
		serviceProvider.GetRequiredService<ITodosOsParceiros>().ObterPor("__MAPEAMENTO_DOCUMENTOS__");

		_repositorio = serviceProvider.GetRequiredService<ITodosOsDocumentoImpressao>();
		_empresaLocal = serviceProvider.GetRequiredService<IEmpresaLocal>();
		_banco = serviceProvider.GetRequiredService<IBancoDeDadosParaTeste>();
		// The company database name comes from the same connection-string service registered in
		// the provider, so seed rows land in the database that the resolved repository is
		// configured with.
		_bancoDaEmpresa = serviceProvider.GetRequiredService<MeldeVel.Dominio.ContextoDaAplicacao.IDbConnectionString>().CompanyDb;
		// The add-on database is resolved separately because settings live outside the company
		// database.
		_bancoDoAddon = serviceProvider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
	}

	[Fact]
	public void Deve_obter_documento_pelo_id_e_tipo()
	{
		// Seeds the invoice before querying; without it the by-id lookup has no row to find.
		PrepararDocumento();

		// Lookup by id and type without an instalment number yields the document-level view, hence
		// the false flag in the validation call.
		var documento = _repositorio.ObterPor(_empresaLocal, _documentoId, DocumentoTipo);

		Assert.NotNull(documento);
		ValidarCamposDoDocumento(documento, false);
	}

	[Fact]
	public void Deve_obter_documento_pela_parcela()
	{
		PrepararDocumento();

		// The extra argument selects instalment 1, the only instalment seeded, and switches the
		// result to the instalment-level view that fills the comParcela-only fields.
		var documento = _repositorio.ObterPor(_empresaLocal, _documentoId, DocumentoTipo, 1);

		Assert.NotNull(documento);
		ValidarCamposDoDocumento(documento, true);
	}

	[Fact]
	public void Deve_obter_documento_quando_existir_configuracao_geral()
	{
		PrepararDocumento();
		// Must run after PrepararDocumento, which clears the settings table; in the opposite order
		// the inserted configuration would be wiped before the query.
		InserirConfiguracaoGeral();

		var documento = _repositorio.ObterPor(_empresaLocal, _documentoId, DocumentoTipo);

		Assert.NotNull(documento);
		// The same expectations as without a configuration, so a general configuration row must
		// not alter any mapped field of the document.
		ValidarCamposDoDocumento(documento, false);
	}

	[Fact]
	public void Deve_obter_parcela_quando_existir_configuracao_geral()
	{
		PrepararDocumento();
		InserirConfiguracaoGeral();

		var documento = _repositorio.ObterPor(_empresaLocal, _documentoId, DocumentoTipo, 1);

		Assert.NotNull(documento);
		// Likewise the instalment-level view must be unchanged by the presence of a configuration.
		ValidarCamposDoDocumento(documento, true);
	}

	[Fact]
	public void Deve_obter_documento_pelos_filtros()
	{
		PrepararDocumento();

		// Type, id and partner filters are combined; Assert.Single shows they narrow to exactly
		// the seeded row rather than widening the result.
		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorParceiro { ParceiroCodigo = ParceiroCodigo });

		Assert.Single(documentos);

		var documento = documentos.First();
		Assert.Equal(_documentoId, documento.DocumentoId);
		Assert.Equal(ParceiroCodigo, documento.ParceiroCodigo);
	}

	[Fact]
	public void Deve_obter_documento_sem_filtro_com_expressao()
	{
		PrepararDocumento();

		// Only the type filter is given, so other rows of the same type left in the shared
		// database may also come back; the test therefore uses Contains rather than Single.
		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] });

		Assert.Contains(documentos, documento => documento.DocumentoId == _documentoId);
	}

	[Fact]
	public void Deve_unir_consultas_de_documentos_para_mais_de_um_tipo_informado()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo, DocumentoTipo] });

		// Passing the same type twice runs the per-type query twice, and the result must still
		// hold the seeded document once, so the union of the per-type results drops duplicates.
		Assert.Single(documentos.Where(documento => documento.DocumentoId == _documentoId));
	}

	[Fact]
	public void Deve_obter_documento_com_parcela_pelos_filtros()
	{
		PrepararDocumento();

		// Showing instalments together with the renegotiation-origin flag must still return the
		// seeded instalment, identified by ParcelaId 1.
		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorExibirParcela { ExibirParcela = true },
			new FiltraDocumentoImpressaoPorOrigemRenegociacao { OrigemRenegociacao = true });

		Assert.Single(documentos);

		var documento = documentos.First();
		Assert.Equal(_documentoId, documento.DocumentoId);
		Assert.Equal(1, documento.ParcelaId);
	}

	[Fact]
	public void Deve_concatenar_consultas_com_parcela_sem_filtro_com_expressao()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo, DocumentoTipo] },
			new FiltraDocumentoImpressaoPorExibirParcela { ExibirParcela = true });

		// With instalments shown, the per-type results are concatenated rather than unioned, so
		// two copies of the same type yield the seeded instalment twice; this is the opposite of
		// the document-level behaviour tested above.
		Assert.Equal(2, documentos.Count(documento => documento.DocumentoId == _documentoId));
	}

	[Fact]
	public void Deve_limitar_documentos_sem_exibir_parcela()
	{
		PrepararDocumento();

		// With instalments hidden and a row limit of 1, the document-level path must honour the
		// limit and return one row.
		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorExibirParcela { ExibirParcela = false },
			new FiltraDocumentoImpressaoPorLimitarLinha { NumeroDeLinha = 1 });

		Assert.Single(documentos);
	}

	[Fact]
	public void Deve_falhar_ao_obter_documentos_sem_tipos_na_lista()
	{
		// An empty type list is rejected with ArgumentNullException, not with the missing-filter
		// Exception, so an empty list and an absent filter are distinct failures.
		Assert.Throws<ArgumentNullException>(() => _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [] },
			new FiltraDocumentoImpressaoPorParceiro { ParceiroCodigo = ParceiroCodigo }));
	}

	[Fact]
	public void Deve_falhar_ao_obter_parcelas_sem_tipos_na_lista()
	{
		// The instalment path rejects an empty type list the same way as the document path.
		Assert.Throws<ArgumentNullException>(() => _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [] },
			new FiltraDocumentoImpressaoPorParceiro { ParceiroCodigo = ParceiroCodigo },
			new FiltraDocumentoImpressaoPorExibirParcela { ExibirParcela = true }));
	}

	[Fact]
	public void Deve_exigir_filtro_por_tipo_de_documento()
	{
		// Without a type filter the repository throws a plain Exception whose message names the
		// document types, and the assertion matches on that text.
		var exception = Assert.Throws<Exception>(() => _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorParceiro { ParceiroCodigo = "C0001" }));

		Assert.Contains("Tipos de Documentos", exception.Message);
	}

	[Fact]
	public void Deve_obter_documento_por_lcm()
	{
		PrepararLancamentoContabil();

		// Entry queries take no type filter. Asking for entries without a generated slip keeps the
		// seeded entry, which has none; the same filter set to true excludes it in a later test.
		var documentos = _repositorio.ObterPorLcm(_empresaLocal,
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_lancamentoId] },
			new FiltraDocumentoImpressaoPorParceiro { ParceiroCodigo = ParceiroCodigo },
			new FiltraDocumentoImpressaoPorBoletoGerado { BoletosGerado = false });

		Assert.Single(documentos);
		ValidarCamposDoLancamento(documentos.First(), false);
	}

	[Fact]
	public void Deve_limitar_documentos_obtidos_por_lcm()
	{
		// Two entry lines are seeded so that a row limit of 1 has something to cut; with a single
		// line the limit assertion would pass trivially.
		PrepararLancamentoContabil(2);

		// Seeds two lines and limits to one, so a result of one row proves the limit was applied.
		var documentos = _repositorio.ObterPorLcm(_empresaLocal,
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_lancamentoId] },
			new FiltraDocumentoImpressaoPorLimitarLinha { NumeroDeLinha = 1 });

		Assert.Single(documentos);
	}

	[Fact]
	public void Deve_obter_documento_por_lcm_sem_filtros_especiais()
	{
		PrepararLancamentoContabil();

		// Only the id filter is passed; the seeded single-line entry must come back once.
		var documentos = _repositorio.ObterPorLcm(_empresaLocal,
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_lancamentoId] });

		Assert.Single(documentos);
		Assert.Equal(_lancamentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_por_lcm_sem_filtros()
	{
		PrepararLancamentoContabil();

		// No filters at all, so rows from other tests may be present and the check uses Contains
		// on the seeded id.
		var documentos = _repositorio.ObterPorLcm(_empresaLocal);

		Assert.Contains(documentos, documento => documento.DocumentoId == _lancamentoId);
	}

	[Fact]
	public void Deve_ignorar_lcm_sem_boleto_ao_filtrar_por_boleto_gerado()
	{
		PrepararLancamentoContabil();

		var documentos = _repositorio.ObterPorLcm(_empresaLocal,
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_lancamentoId] },
			new FiltraDocumentoImpressaoPorBoletoGerado { BoletosGerado = true },
			new FiltraDocumentoImpressaoPorLimitarLinha { NumeroDeLinha = 1 });

		// The seeded entry has no bank slip generated, so asking only for entries with a generated
		// slip must exclude it even though its id is requested.
		Assert.Empty(documentos);
	}

	[Fact]
	public void Deve_obter_lcm_em_aberto()
	{
		PrepararLancamentoContabil();

		// The open-entry query returns the extra fields checked under emAberto true, such as the
		// control account and entry type.
		var documentos = _repositorio.ObterPorLcmEmAberto(_empresaLocal,
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_lancamentoId] },
			new FiltraDocumentoImpressaoPorParceiro { ParceiroCodigo = ParceiroCodigo });

		Assert.Single(documentos);
		ValidarCamposDoLancamento(documentos.First(), true);
	}

	[Fact]
	public void Deve_obter_lcm_de_recebimento_em_aberto_com_saldo_credor()
	{
		// A receivables entry (type 24) open only on the credit side comes back negated: a credit
		// balance of 150 with zero debit yields -150 for the document total, instalment total and
		// instalment balance.
		PrepararLancamentoContabil(tipoDocumento: 24, saldoDebito: 0m, saldoCredito: 150m);

		var documentos = _repositorio.ObterPorLcmEmAberto(_empresaLocal,
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_lancamentoId] });

		Assert.Single(documentos);

		var documento = documentos.First();
		// Both the document type and the entry type reflect the overriding type passed to the
		// seeding helper, not the default of 30.
		Assert.Equal(24, documento.DocumentoTipo);
		Assert.Equal(24, documento.TipoLancamento);
		Assert.Equal(-150m, documento.TotalDocumento);
		Assert.Equal(-150m, documento.TotalDaParcela);
		Assert.Equal(-150m, documento.SaldoDaParcela);
	}

	[Fact]
	public void Deve_ignorar_lcm_sem_saldo_em_aberto()
	{
		// With both debit and credit balances at zero the entry has nothing open, so the
		// open-entry query must return no rows even though the entry exists.
		PrepararLancamentoContabil(saldoDebito: 0m, saldoCredito: 0m);

		var documentos = _repositorio.ObterPorLcmEmAberto(_empresaLocal,
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_lancamentoId] });

		Assert.Empty(documentos);
	}

	[Fact]
	public void Deve_limitar_lcm_em_aberto()
	{
		// As in the plain entry query, two lines are seeded so the limit of 1 is meaningful on the
		// open-entry path.
		PrepararLancamentoContabil(2);

		var documentos = _repositorio.ObterPorLcmEmAberto(_empresaLocal,
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_lancamentoId] },
			new FiltraDocumentoImpressaoPorLimitarLinha { NumeroDeLinha = 1 });

		Assert.Single(documentos);
	}

	[Fact]
	public void Deve_obter_lcm_em_aberto_sem_filtros()
	{
		PrepararLancamentoContabil();

		// Unfiltered open-entry query; the default seed has a 200 debit balance, so the entry
		// counts as open and must be among the results.
		var documentos = _repositorio.ObterPorLcmEmAberto(_empresaLocal);

		Assert.Contains(documentos, documento => documento.DocumentoId == _lancamentoId);
	}

	[Fact]
	public void Deve_obter_documento_com_saldo_da_parcela_maior_que_zero()
	{
		PrepararDocumento();

		// The seeded instalment balance is 150, which satisfies the greater-than-zero condition,
		// so the single seeded row is returned.
		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoComSaldoDaParcela
			{
				ComSaldoDaParcela = MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.ComSaldoDaParcelaEnum.MaiorQueZero
			});

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelo_codigo_do_vendedor()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorCodigoVendedor { CodigoVendedor = 7 });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_com_valor()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorComValor());

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pela_data_de_vencimento()
	{
		// The range covers the seeded due date of 14 September 2026.
		var inicio = new DateTime(2026, 9, 1);
		var termino = new DateTime(2026, 9, 30);
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorDataDeVencimento { DataDeInicio = inicio, DataDeTermino = termino });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pela_data_do_documento()
	{
		// The range covers the seeded document date of 14 August 2026.
		var inicio = new DateTime(2026, 8, 1);
		var termino = new DateTime(2026, 8, 31);
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorDataDoDocumento { DataDeInicio = inicio, DataDeTermino = termino });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_lancamento_pela_data_do_lancamento()
	{
		// The range covers the seeded posting date of 14 August 2026.
		var inicio = new DateTime(2026, 8, 1);
		var termino = new DateTime(2026, 8, 31);
		PrepararLancamentoContabil();

		var documentos = _repositorio.ObterPorLcm(_empresaLocal,
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_lancamentoId] },
			new FiltraDocumentoImpressaoPorDataDoLancamento { DataDeInicio = inicio, DataDeTermino = termino });

		Assert.Single(documentos);
		Assert.Equal(_lancamentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pela_filial()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorFilial { FilialIds = [1] });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pela_forma_de_pagamento()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorFormaDePagamento { FormaDePagamento = _formaDePagamento });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelo_grupo_do_parceiro()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorGrupoParceiro { GrupoDoParceiro = "1" });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelo_modelo()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorModelo { ModeloId = _modeloId });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelos_codigos_do_modelo()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorModeloCodigos { ModeloCodigos = ["55"] });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelo_municipio_do_endereco_de_cobranca()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorMunicipioEnderecoCobranca { CodigoMunicipio = "4205407" });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelo_numero_da_nfe_nfse()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorNumeroNfeNfse { NumeroNfeNfse = "18001" });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelo_numero_da_rota()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorNumeroRota { NumeroDaRota = "ROTA-DPI" });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelos_numeros_de_serial()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorNumerosSerial { NumerosSerial = [18001] });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelos_codigos_de_parceiro()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorParceiroCodigos { ParceirosCodigos = [ParceiroCodigo] });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelo_projeto()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorProjeto { Projeto = "DPI" });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelo_serial()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorSerial { NumeroSerial = "18001" });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelo_status()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorStatus { Status = ["O"] });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pelo_tipo_da_forma_de_pagamento()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorTipoDeFormaPagamento
			{
				TiposDaFormaDePagameto = [MeldeVel.Dominio.FormasDePagamento.MeiosDaFormaDePagamento.Boleto]
			});

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	[Fact]
	public void Deve_obter_documento_pela_uf_do_endereco_de_cobranca()
	{
		PrepararDocumento();

		var documentos = _repositorio.ObterPor(_empresaLocal,
			new FiltraDocumentoImpressaoPorTipo { Tipos = [DocumentoTipo] },
			new FiltraDocumentoImpressaoPorDocumentoIds { DocumentoIds = [_documentoId] },
			new FiltraDocumentoImpressaoPorUfEnderecoCobranca { CodigoDoEstado = "SC" });

		Assert.Single(documentos);
		Assert.Equal(_documentoId, documentos.First().DocumentoId);
	}

	/// <summary>
	/// Only the settings, partner and fiscal-data tables are cleared here; model, payment method,
	/// invoice, instalment and address rows accumulate, and uniqueness rests on the random ids and
	/// code.
	/// </summary>
	private void PrepararDocumento()
	{
		// Settings are cleared before seeding so a general configuration left by an earlier test
		// cannot change the document mapping; tests that need it insert it afterwards.
		_banco.LimparTabela("IV_IB_Setting", _bancoDoAddon);

		// The partner is inserted first because the documents, instalments and addresses below
		// refer to its code.
		InserirParceiro();
		// Model rows are built from the per-instance model id so that the model id and model code
		// filters find this test's model.
		InserirDados("ONFM", DadosDeDocumentoImpressaoParaTeste.ObterModelos(_modeloId));
		InserirDados("OPYM", DadosDeDocumentoImpressaoParaTeste.ObterFormasDePagamento(_formaDePagamento));
		// Models and payment methods are seeded before the document, which references both by id
		// and code.
		InserirDados("OPCH", DadosDeDocumentoImpressaoParaTeste.ObterDocumentos(_documentoId, _modeloId, _formaDePagamento));
		// The instalment reuses the document id and the same payment method code, which is what
		// the instalment-level view reports as FormaDePagamentoDaParcela.
		InserirDados("PCH6", DadosDeDocumentoImpressaoParaTeste.ObterParcelas(_documentoId, _formaDePagamento));
		// The address rows supply the billing municipality and state that the address filters and
		// the validation check.
		InserirDados("PCH12", DadosDeDocumentoImpressaoParaTeste.ObterEnderecos(_documentoId));
	}

	/// <summary>
	/// Unlike PrepararDocumento, this does not clear the settings table, since entry queries are
	/// not tested with a configuration.
	/// </summary>
	private void PrepararLancamentoContabil(int quantidadeDeLinhas = 1, int tipoDocumento = 30,
		decimal saldoDebito = 200, decimal saldoCredito = 0)
	{
		InserirParceiro();
		// Entry lines default to type 30 with a 200 debit balance; callers override type and
		// balances to exercise credit-side and zero-balance cases.
		InserirDados("OJDT", DadosDeDocumentoImpressaoParaTeste.ObterLancamentos(_lancamentoId, tipoDocumento));
		// Take limits how many of the generated lines are inserted; the limit tests pass 2, so the
		// generator must yield at least two lines.
		InserirDados("JDT1", DadosDeDocumentoImpressaoParaTeste.ObterLinhasDoLancamento(
			_lancamentoId, tipoDocumento, saldoDebito, saldoCredito).Take(quantidadeDeLinhas));
	}

	/// <summary>
	/// Shared by both seeding helpers, so every seeded invoice or entry points to the same partner
	/// row.
	/// </summary>
	private void InserirParceiro()
	{
		// The fiscal-data table is cleared before the partner table, and the partner is
		// reinserted, so each test starts with exactly one partner row.
		_banco.LimparTabela("CRD7", _bancoDaEmpresa);
		_banco.LimparTabela("OCRD", _bancoDaEmpresa);

		// Takes the first row of the shared partner data, whose code must equal ParceiroCodigo.
		var parceiro = TortaRia.Infra.Bd.Teste.Repositorios.Parceiros.DadosDeParceiroParaTeste.ObterParceirosParaTeste().First();
		// The partner type is forced to "C" regardless of what the shared partner test data holds.
		parceiro["CardType"] = "C";
		// The single dictionary is wrapped in a collection expression to fit InserirDados, which
		// takes a sequence.
		InserirDados("OCRD", [parceiro]);
		// Only one fiscal-data row is inserted, so each partner lookup has at most one fiscal row
		// to join.
		InserirDados("CRD7", TortaRia.Infra.Bd.Teste.Repositorios.Parceiros.DadosDeDadosFiscaisDoParceiroParaTeste.ObterDadosParaTeste().Take(1));
	}

	/// <summary>
	/// Inserts the first configuration row from the shared settings test data into the add-on
	/// database.
	/// </summary>
	private void InserirConfiguracaoGeral()
		=> _banco.Inserir("IV_IB_Setting", TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ConfiguracoesGerais.DadosDeConfiguracaoGeralParaTeste
			.ObterConfiguracoesParaTeste().First(), _bancoDoAddon);

	/// <summary>
	/// ToList materialises the sequence once, so Take-limited sequences are evaluated before
	/// insertion; every call goes to the company database.
	/// </summary>
	private void InserirDados(string tabela, IEnumerable<Dictionary<string, object>> dados)
		=> _banco.Inserir(tabela, dados.ToList(), _bancoDaEmpresa);

	/// <summary>
	/// Checks every mapped field of a seeded invoice; comParcela selects the values that only the
	/// instalment query fills, such as the instalment id, its payment method, slip flag and charge
	/// information.
	/// </summary>
	private void ValidarCamposDoDocumento(DocumentoImpressao documento, bool comParcela)
	{
		// Both the raw type and the enum cast are compared, so the enum must have a member whose
		// value is the seeded type.
		Assert.Equal(_documentoId, documento.DocumentoId);
		Assert.Equal(DocumentoTipo, documento.DocumentoTipo);
		Assert.Equal(DocumentoTipo, (int)documento.DocumentoTipoEnum);
		// Only non-emptiness is checked, so the display name text may change without breaking the
		// test.
		Assert.False(string.IsNullOrEmpty(documento.DocumentoTipoNome));
		Assert.Equal(1, documento.SequenciaId);
		Assert.Equal(18001, documento.Numero);
		Assert.Equal(18001, documento.NumeroSerial);
		Assert.Equal("REF-DPI-18001", documento.NumeroRefCliente);
		Assert.Equal("1", documento.Serie);
		// Document and posting dates are the same seeded day, while the due date is one month
		// later.
		Assert.Equal(new DateTime(2026, 8, 14), documento.DataDoDocumento);
		Assert.Equal(new DateTime(2026, 8, 14), documento.DataLancamento);
		Assert.Equal(new DateTime(2026, 9, 14), documento.DataVencimento);
		Assert.Equal(ParceiroCodigo, documento.ParceiroCodigo);
		Assert.Equal("Empresa Teste LTDA", documento.ParceiroNome);
		Assert.Equal("Empresa Teste LTDA", documento.ParceiroFantasia);
		Assert.Equal("GO", documento.ParceiroEstado);
		Assert.Equal(_modeloId, documento.ModeloId);
		Assert.Equal("55", documento.ModeloCodigo);
		// Instalment total and document total are both 150 because a single instalment covers the
		// whole invoice.
		Assert.Equal(150m, documento.TotalDaParcela);
		Assert.Equal(150m, documento.TotalDocumento);
		Assert.Equal(1, documento.Parcelas);
		Assert.Equal(_formaDePagamento, documento.FormaDePagamento);
		Assert.Equal("DPI", documento.Projeto);
		// Without instalment detail the instalment id is 0; the instalment query returns the
		// seeded instalment 1.
		Assert.Equal(comParcela ? 1 : 0, documento.ParcelaId);
		Assert.Equal("O", documento.Status);
		// Status "O" maps to enum value 1.
		Assert.Equal(1, (int)documento.DocStatusEnum);
		Assert.Equal(1, documento.FilialCodigo);
		Assert.True(string.IsNullOrEmpty(documento.Filial));
		Assert.Equal(0, documento.StatusBoleto);
		Assert.Equal(0, documento.StatusBoletoServico);
		Assert.Equal(0, (int)documento.StatusBoletoServicoEnum);
		Assert.False(string.IsNullOrEmpty(documento.StatusBoletoServicoNome));
		Assert.Equal(0, documento.StatusDanfe);
		Assert.Equal(0, (int)documento.StatusDanfeEnum);
		Assert.False(string.IsNullOrEmpty(documento.StatusDanfeNome));
		Assert.Equal(0, documento.StatusXml);
		Assert.Equal(0, (int)documento.StatusXmlEnum);
		Assert.False(string.IsNullOrEmpty(documento.StatusXmlNome));
		Assert.False(documento.BoletoSalvo);
		// Two generation attempts and three prints are seeded values; entries map both counters to
		// 0.
		Assert.Equal(2, documento.NrTentativaGerarBoleto);
		Assert.True(documento.GeracaoAutomaticaBoleto);
		Assert.Equal(3, documento.NrImpressaoNfeNfse);
		Assert.Equal(0, documento.QuantidadeDeBoleto);
		Assert.Equal(0, documento.QuantidadeBoletoEnviado);
		Assert.Equal(0, documento.QuantidadeEmailEnviado);
		Assert.Equal(0, documento.QuantidadeDeBoletoImpresso);
		Assert.False(documento.Selecionado);
		Assert.False(documento.Agrupado);
		Assert.True(documento.NfeImpresso);
		Assert.False(documento.NaoGeraBoleto);
		Assert.False(documento.BoletoImpresso);
		// The slip generation date is null at document level but the minimum DateTime when read
		// through the instalment, so the two queries map that column differently.
		Assert.Equal(comParcela ? new DateTime(0001, 1, 1) : null, documento.DataGeracaoBoleto);
		Assert.False(documento.BoletoGeradoPeloServico);
		// The foreign-currency total is 145 while the local total is 150, even though TaxaMoeda is
		// 1, so each column is mapped directly and not derived from the other.
		Assert.Equal(145m, documento.ValorTotalFc);
		Assert.Equal(30, documento.CondicaoDePagamentoCodigo);
		Assert.Equal("Documento para impressão", documento.Observacao);
		Assert.Equal("BRL", documento.MoedaCodigo);
		Assert.Equal("GO", documento.EstadoUf);
		Assert.Equal(1, documento.QuantidadeGerarBoleto);
		Assert.Equal(comParcela ? _formaDePagamento : null, documento.FormaDePagamentoDaParcela);
		// The generate-slip flag is true only in the instalment-level view.
		Assert.Equal(comParcela, documento.GerarBoleto);
		Assert.Equal("18001", documento.NumeroNfse);
		Assert.Equal(150m, documento.SaldoDaParcela);
		Assert.Equal(150m, documento.SaldoDocumento);
		Assert.Equal(decimal.Zero, documento.ImpostoRetidoNoPagamento);
		Assert.Null(documento.DataDeEnvio);
		// The transport type is 2 for invoices; entries map it to 0.
		Assert.Equal(2, documento.TipoDeTransporte);
		Assert.True(string.IsNullOrEmpty(documento.Ref1Lancamento));
		Assert.Equal("ROTA-DPI", documento.NumeroDaRota);
		Assert.Equal("I", documento.TipoDeItemServicoId);
		Assert.Equal(7, documento.CodigoVendedor);
		Assert.Equal(0, documento.ContratoId);
		Assert.True(string.IsNullOrEmpty(documento.Contrato));
		Assert.Equal("4205407", documento.CodMunicipioEnderecoCobranca);
		Assert.Equal("SC", documento.CodEstadoEnderecoCobranca);
		Assert.Equal("B", documento.CodigoDoMeioDePagamento);
		Assert.Equal(2, (int)documento.MeioDePagamento);
		Assert.True(string.IsNullOrEmpty(documento.BeneficiarioFinalCodigo));
		Assert.True(string.IsNullOrEmpty(documento.BeneficiarioFinalNome));
		Assert.True(string.IsNullOrEmpty(documento.ProjetoNome));
		Assert.True(string.IsNullOrEmpty(documento.Modelo));
		Assert.True(string.IsNullOrEmpty(documento.EstadoEnderecoCobranca));
		Assert.True(string.IsNullOrEmpty(documento.MunicipioEnderecoCobranca));
		Assert.True(string.IsNullOrEmpty(documento.TipoDeTransporteNome));
		Assert.True(string.IsNullOrEmpty(documento.InscricaoParceiro));
		Assert.True(string.IsNullOrEmpty(documento.ParceiroCpf));
		Assert.Equal("12.345.678/0001-90", documento.ParceiroCnpj);
		Assert.False(documento.BloqueioDePagamento);
		// These two notes must be exactly empty strings here, which is stricter than the
		// IsNullOrEmpty checks used for entries.
		Assert.Equal(string.Empty, documento.ObservacaoAbertura);
		Assert.Equal(string.Empty, documento.ObservacaoEncerramento);
		Assert.Equal("1", documento.GrupoDoParceiro);
		Assert.False(documento.PdfModelo2122Gerado);
		Assert.Equal(decimal.Zero, documento.TotalImpostoRetidoNoPagamento);
		// Charge information comes from the instalment row, so it is null at document level.
		Assert.Equal(comParcela ? "Cobrança da parcela" : null, documento.InformacaoCobranca);
		Assert.Equal(decimal.One, documento.TaxaMoeda);
		Assert.Equal("FAT-DOC-DPI", documento.NumeroDaFatura);
		Assert.Equal("2.01.01", documento.ContaControle);
		// Invoices report entry type 0; only the open-entry query fills this field, and only for
		// entries.
		Assert.Equal(0, documento.TipoLancamento);
		// The foreign-currency instalment total is only filled by the instalment query, whereas
		// the foreign-currency balances are 145 in both cases.
		Assert.Equal(comParcela ? 145m : decimal.Zero, documento.TotalDaParcelaFc);
		Assert.Equal(145m, documento.SaldoDaParcelaFc);
		Assert.Equal(145m, documento.SaldoDocumentoFc);
	}

	/// <summary>
	/// Checks every mapped field of a seeded journal entry; emAberto selects the values that only
	/// the open-entry query fills.
	/// </summary>
	private void ValidarCamposDoLancamento(DocumentoImpressao documento, bool emAberto)
	{
		Assert.Equal(_lancamentoId, documento.DocumentoId);
		// 30 is the default type of PrepararLancamentoContabil; this helper only fits entries
		// seeded with that default.
		Assert.Equal(30, documento.DocumentoTipo);
		Assert.Equal(30, (int)documento.DocumentoTipoEnum);
		Assert.False(string.IsNullOrEmpty(documento.DocumentoTipoNome));
		// Journal entries have no sequence, so the mapping yields -1, and the entry id doubles as
		// number, serial and customer reference.
		Assert.Equal(-1, documento.SequenciaId);
		Assert.Equal(_lancamentoId, documento.Numero);
		Assert.Equal(_lancamentoId, documento.NumeroSerial);
		Assert.Equal(_lancamentoId.ToString(), documento.NumeroRefCliente);
		Assert.True(string.IsNullOrEmpty(documento.Serie));
		Assert.Equal(new DateTime(2026, 8, 14), documento.DataDoDocumento);
		Assert.Equal(new DateTime(2026, 8, 14), documento.DataLancamento);
		Assert.Equal(new DateTime(2026, 9, 14), documento.DataVencimento);
		Assert.Equal(ParceiroCodigo, documento.ParceiroCodigo);
		Assert.Equal("Empresa Teste LTDA", documento.ParceiroNome);
		Assert.Equal("Empresa Teste LTDA", documento.ParceiroFantasia);
		Assert.Equal("GO", documento.ParceiroEstado);
		// Entries carry no model, so the id maps to 0 and the code to an empty value.
		Assert.Equal(0, documento.ModeloId);
		Assert.True(string.IsNullOrEmpty(documento.ModeloCodigo));
		// Both totals come from the default 200 debit balance of the seeded line.
		Assert.Equal(200m, documento.TotalDaParcela);
		Assert.Equal(200m, documento.TotalDocumento);
		Assert.Equal(1, documento.Parcelas);
		Assert.True(string.IsNullOrEmpty(documento.FormaDePagamento));
		Assert.Equal("DPI", documento.Projeto);
		// Entries report instalment 1 in both entry queries, unlike invoices whose document-level
		// view gives 0.
		Assert.Equal(1, documento.ParcelaId);
		Assert.Equal("O", documento.Status);
		Assert.Equal(1, (int)documento.DocStatusEnum);
		Assert.Equal(1, documento.FilialCodigo);
		Assert.True(string.IsNullOrEmpty(documento.Filial));
		Assert.Equal(0, documento.StatusBoleto);
		Assert.Equal(0, documento.StatusBoletoServico);
		Assert.Equal(0, (int)documento.StatusBoletoServicoEnum);
		Assert.False(string.IsNullOrEmpty(documento.StatusBoletoServicoNome));
		Assert.Equal(0, documento.StatusDanfe);
		Assert.Equal(0, (int)documento.StatusDanfeEnum);
		Assert.False(string.IsNullOrEmpty(documento.StatusDanfeNome));
		Assert.Equal(0, documento.StatusXml);
		Assert.Equal(0, (int)documento.StatusXmlEnum);
		Assert.False(string.IsNullOrEmpty(documento.StatusXmlNome));
		Assert.False(documento.BoletoSalvo);
		// Entries map the generation-attempt and print counters to 0, unlike the 2 and 3 seeded on
		// invoices.
		Assert.Equal(0, documento.NrTentativaGerarBoleto);
		Assert.False(documento.GeracaoAutomaticaBoleto);
		Assert.Equal(0, documento.NrImpressaoNfeNfse);
		Assert.Equal(0, documento.QuantidadeDeBoleto);
		Assert.Equal(0, documento.QuantidadeBoletoEnviado);
		Assert.Equal(0, documento.QuantidadeEmailEnviado);
		Assert.Equal(0, documento.QuantidadeDeBoletoImpresso);
		Assert.False(documento.Selecionado);
		Assert.False(documento.Agrupado);
		Assert.False(documento.NfeImpresso);
		Assert.False(documento.NaoGeraBoleto);
		Assert.False(documento.BoletoImpresso);
		// Entries map the slip generation date to the minimum DateTime in both queries.
		Assert.Equal(new DateTime(0001, 1, 1), documento.DataGeracaoBoleto);
		Assert.False(documento.BoletoGeradoPeloServico);
		Assert.Equal(200m, documento.ValorTotalFc);
		Assert.Equal(0, documento.CondicaoDePagamentoCodigo);
		Assert.Equal("Parcela do lançamento", documento.Observacao);
		Assert.Equal("BRL", documento.MoedaCodigo);
		Assert.Equal("GO", documento.EstadoUf);
		Assert.Equal(1, documento.QuantidadeGerarBoleto);
		Assert.True(string.IsNullOrEmpty(documento.FormaDePagamentoDaParcela));
		// The generate-slip flag is true for entries whichever entry query is used.
		Assert.True(documento.GerarBoleto);
		Assert.True(string.IsNullOrEmpty(documento.NumeroNfse));
		Assert.Equal(200m, documento.SaldoDaParcela);
		// The entry reports a 200 instalment balance but a zero document balance, so only the
		// instalment-level balance is carried for entries.
		Assert.Equal(decimal.Zero, documento.SaldoDocumento);
		Assert.Equal(decimal.Zero, documento.ImpostoRetidoNoPagamento);
		Assert.Null(documento.DataDeEnvio);
		Assert.Equal(0, documento.TipoDeTransporte);
		// Entries carry the reference "REF-DPI" here, while invoices leave this field empty.
		Assert.Equal("REF-DPI", documento.Ref1Lancamento);
		Assert.True(string.IsNullOrEmpty(documento.NumeroDaRota));
		Assert.True(string.IsNullOrEmpty(documento.TipoDeItemServicoId));
		Assert.Equal(0, documento.CodigoVendedor);
		Assert.Equal(0, documento.ContratoId);
		Assert.True(string.IsNullOrEmpty(documento.Contrato));
		Assert.True(string.IsNullOrEmpty(documento.CodMunicipioEnderecoCobranca));
		Assert.True(string.IsNullOrEmpty(documento.CodEstadoEnderecoCobranca));
		Assert.True(string.IsNullOrEmpty(documento.CodigoDoMeioDePagamento));
		// Entries carry no payment method, which maps to the enum value -1 instead of the boleto
		// value 2 seen on invoices.
		Assert.Equal(-1, (int)documento.MeioDePagamento);
		Assert.True(string.IsNullOrEmpty(documento.BeneficiarioFinalCodigo));
		Assert.True(string.IsNullOrEmpty(documento.BeneficiarioFinalNome));
		Assert.True(string.IsNullOrEmpty(documento.ProjetoNome));
		Assert.True(string.IsNullOrEmpty(documento.Modelo));
		Assert.True(string.IsNullOrEmpty(documento.EstadoEnderecoCobranca));
		Assert.True(string.IsNullOrEmpty(documento.MunicipioEnderecoCobranca));
		Assert.True(string.IsNullOrEmpty(documento.TipoDeTransporteNome));
		Assert.True(string.IsNullOrEmpty(documento.InscricaoParceiro));
		Assert.True(string.IsNullOrEmpty(documento.ParceiroCpf));
		Assert.Equal("12.345.678/0001-90", documento.ParceiroCnpj);
		Assert.False(documento.BloqueioDePagamento);
		// Entries allow these notes to be null or empty.
		Assert.True(string.IsNullOrEmpty(documento.ObservacaoAbertura));
		Assert.True(string.IsNullOrEmpty(documento.ObservacaoEncerramento));
		Assert.Equal("1", documento.GrupoDoParceiro);
		Assert.False(documento.PdfModelo2122Gerado);
		Assert.Equal(decimal.Zero, documento.TotalImpostoRetidoNoPagamento);
		Assert.Equal("Cobrança do lançamento", documento.InformacaoCobranca);
		Assert.Equal(decimal.One, documento.TaxaMoeda);
		// The entry's invoice number "FAT-DPI" differs from the invoice value "FAT-DOC-DPI".
		Assert.Equal("FAT-DPI", documento.NumeroDaFatura);
		// The control account, entry type and foreign-currency instalment total are only filled by
		// the open-entry query; the plain entry query leaves them null or zero.
		Assert.Equal(emAberto ? "1.01.01" : null, documento.ContaControle);
		Assert.Equal(emAberto ? 30 : 0, documento.TipoLancamento);
		Assert.Equal(emAberto ? 200m : decimal.Zero, documento.TotalDaParcelaFc);
		// The foreign-currency instalment balance is 200 in both entry queries, while the
		// document-level foreign-currency balance stays zero.
		Assert.Equal(200m, documento.SaldoDaParcelaFc);
		Assert.Equal(decimal.Zero, documento.SaldoDocumentoFc);
	}
}
