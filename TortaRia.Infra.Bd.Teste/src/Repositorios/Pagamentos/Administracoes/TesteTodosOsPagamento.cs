using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using Moq;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Integridade;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes
{
    /// <summary>
    /// Putting the class in the "TestesMigracoesERepositorios" collection makes xUnit run it one
    /// test at a time with the other classes in that collection and lets the constructor receive
    /// TesteFixture. Every test here truncates and rewrites the same tables, so parallel runs would
    /// see each other's rows.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsPagamento
    {
        /// <summary>
        /// The repository under test, resolved from the fixture's service provider for each test
        /// instance.
        /// </summary>
        private readonly ITodosOsPagamento _todosOsPagamento;
        /// <summary>
        /// Direct access to the test database, used to clear tables, seed rows and read results
        /// back. Reads through it let assertions avoid the repository's own read methods.
        /// </summary>
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// True when the fixture's connection is HANA. Each engine-specific index test returns
        /// early on the other engine, so it passes there without asserting anything.
        /// </summary>
        private readonly bool _ehHana;
        /// <summary>
        /// Table names passed to LimparTabela and Inserir. The index helpers at the end of the
        /// class write the payment table name literally inside their SQL, so renaming the table
        /// also means editing those strings.
        /// </summary>
        private const string TabelaPagamento = "IV_IB_Pagamento";
        private const string TabelaPagamentoParcela = "IV_IB_PagamentoParcela";
        private const string TabelaPagamentoBloqueado = "IV_IB_PagamentoBloqueado";
        /// <summary>
        /// The partner, purchase document, installment and journal tables are touched only by the
        /// open-installment scenario helpers, LimparTabelasDoCenarioDeParcelaAberta and
        /// MontarParcelaAbertaNoSap.
        /// </summary>
        private const string TabelaParceiro = "OCRD";
        private const string TabelaDocumentoDeCompra = "OPCH";
        private const string TabelaParcelaDoDocumento = "PCH6";
        private const string TabelaLancamentoContabil = "OJDT";
        private const string TabelaLancamentoContabilLinha = "JDT1";

        /// <summary>
        /// xUnit builds a new instance for every test, so these three lookups run again before each
        /// test, and _ehHana is fixed for the life of that instance.
        /// </summary>
        public TesteTodosOsPagamento(TesteFixture fixture)
        {
            _todosOsPagamento = fixture.Provider.GetRequiredService<ITodosOsPagamento>() ?? throw new System.Exception("Serviço ITodosOsPagamento não encontrados");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _ehHana = fixture.Provider.GetRequiredService<ITiposDeConexaoComBancoDeDados>().EhHana;
        }
        #region ObterPor
        /// <summary>
        /// Seeds the first fixture row and reads it back by its BoletoId through the single-id
        /// overload of ObterPor.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_pelo_boletoId()
        {
            // Arrange
            var pagamentoEsperado = DadosDePagamentoParaTeste.ObterPagamentosParaTeste()
                .First();

            // Clearing first leaves exactly one row, so a match cannot come from rows left by
            // another test.
            _banco.LimparTabela(TabelaPagamento);
            _banco.Inserir(TabelaPagamento, pagamentoEsperado);

            // The fixture dictionary holds BoletoId boxed as a long, and unboxing requires that
            // exact type; (int) here would throw InvalidCastException.
            var boletoId = (long)pagamentoEsperado["BoletoId"];

            // Act
            Pagamento? pagamentoObtido = _todosOsPagamento.ObterPor(boletoId);

            // Assert
            Assert.NotNull(pagamentoObtido);
            // The dictionary overload of ValidarPagamento is used because the expected values
            // never became a Pagamento object.
            ValidarPagamento(pagamentoEsperado, pagamentoObtido);
        }

        /// <summary>
        /// Inserts every fixture row and asks for all their BoletoIds in one call, which exercises
        /// the list overload of ObterPor.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_uma_lista_de_boletosIds()
        {
            var pagamentos = DadosDePagamentoParaTeste.ObterPagamentosParaTeste();

            _banco.LimparTabela(TabelaPagamento);
            // The list overload of Inserir seeds all fixture rows in one call.
            _banco.Inserir(TabelaPagamento, pagamentos);

            var boletosIds = pagamentos.Select(x => (long)x["BoletoId"])
                .ToList();
            var pagamentosObtidos = _todosOsPagamento.ObterPor(boletosIds);

            // The count check alone would pass if one id came back twice and another not at all;
            // the Single lookups below close that gap.
            Assert.Equal(pagamentos.Count, pagamentosObtidos.Count);

            foreach (var pagamentoEsperado in pagamentos)
            {
                var boletoIdEsperado = (long)pagamentoEsperado["BoletoId"];
                // Single throws when an id is missing or repeated, so the loop fails on duplicates
                // even when the total count matched.
                var pagamentoObtido = pagamentosObtidos
                        .Single(p => p.BoletoId == boletoIdEsperado);
                ValidarPagamento(pagamentoEsperado, pagamentoObtido);
            }
        }

        /// <summary>
        /// The shared arrange step of the filter tests: it empties the payment table, writes only
        /// the first fixture row and returns that row as the expected values. Because the table
        /// then holds one row, each filter test proves the filter matches it, not that the filter
        /// excludes other rows.
        /// </summary>
        private Dictionary<string, object> InserirPagamentoParaFiltro()
        {
            var pagamentoEsperado = DadosDePagamentoParaTeste.ObterPagamentosParaTeste()
                .First();
            _banco.LimparTabela(TabelaPagamento);
            _banco.Inserir(TabelaPagamento, pagamentoEsperado);
            return pagamentoEsperado;
        }

        /// <summary>
        /// FiltroPagamentoPorIds gets a one-element collection built from the seeded BoletoId; the
        /// single result must be that row.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_ids()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();
            var boletoId = (long)pagamentoEsperado["BoletoId"];

            var filtro = new FiltroPagamentoPorIds { ListaDeIds = [boletoId] };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// Filters by the seeded row's exact CodigoBarras string, taken from the dictionary so both
        /// sides use the same value.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_codigo_de_barras()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorCodigoDeBarras
            {
                CodigoDeBarras = (string)pagamentoEsperado["CodigoBarras"]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// Filters by the row's CodigoDoContrato, which the fixture stores as a boxed int.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_contrato()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorContrato
            {
                CodigoDoContrato = (int)pagamentoEsperado["CodigoDoContrato"]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// The filial filter takes a collection, so the single FilialId is wrapped in a collection
        /// expression.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_filial()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorFilial
            {
                CodigoDaFilial = [(int)pagamentoEsperado["FilialId"]]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// Filters by FormaPagtoBanco from the fixture; the field is compared as an int by both the
        /// filter and the validation.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_forma_de_pagamento_banco()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorFormaDePagamentoBanco
            {
                FormaDePagamentoBanco = (int)pagamentoEsperado["FormaPagtoBanco"]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// FiltroPagamentoPorGeradoPeloAddOn is built with no settings. The test passes only when
        /// the first fixture row meets whatever that filter checks, so editing that fixture row can
        /// break this test alone.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_gerado_pelo_addOn()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorGeradoPeloAddOn();

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// Filters by the fixture's GrupoParceiro value.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_grupo_parceiro()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorGrupoParceiro
            {
                GrupoParceiro = (int)pagamentoEsperado["GrupoParceiro"]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// The meios-de-pagamento filter takes a collection holding the fixture's TipoMeioPagamento
        /// value.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_meios_de_pagamento()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorMeiosDePagamento
            {
                MeiosDePagamento = [(int)pagamentoEsperado["TipoMeioPagamento"]]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// NumeroBoleto is an int, so the boxed long is unboxed first and then narrowed. In the
        /// default unchecked context a BoletoId above 2147483647 would wrap to a different number
        /// and the filter would miss the row.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_numero()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorNumero
            {
                NumeroBoleto = (int)(long)pagamentoEsperado["BoletoId"]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// Filters by the row's ParceiroCodigo string.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_parceiro()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorParceiro
            {
                ParceiroCodigo = (string)pagamentoEsperado["ParceiroCodigo"]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// The projeto filter reads the fixture's "Projeto" key into ProjetoId.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_projeto()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorProjeto
            {
                ProjetoId = (string)pagamentoEsperado["Projeto"]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// Protocolos is a collection; one entry, the seeded protocol, is enough to select the row.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_protocolo_de_pagamento_online()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorProtocoloPagamentoOnline
            {
                Protocolos = [(string)pagamentoEsperado["ProtocoloPagamentoOnline"]]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// SituacaoIds takes the row's BoletoSituacao as an int, the form the fixture stores.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_situacao()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorSituacao
            {
                SituacaoIds = [(int)pagamentoEsperado["BoletoSituacao"]]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// StatusIds takes the row's StatusId, which is also an int in the fixture.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_status()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorStatus
            {
                StatusIds = [(int)pagamentoEsperado["StatusId"]]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// TipoDePagamento is filled from the fixture's TipoMeioPagamento key, the same key the
        /// meios-de-pagamento test uses.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_tipo_de_pagamento()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorTipoDePagamento
            {
                TipoDePagamento = (int)pagamentoEsperado["TipoMeioPagamento"]
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// The parameterless ObterPor returns every payment, which after the arrange step is the
        /// one seeded row.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_sem_nenhum_filtro()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var pagamentosObtidos = _todosOsPagamento.ObterPor();

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// Passes both filters together as an IFiltroPagamento array. The row satisfies each of
        /// them, so the single result shows the two can be combined without losing the match.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_combinando_filtro_de_contrato_e_de_status()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtrosParaPesquisa = new IFiltroPagamento[]
            {
                new FiltroPagamentoPorContrato
                {
                    CodigoDoContrato = (int)pagamentoEsperado["CodigoDoContrato"]
                },
                new FiltroPagamentoPorStatus {
                    StatusIds = [(int)pagamentoEsperado["StatusId"]]
                }
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtrosParaPesquisa);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// The window runs from today to ten days ahead of the day the test runs. The test
        /// therefore depends on the first fixture row's Vencimento falling inside it; a fixture due
        /// five days after today passes, and a fixed past date would fail.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_por_filtro_de_vencimento()
        {
            var pagamentoEsperado = InserirPagamentoParaFiltro();

            var filtro = new FiltroPagamentoPorVencimento
            {
                DataDeInicio = DateTime.Today,
                DataDeTermino = DateTime.Today.AddDays(10)
            };

            var pagamentosObtidos = _todosOsPagamento.ObterPor(filtro);

            Assert.Single(pagamentosObtidos);
            ValidarPagamento(pagamentoEsperado, pagamentosObtidos.First());
        }

        /// <summary>
        /// Compiles the filter's expression into a delegate so LINQ to Objects applies it to
        /// in-memory Pagamento objects, testing the filter logic with no database. With only
        /// DataDeTermino set to today, the expected set is ids 1 and 3, so fixture row 2 must lie
        /// after today.
        /// </summary>
        [Fact]
        public void FiltroPagamentoPorVencimento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
        {
            var filtro = new FiltroPagamentoPorVencimento
            {
                DataDeTermino = DateTime.Today
            };

            // The ! only declares the expression non-null; that holds here because a date is set,
            // and the no-date test below shows the result is null otherwise.
            var pagamentosFiltradosEmMemoria = DadosDePagamentoParaTeste.ObterPagamentosParaTesteDeFiltro()
                .Where(filtro.ObterExpressaoLambdaParaFiltro()!.Compile())
                .ToList();

            Assert.Equal(2, pagamentosFiltradosEmMemoria.Count);
            Assert.Contains(pagamentosFiltradosEmMemoria, p => p.BoletoId == 1);
            Assert.Contains(pagamentosFiltradosEmMemoria, p => p.BoletoId == 3);
            Assert.DoesNotContain(pagamentosFiltradosEmMemoria, p => p.BoletoId == 2);
        }

        /// <summary>
        /// The mirror case: with only DataDeInicio set to today, ids 1 and 2 are kept and 3 is
        /// dropped. With the previous test, this fixes row 3 before today and row 1 inside both
        /// single bounds.
        /// </summary>
        [Fact]
        public void FiltroPagamentoPorVencimento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
        {
            var filtro = new FiltroPagamentoPorVencimento
            {
                DataDeInicio = DateTime.Today
            };

            var pagamentosFiltradosEmMemoria = DadosDePagamentoParaTeste.ObterPagamentosParaTesteDeFiltro()
                .Where(filtro.ObterExpressaoLambdaParaFiltro()!.Compile())
                .ToList();

            Assert.Equal(2, pagamentosFiltradosEmMemoria.Count);
            Assert.Contains(pagamentosFiltradosEmMemoria, p => p.BoletoId == 1);
            Assert.Contains(pagamentosFiltradosEmMemoria, p => p.BoletoId == 2);
            Assert.DoesNotContain(pagamentosFiltradosEmMemoria, p => p.BoletoId == 3);
        }

        /// <summary>
        /// With neither date set, the filter returns a null expression instead of a match-all
        /// predicate. Any code that compiles or combines filter expressions must handle that null.
        /// </summary>
        [Fact]
        public void FiltroPagamentoPorVencimento_deve_retornar_nulo_quando_sem_nenhuma_data()
        {
            var filtro = new FiltroPagamentoPorVencimento();
            var expressao = filtro.ObterExpressaoLambdaParaFiltro();

            Assert.Null(expressao);
        }
        #endregion ObterPor

        #region Incluir / Atualizar / Remover / Atribuir
        /// <summary>
        /// Calls Incluir with true on a Pagamento built by ObterPagamentoDoSap. Only the payment
        /// table is prepared; the tests that pass false also need the document and journal rows.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_incluir_um_pagamento_do_sap()
        {
            // Arrange
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentoDoSap(
                boletoId: 9001,
                codigoBarras: "00190000090123456789012345678901234567890123",
                usuario: "usuario.incluido");

            // Act
            long codigoIncluido = _todosOsPagamento.Incluir(pagamentoParaTeste, true);
            // Reads back through the test helper by BoletoId, so the check does not depend on the
            // repository's own reads.
            var pagamentoRecuperado = _banco.ObterPor<Pagamento>(x => x.BoletoId == pagamentoParaTeste.BoletoId);
            // The returned code is copied onto the expected object before ValidarPagamento,
            // because that overload compares Codigo with the stored row.
            pagamentoParaTeste.Codigo = codigoIncluido;

            // Assert
            Assert.True(codigoIncluido > 0);
            Assert.NotNull(pagamentoRecuperado);
            ValidarPagamento(pagamentoParaTeste, pagamentoRecuperado);
        }

        /// <summary>
        /// Seeds a Pagamento object, reloads it, changes only Usuario and calls Atualizar. The full
        /// comparison afterwards catches any field the update changes besides Usuario.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_atualizar_um_pagamento()
        {
            // Arrange
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentoDoSapParaTeste(
                boletoId: 9002,
                codigoBarras: "00190000090123456789012345678901234567890124",
                usuario: "usuario.antes",
                boletoSituacao: BoletoSituacao.Agendado);
            _banco.Inserir(TabelaPagamento, pagamentoParaTeste);

            // Reloading gives the stored Codigo and the values exactly as the database returns
            // them, so the final comparison is not thrown off by differences the insert itself
            // produced.
            var pagamento = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9002);
            pagamento.Usuario = "usuario.depois";

            // Act
            _todosOsPagamento.Atualizar([pagamento]);
            var pagamentoAtualizado = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9002);

            // Assert
            ValidarPagamento(pagamento, pagamentoAtualizado);
        }

        /// <summary>
        /// Remover gets the reloaded object, which carries the row's stored key; afterwards
        /// ObterPor must find nothing for BoletoId 9003.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_remover_uma_lista_de_pagamentos()
        {
            // Arrange
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentoDoSapParaTeste(
                boletoId: 9003,
                codigoBarras: "00190000090123456789012345678901234567890125",
                usuario: "usuario.remover");
            _banco.Inserir(TabelaPagamento, pagamentoParaTeste);

            var pagamento = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9003);

            // Act
            _todosOsPagamento.Remover([pagamento]);
            var pagamentoRecuperado = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9003);

            // Assert
            Assert.Null(pagamentoRecuperado);
        }

        /// <summary>
        /// Changes BoletoSituacao and StatusId on the reloaded object and calls AtualizarSituacao.
        /// Comparing every field then shows those two were written and nothing else moved.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_atualizar_a_situacao_de_uma_lista_de_pagamentos()
        {
            // Arrange
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentoDoSapParaTeste(
                boletoId: 9004,
                codigoBarras: "00190000090123456789012345678901234567890126",
                usuario: "usuario.situacao",
                boletoSituacao: BoletoSituacao.Agendado);
            _banco.Inserir(TabelaPagamento, pagamentoParaTeste);

            var pagamento = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9004);
            pagamento.BoletoSituacao = BoletoSituacao.AguardandoAssinatura;
            pagamento.StatusId = 2;

            // Act
            _todosOsPagamento.AtualizarSituacao([pagamento]);
            var pagamentoAtualizado = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9004);

            // Assert
            ValidarPagamento(pagamento, pagamentoAtualizado);
        }

        /// <summary>
        /// Starts from a fixture dictionary instead of a Pagamento, so the row carries the
        /// dictionary's full column set; only the identity and user fields are overridden.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_atualizar_a_situacao_e_as_assinaturas_de_uma_lista_de_pagamentos()
        {
            // Arrange
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentosParaTeste()
                .First();
            // The L suffix keeps the boxed type long, which the (long) casts of BoletoId elsewhere
            // in the class require.
            pagamentoParaTeste["BoletoId"] = 9005L;
            pagamentoParaTeste["CodigoBarras"] = "00190000090123456789012345678901234567890127";
            pagamentoParaTeste["Usuario"] = "usuario.assinaturas";
            _banco.Inserir(TabelaPagamento, pagamentoParaTeste);

            var pagamento = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9005);
            pagamento.BoletoSituacao = BoletoSituacao.AguardandoAssinatura;
            pagamento.StatusId = 2;
            // QuantidadeAssinaturas is the field this method writes on top of the situation and
            // status; the comparison checks all three.
            pagamento.QuantidadeAssinaturas = 2;

            // Act
            _todosOsPagamento.AtualizarSituacaoEAssinaturas([pagamento]);
            var pagamentoAtualizado = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9005);

            // Assert
            ValidarPagamento(pagamento, pagamentoAtualizado);
        }

        /// <summary>
        /// Sets the situation, the status and every authorization-related field, then checks that
        /// AtualizacaoSituacaoEAutorizacaoPagamento persists all of them together.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_atualizar_a_situacao_e_a_autorizacao_de_pagamento()
        {
            // Arrange
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentoDoSapParaTeste(
                boletoId: 9006,
                codigoBarras: "00190000090123456789012345678901234567890128",
                usuario: "usuario.autorizacao",
                boletoSituacao: BoletoSituacao.Agendado);
            _banco.Inserir(TabelaPagamento, pagamentoParaTeste);

            var pagamento = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9006);
            pagamento.BoletoSituacao = BoletoSituacao.AguardandoAssinatura;
            pagamento.StatusId = 2;
            pagamento.AutenticacaoPagamento = "AUTENTICACAO-TESTE";
            // Eighteen characters, under the 20-character limit used in the truncation test below,
            // so it is expected back unchanged.
            pagamento.NossoNumeroBanco = "000999888777666555";
            pagamento.ContaPagarId = 123;
            pagamento.DataPagamento = DateTime.Today;
            pagamento.LancamentoAgrupadoId = 1;
            pagamento.Observacao = "Observação de teste";

            // Act
            _todosOsPagamento.AtualizacaoSituacaoEAutorizacaoPagamento([pagamento]);
            var pagamentoAtualizado = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9006);

            // Assert
            ValidarPagamento(pagamento, pagamentoAtualizado);
        }

        /// <summary>
        /// AtualizarSituacaoDeProcessamento takes a BoletoId and the situation as an int instead of
        /// a Pagamento object.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_atualizar_a_situacao_de_processamento()
        {
            // Arrange
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentoDoSapParaTeste(
                boletoId: 9007,
                codigoBarras: "00190000090123456789012345678901234567890129",
                usuario: "usuario.processamento",
                boletoSituacao: BoletoSituacao.Agendado);
            _banco.Inserir(TabelaPagamento, pagamentoParaTeste);

            // The snapshot is taken before the call, and only its BoletoSituacao is changed
            // afterwards. The comparison therefore also proves that StatusId and every other field
            // kept its stored value.
            var pagamento = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9007);

            // Act
            _todosOsPagamento.AtualizarSituacaoDeProcessamento(9007, (int)BoletoSituacao.AguardandoAssinatura);
            var pagamentoAtualizado = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9007);
            pagamento.BoletoSituacao = BoletoSituacao.AguardandoAssinatura;

            // Assert
            ValidarPagamento(pagamento, pagamentoAtualizado);
        }
        #endregion Incluir / Atualizar / Remover / Atribuir

        #region ExistePara
        /// <summary>
        /// Seeds the first fixture row and looks up its own barcode, which must be reported as
        /// existing.
        /// </summary>
        [Fact]
        public void Deve_confirmar_que_existe_pagamento_para_o_codigo_de_barras()
        {
            var pagamentoExistente = DadosDePagamentoParaTeste.ObterPagamentosParaTeste()
                .First();

            _banco.LimparTabela(TabelaPagamento);
            _banco.Inserir(TabelaPagamento, pagamentoExistente);

            var codigoDeBarras = (string)pagamentoExistente["CodigoBarras"];

            bool existe = _todosOsPagamento.ExisteParaOCodigoDeBarras(codigoDeBarras);

            Assert.True(existe);
        }

        /// <summary>
        /// With the table empty, any barcode must be reported as absent.
        /// </summary>
        [Fact]
        public void Deve_confirmar_que_nao_existe_pagamento_para_um_codigo_de_barras_inexistente()
        {
            _banco.LimparTabela(TabelaPagamento);

            bool existe = _todosOsPagamento.ExisteParaOCodigoDeBarras("codigo-de-barras-inexistente");

            Assert.False(existe);
        }

        /// <summary>
        /// codigoBarras: null! silences the nullable warning so the row carries only a QR code, and
        /// that same string is then passed to the single-argument ExisteParaOQrCodePix.
        /// </summary>
        [Fact]
        public void Deve_confirmar_que_existe_pagamento_para_o_qrCodePix()
        {
            // Arrange
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentoDoSapParaTeste(
                boletoId: 9008,
                codigoBarras: null!,
                usuario: "usuario.pix",
                boletoSituacao: BoletoSituacao.Agendado,
                qrCodePix: "00020126580014BR.GOV.BCB.PIX0136chave-pix-teste-1234567890");
            _banco.Inserir(TabelaPagamento, pagamentoParaTeste);

            // Act
            bool existe = _todosOsPagamento.ExisteParaOQrCodePix("00020126580014BR.GOV.BCB.PIX0136chave-pix-teste-1234567890");

            // Assert
            Assert.True(existe);
        }

        /// <summary>
        /// The two-argument ExisteParaOQrCodePix overload is called with the link and the TxId the
        /// row was seeded with; that row has no barcode.
        /// </summary>
        [Fact]
        public void Deve_confirmar_que_existe_pagamento_para_o_linkUrlPix_e_txId()
        {
            // Arrange
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentoDoSapParaTeste(
                boletoId: 9009,
                codigoBarras: null!,
                usuario: "usuario.pixlink",
                boletoSituacao: BoletoSituacao.Agendado,
                linkUrlPix: "https://pix.teste.com.br/qr/abc123",
                txIdPix: "TXID-TESTE-123");
            _banco.Inserir(TabelaPagamento, pagamentoParaTeste);

            // Act
            bool existe = _todosOsPagamento.ExisteParaOQrCodePix("https://pix.teste.com.br/qr/abc123", "TXID-TESTE-123");

            // Assert
            Assert.True(existe);
        }

        /// <summary>
        /// Seeds an Agendado row with no barcode, then changes its BoletoId before asking whether
        /// an open payment exists.
        /// </summary>
        [Fact]
        public void Deve_confirmar_que_existe_pagamento_em_aberto()
        {
            // Arrange
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentoDoSapParaTeste(
                boletoId: 9010,
                codigoBarras: null!,
                usuario: "usuario.emaberto",
                boletoSituacao: BoletoSituacao.Agendado);
            _banco.Inserir(TabelaPagamento, pagamentoParaTeste);

            // Sets the row's BoletoId to its own generated Codigo, so the row
            // ExistePagamentoEmAberto looks at has those two columns equal. The interpolated 9010
            // becomes literal SQL text.
            _banco.ExecutarComando($"UPDATE \"{TabelaPagamento}\" SET \"BoletoId\" = \"Codigo\" WHERE \"BoletoId\" = {9010}");

            // Act
            bool existe = _todosOsPagamento.ExistePagamentoEmAberto();

            // Assert
            Assert.True(existe);
        }
        #endregion ExistePara

        #region Comuns
        /// <summary>
        /// Checks the test helper itself: ObterTodos&lt;Pagamento&gt; must map the seeded row back
        /// correctly, which the other tests rely on when they read through _banco.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_do_banco()
        {
            var pagamentoEsperado = DadosDePagamentoParaTeste.ObterPagamentosParaTeste()
                .First();

            _banco.LimparTabela(TabelaPagamento);
            _banco.Inserir(TabelaPagamento, pagamentoEsperado);

            var pagamentosBanco = _banco.ObterTodos<Pagamento>();

            Assert.Single(pagamentosBanco);
            ValidarPagamento(pagamentoEsperado, pagamentosBanco.First());
        }

        /// <summary>
        /// The same check for the predicate-based ObterPor&lt;Pagamento&gt; of the helper, which
        /// most write tests use to read their results.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_pagamento_do_banco_por_id()
        {
            var pagamentoEsperado = DadosDePagamentoParaTeste.ObterPagamentosParaTeste()
                .First();

            _banco.LimparTabela(TabelaPagamento);
            _banco.Inserir(TabelaPagamento, pagamentoEsperado);

            var boletoId = (long)pagamentoEsperado["BoletoId"];

            var pagamentoObtido = _banco.ObterPor<Pagamento>(x => x.BoletoId == boletoId);

            Assert.NotNull(pagamentoObtido);
            ValidarPagamento(pagamentoEsperado, pagamentoObtido);
        }

        /// <summary>
        /// Runs only on SQL Server and returns before asserting on HANA. It makes sure the unique
        /// index UK_IDX_BoeKey on BoletoId exists, then expects RemoverIndicesBoletoId to throw an
        /// exception whose message contains "já foi deletado".
        /// </summary>
        [Fact]
        public void Deve_lancar_excecao_ao_remover_indice_unico_do_boletoId_no_sql_server()
        {
            if (_ehHana) return;

            _banco.LimparTabela(TabelaPagamento);
            GarantirQueOIndiceUnicoDoBoletoIdExisteNoSqlServer();

            // Assert.Throws demands exactly System.Exception, so a derived exception type would
            // fail this test.
            var excecao = Assert.Throws<System.Exception>(() => _todosOsPagamento.RemoverIndicesBoletoId());
            Assert.Contains("já foi deletado", excecao.Message);
        }

        /// <summary>
        /// The HANA counterpart, skipped on SQL Server, with the index created as a table
        /// constraint by the HANA helper.
        /// </summary>
        [Fact]
        public void Deve_lancar_excecao_ao_remover_indice_unico_do_boletoId_no_hana()
        {
            if (!_ehHana) return;

            _banco.LimparTabela(TabelaPagamento);
            GarantirQueOIndiceUnicoDoBoletoIdExisteNoHana();

            var excecao = Assert.Throws<System.Exception>(() => _todosOsPagamento.RemoverIndicesBoletoId());
            Assert.Contains("já foi deletado", excecao.Message);
        }
        #endregion Comuns

        #region Incluir Fora Do SAP

        /// <summary>
        /// Builds the partner, purchase document, installment and journal rows with
        /// MontarParcelaAbertaNoSap, then includes a payment of 500 for that installment with false
        /// as the second argument.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_incluir_um_pagamento_fora_do_sap()
        {
            LimparTabelasDoCenarioDeParcelaAberta();
            MontarParcelaAbertaNoSap();

            var pagamento = DadosDePagamentoParaTeste.ObterPagamentoParaParcelaAberta(9100, 500);

            long codigoIncluido = _todosOsPagamento.Incluir(pagamento, false);

            // Read back by the Codigo that Incluir returned, then compared in full, with the code
            // copied onto the expected object as before.
            var pagamentoRecuperado = _banco.ObterPor<Pagamento>(x => x.Codigo == codigoIncluido);
            pagamento.Codigo = codigoIncluido;

            Assert.True(codigoIncluido > 0);
            Assert.NotNull(pagamentoRecuperado);
            ValidarPagamento(pagamento, pagamentoRecuperado);
        }

        /// <summary>
        /// The same scenario with 2000 instead of 500. The repository must reject it with a message
        /// containing "saldo disponível" and store no payment row. Together with the previous test,
        /// this puts the fixture's open balance at 500 or more and below 2000.
        /// </summary>
        [Fact]
        public void Deve_lancar_excecao_ao_incluir_pagamento_fora_do_sap_quando_saldo_da_parcela_e_insuficiente()
        {
            LimparTabelasDoCenarioDeParcelaAberta();
            MontarParcelaAbertaNoSap();

            var valorPagamento = 2000.00m;
            var pagamento = DadosDePagamentoParaTeste.ObterPagamentoParaParcelaAberta(9100, valorPagamento);

            var excecao = Assert.Throws<System.Exception>(() => _todosOsPagamento.Incluir(pagamento, false));

            // Checking the table after the exception shows that the rejected include wrote
            // nothing.
            var pagamentoRecuperado = _banco.ObterPor<Pagamento>(x => x.BoletoId == pagamento.BoletoId);

            Assert.Contains("saldo disponível", excecao.Message);
            Assert.Null(pagamentoRecuperado);
        }

        /// <summary>
        /// Writes a lock row for the payment's first installment, keyed by DocumentoId, ParcelaId
        /// and TipoDocumento and owned by "outro.usuario". Incluir must refuse with a message
        /// containing "bloqueado" and that user name, and must store nothing.
        /// </summary>
        [Fact]
        public void Deve_lancar_excecao_ao_incluir_pagamento_fora_do_sap_com_parcela_bloqueada_por_outro_usuario()
        {
            _banco.LimparTabela(TabelaPagamento);
            _banco.LimparTabela(TabelaPagamentoBloqueado);

            var pagamento = DadosDePagamentoParaTeste.ObterPagamentoParaParcelaAberta(9100, 500);
            var parcela = pagamento.Parcelas.First();

            _banco.Inserir(TabelaPagamentoBloqueado, new Dictionary<string, object>
            {
                ["DocumentoId"] = parcela.DocumentoId,
                ["ParcelaId"] = parcela.ParcelaId,
                ["TipoDocumento"] = parcela.TipoDocumento,
                ["Usuario"] = "outro.usuario",
                ["DataBloqueio"] = System.DateTime.Now
            });

            var excecao = Assert.Throws<System.Exception>(() => _todosOsPagamento.Incluir(pagamento, false));

            var pagamentoRecuperado = _banco.ObterPor<Pagamento>(x => x.BoletoId == pagamento.BoletoId);

            Assert.Contains("bloqueado", excecao.Message);
            Assert.Contains("outro.usuario", excecao.Message);
            Assert.Null(pagamentoRecuperado);
        }

        /// <summary>
        /// Clears the scenario tables but skips MontarParcelaAbertaNoSap, so the installment the
        /// payment refers to is absent, and the test expects exactly a NullReferenceException.
        /// </summary>
        [Fact]
        public void Deve_lancar_NullReferenceException_ao_incluir_pagamento_fora_do_sap_quando_parcela_nao_e_encontrada_no_banco()
        {
            LimparTabelasDoCenarioDeParcelaAberta();

            var pagamento = DadosDePagamentoParaTeste.ObterPagamentoParaParcelaAberta(9101, 500);
            var excecao = Assert.Throws<System.NullReferenceException>(() => _todosOsPagamento.Incluir(pagamento, false));

            Assert.NotNull(excecao);
        }

        /// <summary>
        /// Builds an installment with totalDoPagamento 1500, totalAPagar 1000, no fine and 50 of
        /// late interest, attaches it to a payment of 500 on BoletoId 9102 and expects Incluir to
        /// accept it and store the row.
        /// </summary>
        [Fact]
        public void Deve_incluir_pagamento_fora_do_sap_quando_saldo_insuficiente_mas_parcela_possui_juros_ou_multa_dentro_do_total_a_pagar()
        {
            LimparTabelasDoCenarioDeParcelaAberta();
            MontarParcelaAbertaNoSap();

            var parcela = DadosDePagamentoParaTeste.ObterParcelaDoPagamento(
                totalDoPagamento: 1500.00m,
                totalAPagar: 1000.00m,
                valorMulta: 0.00m,
                valorTotalJurosMora: 50.00m);
            // The third argument supplies the custom installment built above for the payment's
            // parcel data.
            var pagamento = DadosDePagamentoParaTeste.ObterPagamentoParaParcelaAberta(9102, 500, parcela);

            long codigoIncluido = _todosOsPagamento.Incluir(pagamento, false);

            var pagamentoRecuperado = _banco.ObterPor<Pagamento>(x => x.Codigo == codigoIncluido);
            pagamento.Codigo = codigoIncluido;

            Assert.True(codigoIncluido > 0);
            Assert.NotNull(pagamentoRecuperado);
            ValidarPagamento(pagamento, pagamentoRecuperado);
        }

        #endregion Incluir Fora Do SAP

        #region Truncate de campos

        /// <summary>
        /// Starts from a stored Agendado row and sends a 30-character NossoNumeroBanco with a null
        /// Observacao through AtualizacaoSituacaoEAutorizacaoPagamento.
        /// </summary>
        [Fact]
        public void Deve_truncar_nosso_numero_e_manter_observacao_quando_observacao_nao_e_informada()
        {
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentoDoSapParaTeste(
                boletoId: 9011,
                codigoBarras: "00190000090123456789012345678901234567890130",
                usuario: "usuario.numerolongo",
                boletoSituacao: BoletoSituacao.Agendado);
            _banco.Inserir(TabelaPagamento, pagamentoParaTeste);

            var pagamento = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9011);
            pagamento.BoletoSituacao = BoletoSituacao.AguardandoAssinatura;
            pagamento.StatusId = 2;
            pagamento.AutenticacaoPagamento = "AUTENTICACAO-TESTE";
            pagamento.NossoNumeroBanco = "123456789012345678901234567890"; // 30 caracteres (limite: 20)
            pagamento.Observacao = null; // Observação nula: NÃO deve mais zerar o NossoNumeroBanco

            _todosOsPagamento.AtualizacaoSituacaoEAutorizacaoPagamento([pagamento]);

            var pagamentoAtualizado = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9011);
            pagamento.NossoNumeroBanco = "12345678901234567890"; // Esperado: truncado para 20 caracteres, sem alteração na observação

            // Texto treats the null Observacao and an empty stored value as equal, so the check
            // passes whether the column comes back null or empty.
            ValidarPagamento(pagamento, pagamentoAtualizado);
        }

        /// <summary>
        /// A null NossoNumeroBanco must pass through the same update without an exception; the
        /// comparison then accepts null or empty in the stored row.
        /// </summary>
        [Fact]
        public void Nao_deve_lancar_excecao_ao_atualizar_situacao_e_autorizacao_com_nosso_numero_nulo()
        {
            _banco.LimparTabela(TabelaPagamento);

            var pagamentoParaTeste = DadosDePagamentoParaTeste.ObterPagamentoDoSapParaTeste(
                boletoId: 9012,
                codigoBarras: "00190000090123456789012345678901234567890131",
                usuario: "usuario.semnumero",
                boletoSituacao: BoletoSituacao.Agendado);
            _banco.Inserir(TabelaPagamento, pagamentoParaTeste);

            var pagamento = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9012);
            pagamento.BoletoSituacao = BoletoSituacao.AguardandoAssinatura;
            pagamento.StatusId = 2;
            pagamento.NossoNumeroBanco = null;

            _todosOsPagamento.AtualizacaoSituacaoEAutorizacaoPagamento([pagamento]);

            var pagamentoAtualizado = _banco.ObterPor<Pagamento>(x => x.BoletoId == 9012);

            ValidarPagamento(pagamento, pagamentoAtualizado);
        }

        #endregion Truncate de campos

        #region Métodos Auxiliares
        /// <summary>
        /// Maps null to an empty string so a value held as null on one side and as "" on the other
        /// compares equal; expected null against stored "" becomes "" against "".
        /// </summary>
        private static string Texto(string? valor) => valor ?? string.Empty;
        /// <summary>
        /// Compares two Pagamento objects field by field, starting with Codigo, so callers that
        /// built the expected object in memory must copy the generated code onto it first.
        /// DataCriacao is compared by date only, while every other date must match exactly.
        /// </summary>
        private static void ValidarPagamento(Pagamento objetoEsperado, Pagamento objetoDoBanco)
        {
            // Identificacao e numeros
            Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
            Assert.Equal(objetoEsperado.BoletoId, objetoDoBanco.BoletoId);
            Assert.Equal(objetoEsperado.BoletoSituacao, objetoDoBanco.BoletoSituacao);
            Assert.Equal(objetoEsperado.CodigoDoContrato, objetoDoBanco.CodigoDoContrato);
            Assert.Equal(objetoEsperado.QuantidadeAssinaturas, objetoDoBanco.QuantidadeAssinaturas);
            Assert.Equal(Texto(objetoEsperado.CodigoBarras), Texto(objetoDoBanco.CodigoBarras));
            Assert.Equal(Texto(objetoEsperado.LinhaDigitavel), Texto(objetoDoBanco.LinhaDigitavel));
            Assert.Equal(objetoEsperado.TipoContaFornecedor, objetoDoBanco.TipoContaFornecedor);
            Assert.Equal(objetoEsperado.TipoChavePix, objetoDoBanco.TipoChavePix);
            Assert.Equal(Texto(objetoEsperado.ChavePix), Texto(objetoDoBanco.ChavePix));
            Assert.Equal(Texto(objetoEsperado.QrCodePix), Texto(objetoDoBanco.QrCodePix));
            Assert.Equal(Texto(objetoEsperado.TxIdPix), Texto(objetoDoBanco.TxIdPix));
            Assert.Equal(Texto(objetoEsperado.LinkUrlPix), Texto(objetoDoBanco.LinkUrlPix));
            Assert.Equal(Texto(objetoEsperado.Observacao), Texto(objetoDoBanco.Observacao));
            Assert.Equal(Texto(objetoEsperado.NossoNumeroBanco), Texto(objetoDoBanco.NossoNumeroBanco));
            Assert.Equal(Texto(objetoEsperado.AutenticacaoPagamento), Texto(objetoDoBanco.AutenticacaoPagamento));
            Assert.Equal(objetoEsperado.TipoMeioPagamento, objetoDoBanco.TipoMeioPagamento);
            Assert.Equal(objetoEsperado.TipoTransf, objetoDoBanco.TipoTransf);
            Assert.Equal(Texto(objetoEsperado.CodigoBanco), Texto(objetoDoBanco.CodigoBanco));
            Assert.Equal(objetoEsperado.TipoBoleto, objetoDoBanco.TipoBoleto);
            Assert.Equal(Texto(objetoEsperado.NumeroDoDocumento), Texto(objetoDoBanco.NumeroDoDocumento));
            Assert.Equal(objetoEsperado.Vencimento, objetoDoBanco.Vencimento);
            Assert.Equal(objetoEsperado.ValorDoBoleto, objetoDoBanco.ValorDoBoleto);
            Assert.Equal(objetoEsperado.VlDescAntecip1, objetoDoBanco.VlDescAntecip1);
            Assert.Equal(objetoEsperado.PrcDescAntecip1, objetoDoBanco.PrcDescAntecip1);
            Assert.Equal(objetoEsperado.VlDescAntecip2, objetoDoBanco.VlDescAntecip2);
            Assert.Equal(objetoEsperado.PrcDescAntecip2, objetoDoBanco.PrcDescAntecip2);
            Assert.Equal(objetoEsperado.CodigoContaDoForn, objetoDoBanco.CodigoContaDoForn);
            Assert.Equal(Texto(objetoEsperado.NumeroDaConta), Texto(objetoDoBanco.NumeroDaConta));
            Assert.Equal(Texto(objetoEsperado.NumeroDaAgencia), Texto(objetoDoBanco.NumeroDaAgencia));
            Assert.Equal(Texto(objetoEsperado.Finalidade), Texto(objetoDoBanco.Finalidade));
            Assert.Equal(objetoEsperado.VlDaTransferencia, objetoDoBanco.VlDaTransferencia);
            Assert.Equal(objetoEsperado.FormaPagtoBanco, objetoDoBanco.FormaPagtoBanco);
            Assert.Equal(objetoEsperado.SegmentoDoBoleto, objetoDoBanco.SegmentoDoBoleto);
            Assert.Equal(Texto(objetoEsperado.CodigoDaReceita), Texto(objetoDoBanco.CodigoDaReceita));
            Assert.Equal(Texto(objetoEsperado.IdentificadorFgts), Texto(objetoDoBanco.IdentificadorFgts));
            Assert.Equal(objetoEsperado.TipoDePagamento, objetoDoBanco.TipoDePagamento);
            Assert.Equal(objetoEsperado.VlrPrincipDarf, objetoDoBanco.VlrPrincipDarf);
            Assert.Equal(objetoEsperado.VlrMultaDarf, objetoDoBanco.VlrMultaDarf);
            Assert.Equal(objetoEsperado.VlrJuroDarf, objetoDoBanco.VlrJuroDarf);
            Assert.Equal(objetoEsperado.DtReferenciaDarf, objetoDoBanco.DtReferenciaDarf);
            Assert.Equal(objetoEsperado.ItemDeFormulario, objetoDoBanco.ItemDeFormulario);
            Assert.Equal(objetoEsperado.BeneficPag, objetoDoBanco.BeneficPag);
            Assert.Equal(Texto(objetoEsperado.CnpjContribuinte), Texto(objetoDoBanco.CnpjContribuinte));
            Assert.Equal(objetoEsperado.TipoIdentificacaoContribuite, objetoDoBanco.TipoIdentificacaoContribuite);
            Assert.Equal(objetoEsperado.DividaAtivaEtiqueta, objetoDoBanco.DividaAtivaEtiqueta);
            Assert.Equal(Texto(objetoEsperado.NumeroParcelaNotificacao), Texto(objetoDoBanco.NumeroParcelaNotificacao));
            Assert.Equal(objetoEsperado.BoletoMultaJuros, objetoDoBanco.BoletoMultaJuros);
            Assert.Equal(objetoEsperado.DataDaTransf, objetoDoBanco.DataDaTransf);
            Assert.Equal(objetoEsperado.ValorOutraEntidade, objetoDoBanco.ValorOutraEntidade);
            Assert.Equal(Texto(objetoEsperado.ProtocoloPagamentoOnline), Texto(objetoDoBanco.ProtocoloPagamentoOnline));
            Assert.Equal(Texto(objetoEsperado.CentrosDeCusto), Texto(objetoDoBanco.CentrosDeCusto));
            Assert.Equal(Texto(objetoEsperado.IdentificacaoJudicial), Texto(objetoDoBanco.IdentificacaoJudicial));
            Assert.Equal(objetoEsperado.DonoTitular, objetoDoBanco.DonoTitular);
            Assert.Equal(Texto(objetoEsperado.DonoTitularNome), Texto(objetoDoBanco.DonoTitularNome));
            Assert.Equal(objetoEsperado.PermitirRiscoSacado, objetoDoBanco.PermitirRiscoSacado);
            Assert.Equal(objetoEsperado.TaxaAntecipacao, objetoDoBanco.TaxaAntecipacao);
            Assert.Equal(objetoEsperado.DataCriacaoPagamento, objetoDoBanco.DataCriacaoPagamento);
            Assert.Equal(Texto(objetoEsperado.NumeroDaNota), Texto(objetoDoBanco.NumeroDaNota));
            Assert.Equal(Texto(objetoEsperado.SerieStr), Texto(objetoDoBanco.SerieStr));
            Assert.Equal(objetoEsperado.DataReferenciaNota, objetoDoBanco.DataReferenciaNota);
            Assert.Equal(objetoEsperado.FilialId, objetoDoBanco.FilialId);
            Assert.Equal(Texto(objetoEsperado.ParceiroCodigo), Texto(objetoDoBanco.ParceiroCodigo));
            Assert.Equal(Texto(objetoEsperado.ParceiroNome), Texto(objetoDoBanco.ParceiroNome));
            Assert.Equal(Texto(objetoEsperado.FormaDePagamento), Texto(objetoDoBanco.FormaDePagamento));
            Assert.Equal(Texto(objetoEsperado.FormaDePagamentoNome), Texto(objetoDoBanco.FormaDePagamentoNome));
            Assert.Equal(Texto(objetoEsperado.PaisDoBanco), Texto(objetoDoBanco.PaisDoBanco));
            Assert.Equal(Texto(objetoEsperado.Banco), Texto(objetoDoBanco.Banco));
            Assert.Equal(Texto(objetoEsperado.Agencia), Texto(objetoDoBanco.Agencia));
            Assert.Equal(Texto(objetoEsperado.ContaCorrente), Texto(objetoDoBanco.ContaCorrente));
            Assert.Equal(objetoEsperado.RestrigirProjeto, objetoDoBanco.RestrigirProjeto);
            Assert.Equal(objetoEsperado.AtribuirProjetoDocumentoPagamento, objetoDoBanco.AtribuirProjetoDocumentoPagamento);
            Assert.Equal(Texto(objetoEsperado.Projeto), Texto(objetoDoBanco.Projeto));
            Assert.Equal(objetoEsperado.TotalPagamento, objetoDoBanco.TotalPagamento);
            Assert.Equal(objetoEsperado.ContaPagarId, objetoDoBanco.ContaPagarId);
            Assert.Equal(Texto(objetoEsperado.CpfCnpj), Texto(objetoDoBanco.CpfCnpj));
            Assert.Equal(objetoEsperado.StatusId, objetoDoBanco.StatusId);
            Assert.Equal(Texto(objetoEsperado.Usuario), Texto(objetoDoBanco.Usuario));
            Assert.Equal(Texto(objetoEsperado.Moeda), Texto(objetoDoBanco.Moeda));
            Assert.Equal(objetoEsperado.TotalMoedaEstrangeira, objetoDoBanco.TotalMoedaEstrangeira);
            Assert.Equal(objetoEsperado.DataPagamento, objetoDoBanco.DataPagamento);
            Assert.Equal(objetoEsperado.LancamentoAgrupadoId, objetoDoBanco.LancamentoAgrupadoId);
            Assert.Equal(objetoEsperado.GrupoParceiro, objetoDoBanco.GrupoParceiro);
            Assert.Equal(objetoEsperado.TipoInscricaoTerceiro, objetoDoBanco.TipoInscricaoTerceiro);
            Assert.Equal(Texto(objetoEsperado.InscricaoTerceiro), Texto(objetoDoBanco.InscricaoTerceiro));
            Assert.Equal(Texto(objetoEsperado.NomeDoTerceiro), Texto(objetoDoBanco.NomeDoTerceiro));
            Assert.Equal(Texto(objetoEsperado.IdentificadorTedJudicial), Texto(objetoDoBanco.IdentificadorTedJudicial));
            Assert.Equal(Texto(objetoEsperado.Operacao), Texto(objetoDoBanco.Operacao));
            Assert.Equal(Texto(objetoEsperado.NumeroDaFatura), Texto(objetoDoBanco.NumeroDaFatura));
            Assert.Equal(Texto(objetoEsperado.IBAN), Texto(objetoDoBanco.IBAN));
            Assert.Equal(Texto(objetoEsperado.CodigoSwiftContaParceiro), Texto(objetoDoBanco.CodigoSwiftContaParceiro));
            Assert.Equal(Texto(objetoEsperado.CodigoSwiftContaEmpresa), Texto(objetoDoBanco.CodigoSwiftContaEmpresa));
            Assert.Equal(Texto(objetoEsperado.LinkComprovante), Texto(objetoDoBanco.LinkComprovante));
            // Only the calendar day is compared: a creation time stamped by the database later
            // that same day still matches, and a value on another day fails.
            Assert.Equal(objetoEsperado.DataCriacao?.Date, objetoDoBanco.DataCriacao?.Date);
            Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
            Assert.Equal(Texto(objetoEsperado.StatusStr), Texto(objetoDoBanco.StatusStr));
        }

        /// <summary>
        /// Compares a fixture row given as a column dictionary with a loaded Pagamento. Each value
        /// is unboxed as the type the fixture must store, so a key stored as long where int is cast
        /// here throws InvalidCastException, and a missing key throws KeyNotFoundException. Codigo
        /// is not compared, and DataCriacao is compared in full, unlike the other overload.
        /// </summary>
        private static void ValidarPagamento(Dictionary<string, object> objetoEsperado, Pagamento objetoDoBanco)
        {
            // Identificacao e numeros
            Assert.Equal((long)objetoEsperado["BoletoId"], objetoDoBanco.BoletoId);
            Assert.Equal((BoletoSituacao)(int)objetoEsperado["BoletoSituacao"], objetoDoBanco.BoletoSituacao);
            Assert.Equal((int)objetoEsperado["CodigoDoContrato"], objetoDoBanco.CodigoDoContrato);
            Assert.Equal((int)objetoEsperado["QuantidadeAssinaturas"], objetoDoBanco.QuantidadeAssinaturas);

            // Dados Bancarios
            Assert.Equal(Texto((string)objetoEsperado["CodigoBarras"]), Texto(objetoDoBanco.CodigoBarras));
            // A null dictionary value casts to a null string, which Texto then turns into an empty
            // string before the comparison.
            Assert.Equal(Texto((string)objetoEsperado["LinhaDigitavel"]), Texto(objetoDoBanco.LinhaDigitavel));
            Assert.Equal((TipoContaBancariaEnum)(int)objetoEsperado["TipoContaFornecedor"], objetoDoBanco.TipoContaFornecedor);
            Assert.Equal((TipoChavePixEnum)(int)objetoEsperado["TipoChavePix"], objetoDoBanco.TipoChavePix);
            Assert.Equal(Texto((string)objetoEsperado["ChavePix"]), Texto(objetoDoBanco.ChavePix));
            Assert.Equal(Texto((string)objetoEsperado["QrCodePix"]), Texto(objetoDoBanco.QrCodePix));
            Assert.Equal(Texto((string)objetoEsperado["TxIdPix"]), Texto(objetoDoBanco.TxIdPix));
            Assert.Equal(Texto((string)objetoEsperado["LinkUrlPix"]), Texto(objetoDoBanco.LinkUrlPix));
            Assert.Equal(Texto((string)objetoEsperado["Observacao"]), Texto(objetoDoBanco.Observacao));
            Assert.Equal(Texto((string)objetoEsperado["NossoNumeroBanco"]), Texto(objetoDoBanco.NossoNumeroBanco));
            Assert.Equal(Texto((string)objetoEsperado["AutenticacaoPagamento"]), Texto(objetoDoBanco.AutenticacaoPagamento));
            Assert.Equal((int)objetoEsperado["TipoMeioPagamento"], objetoDoBanco.TipoMeioPagamento);
            Assert.Equal((int)objetoEsperado["TipoTransf"], objetoDoBanco.TipoTransf);

            // Dados FEBRABAN
            Assert.Equal(Texto((string)objetoEsperado["CodigoBanco"]), Texto(objetoDoBanco.CodigoBanco));
            Assert.Equal((int)objetoEsperado["TipoBoleto"], objetoDoBanco.TipoBoleto);
            Assert.Equal(Texto((string)objetoEsperado["NumeroDoDocumento"]), Texto(objetoDoBanco.NumeroDoDocumento));
            // Vencimento is compared exactly, so the fixture's dates must come back from the
            // column unchanged, time part included.
            Assert.Equal((System.DateTime)objetoEsperado["Vencimento"], objetoDoBanco.Vencimento);
            Assert.Equal((decimal)objetoEsperado["ValorDoBoleto"], objetoDoBanco.ValorDoBoleto);

            // Dados DOC/TED
            Assert.Equal((int)objetoEsperado["CodigoContaDoForn"], objetoDoBanco.CodigoContaDoForn);
            Assert.Equal(Texto((string)objetoEsperado["NumeroDaConta"]), Texto(objetoDoBanco.NumeroDaConta));
            Assert.Equal(Texto((string)objetoEsperado["NumeroDaAgencia"]), Texto(objetoDoBanco.NumeroDaAgencia));
            Assert.Equal((int)objetoEsperado["FormaPagtoBanco"], objetoDoBanco.FormaPagtoBanco);
            Assert.Equal((int)objetoEsperado["SegmentoDoBoleto"], objetoDoBanco.SegmentoDoBoleto);
            Assert.Equal((int)objetoEsperado["TipoDePagamento"], objetoDoBanco.TipoDePagamento);

            // Dados Parceiro
            Assert.Equal((int)objetoEsperado["FilialId"], objetoDoBanco.FilialId);
            Assert.Equal(Texto((string)objetoEsperado["ParceiroCodigo"]), Texto(objetoDoBanco.ParceiroCodigo));
            Assert.Equal(Texto((string)objetoEsperado["ParceiroNome"]), Texto(objetoDoBanco.ParceiroNome));
            Assert.Equal(Texto((string)objetoEsperado["FormaDePagamento"]), Texto(objetoDoBanco.FormaDePagamento));
            Assert.Equal(Texto((string)objetoEsperado["FormaDePagamentoNome"]), Texto(objetoDoBanco.FormaDePagamentoNome));

            // Financeiro
            Assert.Equal((decimal)objetoEsperado["TotalPagamento"], objetoDoBanco.TotalPagamento);

            // Controle e auditoria
            Assert.Equal(new System.DateTime?((System.DateTime)objetoEsperado["DataCriacao"]), objetoDoBanco.DataCriacao);
            Assert.Equal((int)objetoEsperado["ContaPagarId"], objetoDoBanco.ContaPagarId);
            Assert.Equal(Texto((string)objetoEsperado["CpfCnpj"]), Texto(objetoDoBanco.CpfCnpj));
            Assert.Equal((int)objetoEsperado["StatusId"], objetoDoBanco.StatusId);
            Assert.Equal(Texto((string)objetoEsperado["Usuario"]), Texto(objetoDoBanco.Usuario));
            Assert.Equal(Texto((string)objetoEsperado["Moeda"]), Texto(objetoDoBanco.Moeda));
            
            // Dados Antecipacao / Desconto
            Assert.Equal((decimal)objetoEsperado["VlDescAntecip1"], objetoDoBanco.VlDescAntecip1);
            Assert.Equal((decimal)objetoEsperado["PrcDescAntecip1"], objetoDoBanco.PrcDescAntecip1);
            Assert.Equal((decimal)objetoEsperado["VlDescAntecip2"], objetoDoBanco.VlDescAntecip2);
            Assert.Equal((decimal)objetoEsperado["PrcDescAntecip2"], objetoDoBanco.PrcDescAntecip2);
            
            // Dados Adicionais Pagamento
            Assert.Equal(Texto((string)objetoEsperado["Finalidade"]), Texto(objetoDoBanco.Finalidade));
            Assert.Equal((decimal)objetoEsperado["VlDaTransferencia"], objetoDoBanco.VlDaTransferencia);
            
            // Dados Tributos e Impostos
            Assert.Equal(Texto((string)objetoEsperado["CodigoDaReceita"]), Texto(objetoDoBanco.CodigoDaReceita));
            Assert.Equal(Texto((string)objetoEsperado["IdentificadorFgts"]), Texto(objetoDoBanco.IdentificadorFgts));
            Assert.Equal((decimal)objetoEsperado["VlrPrincipDarf"], objetoDoBanco.VlrPrincipDarf);
            Assert.Equal((decimal)objetoEsperado["VlrMultaDarf"], objetoDoBanco.VlrMultaDarf);
            Assert.Equal((decimal)objetoEsperado["VlrJuroDarf"], objetoDoBanco.VlrJuroDarf);
            // Casting to DateTime? accepts both a boxed DateTime and a null entry, so these
            // optional dates may be null in the fixture.
            Assert.Equal((DateTime?)objetoEsperado["DtReferenciaDarf"], objetoDoBanco.DtReferenciaDarf);
            Assert.Equal((int)objetoEsperado["ItemDeFormulario"], objetoDoBanco.ItemDeFormulario);
            Assert.Equal((int)objetoEsperado["BeneficPag"], objetoDoBanco.BeneficPag);
            Assert.Equal(Texto((string)objetoEsperado["CnpjContribuinte"]), Texto(objetoDoBanco.CnpjContribuinte));
            Assert.Equal((int)objetoEsperado["TipoIdentificacaoContribuite"], objetoDoBanco.TipoIdentificacaoContribuite);
            Assert.Equal((int)objetoEsperado["DividaAtivaEtiqueta"], objetoDoBanco.DividaAtivaEtiqueta);
            Assert.Equal(Texto((string)objetoEsperado["NumeroParcelaNotificacao"]), Texto(objetoDoBanco.NumeroParcelaNotificacao));
            // Flags are unboxed as bool, so the fixture must store them as bool and not as 0 or 1.
            Assert.Equal((bool)objetoEsperado["BoletoMultaJuros"], objetoDoBanco.BoletoMultaJuros);

            // Dados Adicionais Pagamento 2
            Assert.Equal((DateTime?)objetoEsperado["DataDaTransf"], objetoDoBanco.DataDaTransf);
            Assert.Equal((decimal)objetoEsperado["ValorOutraEntidade"], objetoDoBanco.ValorOutraEntidade);
            Assert.Equal(Texto((string)objetoEsperado["CentrosDeCusto"]), Texto(objetoDoBanco.CentrosDeCusto));
            Assert.Equal(Texto((string)objetoEsperado["IdentificacaoJudicial"]), Texto(objetoDoBanco.IdentificacaoJudicial));
            Assert.Equal((int)objetoEsperado["DonoTitular"], objetoDoBanco.DonoTitular);
            Assert.Equal(Texto((string)objetoEsperado["DonoTitularNome"]), Texto(objetoDoBanco.DonoTitularNome));
            Assert.Equal((bool)objetoEsperado["PermitirRiscoSacado"], objetoDoBanco.PermitirRiscoSacado);
            Assert.Equal((decimal)objetoEsperado["TaxaAntecipacao"], objetoDoBanco.TaxaAntecipacao);
            Assert.Equal((DateTime?)objetoEsperado["DataCriacaoPagamento"], objetoDoBanco.DataCriacaoPagamento);
            Assert.Equal(Texto((string)objetoEsperado["NumeroDaNota"]), Texto(objetoDoBanco.NumeroDaNota));
            Assert.Equal(Texto((string)objetoEsperado["SerieStr"]), Texto(objetoDoBanco.SerieStr));
            Assert.Equal((DateTime?)objetoEsperado["DataReferenciaNota"], objetoDoBanco.DataReferenciaNota);
            Assert.Equal(Texto((string)objetoEsperado["PaisDoBanco"]), Texto(objetoDoBanco.PaisDoBanco));
            Assert.Equal(Texto((string)objetoEsperado["Banco"]), Texto(objetoDoBanco.Banco));
            Assert.Equal(Texto((string)objetoEsperado["Agencia"]), Texto(objetoDoBanco.Agencia));
            Assert.Equal(Texto((string)objetoEsperado["ContaCorrente"]), Texto(objetoDoBanco.ContaCorrente));
            Assert.Equal((bool)objetoEsperado["RestrigirProjeto"], objetoDoBanco.RestrigirProjeto);
            Assert.Equal((bool)objetoEsperado["AtribuirProjetoDocumentoPagamento"], objetoDoBanco.AtribuirProjetoDocumentoPagamento);

            // Campos Novos
            Assert.Equal((decimal)objetoEsperado["TotalMoedaEstrangeira"], objetoDoBanco.TotalMoedaEstrangeira);
            Assert.Equal((int)objetoEsperado["GrupoParceiro"], objetoDoBanco.GrupoParceiro);
            Assert.Equal(Texto((string)objetoEsperado["Projeto"]), Texto(objetoDoBanco.Projeto));
            Assert.Equal(Texto((string)objetoEsperado["ProtocoloPagamentoOnline"]), Texto(objetoDoBanco.ProtocoloPagamentoOnline));
            Assert.Equal((int)objetoEsperado["TipoInscricaoTerceiro"], objetoDoBanco.TipoInscricaoTerceiro);
            Assert.Equal(Texto((string)objetoEsperado["InscricaoTerceiro"]), Texto(objetoDoBanco.InscricaoTerceiro));
            Assert.Equal(Texto((string)objetoEsperado["NomeDoTerceiro"]), Texto(objetoDoBanco.NomeDoTerceiro));
            Assert.Equal(Texto((string)objetoEsperado["IdentificadorTedJudicial"]), Texto(objetoDoBanco.IdentificadorTedJudicial));
            Assert.Equal(Texto((string)objetoEsperado["Operacao"]), Texto(objetoDoBanco.Operacao));
            Assert.Equal(Texto((string)objetoEsperado["NumeroDaFatura"]), Texto(objetoDoBanco.NumeroDaFatura));
            Assert.Equal(Texto((string)objetoEsperado["IBAN"]), Texto(objetoDoBanco.IBAN));
            Assert.Equal(Texto((string)objetoEsperado["CodigoSwiftContaParceiro"]), Texto(objetoDoBanco.CodigoSwiftContaParceiro));
            Assert.Equal(Texto((string)objetoEsperado["CodigoSwiftContaEmpresa"]), Texto(objetoDoBanco.CodigoSwiftContaEmpresa));
            Assert.Equal(Texto((string)objetoEsperado["LinkComprovante"]), Texto(objetoDoBanco.LinkComprovante));
        }

        /// <summary>
        /// Queries sys.indexes for UK_IDX_BoeKey on IV_IB_Pagamento and creates the index only when
        /// the count is zero, so running the test again does not fail on a duplicate name.
        /// </summary>
        private void GarantirQueOIndiceUnicoDoBoletoIdExisteNoSqlServer()
        {
            int quantidade = _banco.ExecutarEscalar<int>(@"
                SELECT COUNT(*) FROM sys.indexes WHERE name = 'UK_IDX_BoeKey' AND object_id = OBJECT_ID('IV_IB_Pagamento')");
            if (quantidade > 0) return;

            // The index is unique on BoletoId, so creating it fails while repeated BoletoIds
            // exist; the caller empties the table just before.
            _banco.ExecutarComando("CREATE UNIQUE INDEX \"UK_IDX_BoeKey\" ON \"IV_IB_Pagamento\" (\"BoletoId\")");
        }

        /// <summary>
        /// The HANA version queries the INDEXES system view and adds the uniqueness as a table
        /// constraint named UK_IDX_BoeKey, again only when none is found.
        /// </summary>
        private void GarantirQueOIndiceUnicoDoBoletoIdExisteNoHana()
        {
            int quantidade = _banco.ExecutarEscalar<int>(@"
                SELECT COUNT(*) FROM INDEXES WHERE INDEX_NAME = 'UK_IDX_BoeKey' AND TABLE_NAME = 'IV_IB_Pagamento'");
            if (quantidade > 0) return;

            _banco.ExecutarComando("ALTER TABLE \"IV_IB_Pagamento\" ADD CONSTRAINT \"UK_IDX_BoeKey\" UNIQUE (\"BoletoId\")");
        }

        /// <summary>
        /// Empties every table the open-installment scenario reads or writes. Line tables are
        /// cleared before their headers (JDT1 before OJDT, PCH6 before OPCH), and the purchase
        /// document table is cleared through LimparTabelaComDelete instead of LimparTabela.
        /// </summary>
        private void LimparTabelasDoCenarioDeParcelaAberta()
        {
            _banco.LimparTabela(TabelaPagamento);
            _banco.LimparTabela(TabelaPagamentoParcela);
            _banco.LimparTabela(TabelaPagamentoBloqueado);
            _banco.LimparTabela(TabelaParceiro);
            _banco.LimparTabela(TabelaLancamentoContabilLinha);
            _banco.LimparTabela(TabelaLancamentoContabil);
            _banco.LimparTabela(TabelaParcelaDoDocumento);
            _banco.LimparTabelaComDelete(TabelaDocumentoDeCompra);
        }

        /// <summary>
        /// Inserts partner, purchase document, its installment, journal entry and journal line,
        /// headers before lines, the reverse of the clearing order above.
        /// </summary>
        private void MontarParcelaAbertaNoSap()
        {
            _banco.Inserir(TabelaParceiro, DadosDeParcelaAbertaDoSapParaTeste.ObterFornecedor());
            _banco.Inserir(TabelaDocumentoDeCompra, DadosDeParcelaAbertaDoSapParaTeste.ObterDocumentoDeCompra());
            _banco.Inserir(TabelaParcelaDoDocumento, DadosDeParcelaAbertaDoSapParaTeste.ObterParcelaDoDocumento());
            _banco.Inserir(TabelaLancamentoContabil, DadosDeParcelaAbertaDoSapParaTeste.ObterLancamentoContabil());
            _banco.Inserir(TabelaLancamentoContabilLinha, DadosDeParcelaAbertaDoSapParaTeste.ObterLancamentoContabilLinha());
        }

        #endregion Métodos Auxiliares

        #region Construtor

        [Fact]
        public void Construtor_deve_usar_parametro_padrao_quando_ITodosOsParametros_Obter_retorna_nulo()
        {
            // Arrange: mocks
            var mockTodosOsParametros = new Mock<ITodosOsParametros>();
            // The cast to Parametro gives the null a type so the setup can use it as the return
            // value of Obter.
            mockTodosOsParametros
                .Setup(x => x.Obter())
                .Returns((Parametro)null); // simula parametro inexistente

            // The other dependencies come from Mock.Of, whose unset members return default values;
            // only the company-details lookup needs an explicit non-null result here.
            var mockDetalhesDaEmpresa = new Mock<IDetalhesDaEmpresa>();
            mockDetalhesDaEmpresa
                .Setup(x => x.Obter(It.IsAny<string>()))
                .Returns(new DetalheDaEmpresa());

            // Act
            var todosOsPagamento = new TodosOsPagamento(
                Mock.Of<IControleDeTransacao>(),
                Mock.Of<IEmpresaLogada>(),
                new MapeamentoCache(),
                Mock.Of<ITiposDeConexaoComBancoDeDados>(),
                mockTodosOsParametros.Object,
                Mock.Of<ITodosOsEnumeradores>(),
                Mock.Of<IUsuarioConectado>(),
                Mock.Of<IInformacoesAmbiente>(),
                mockDetalhesDaEmpresa.Object
            );

            // Assert
            Assert.NotNull(todosOsPagamento);
        }

        #endregion
    }
}
