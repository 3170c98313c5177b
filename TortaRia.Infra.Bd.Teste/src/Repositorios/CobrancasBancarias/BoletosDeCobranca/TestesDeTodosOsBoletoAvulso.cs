/*
 * Integration tests for the loose-boleto repository, run against a test database. The constructor
 * gets the repository, a test-database helper and the addon database name from the fixture's
 * service provider. Each database test first clears one table and may seed it through the helper.
 * It then calls the repository and reads the rows back through the helper to check the result, so
 * the repository is never used to verify itself. The filter tests never touch the database: they
 * compile each filter's expression and run it against one in-memory boleto built from the class
 * constants.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca
{
    /// <summary>
    /// xUnit runs test classes in the same collection one at a time and shares the fixture among
    /// them. This matters because each database test here wipes and reseeds the same table.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDeTodosOsBoletoAvulso
    {
        readonly ITodosOsBoletoAvulso _repositorio;
        readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// The database name passed to every helper call, so clearing, seeding and reading back all
        /// go to the same database.
        /// </summary>
        readonly string _bancoAddon;

        /// <summary>
        /// The table that Limpar empties and that the seeding calls insert into.
        /// </summary>
        private const string Tabela = "IV_IB_BoletoAvulso";
        /// <summary>
        /// These three values feed both the in-memory boleto and the filters built in the filter
        /// tests. A filter test passes only while each filter's criterion still covers the matching
        /// value here.
        /// </summary>
        private static readonly DateTime DataDoBoletoFiltro = new DateTime(2026, 08, 10);
        private const int CodigoBoletoFiltro = 10;
        private const string ParceiroCodigoFiltro = "CLI-01";


        public TestesDeTodosOsBoletoAvulso(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodosOsBoletoAvulso>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_filtrar_boletos_avulsos()
        {
            // Clears the table and seeds the full seed list, so the result depends only on that
            // list.
            Preparar();

            // The seed list is expected to contain exactly one row that meets all three criteria
            // at once: company 1, PIX and status 1. That row is the one with ParcelaId 3, checked
            // field by field below.
            var filtros = new IFiltraBoletoAvulso[]
            {
                new FiltraBoletoAvulsoPorEmpresa
                {
                    EmpresasId = new List<int> { 1 }
                },

                new FiltraBoletoAvulsoPorFormaDePagamento
                {
                    FormaDePagamento = "PIX"
                },

                new FiltraBoletoAvulsoPorStatusIds
                {
                    StatusIds = new List<int> { 1 }
                }
            };

            var resultado = _repositorio.ObterPor(filtros);

            Assert.Single(resultado);

            var boleto = resultado.First();

            // The code is generated when the row is inserted, so only its presence is checked, not
            // a fixed value.
            Assert.True(boleto.Codigo > 0);

            Assert.Equal(3, boleto.ParcelaId);
            Assert.Equal(new DateTime(2026, 08, 12), boleto.Data);
            Assert.Equal(1, boleto.StatusId);
            Assert.Equal(
                StatusBoletoAvulsoEnum.Aberto,
                boleto.Status);

            Assert.Equal(ParceiroCodigoFiltro, boleto.ParceiroCodigo);
            Assert.Equal(1, boleto.EmpresaId);
            Assert.Equal("PIX", boleto.FormaDePagamento);
            Assert.Equal(new DateTime(2026, 11, 10), boleto.DataVencimento);

            Assert.Equal(300m, boleto.ValorDaParcela);
            Assert.Equal(1, boleto.TipoId);
            Assert.Equal("Cliente Um", boleto.ParceiroNome);
            Assert.Equal(7, boleto.ContratoId);
            Assert.Equal("Contrato 7", boleto.ContratoDescricao);

            Assert.Equal(10m, boleto.ValoMulta);
            Assert.Equal(5m, boleto.JurosContratual);
            Assert.Equal(2m, boleto.Desconto);

            Assert.Equal("Boleto avulso de teste", boleto.Observacoes);
            // A seeded row with no log is expected to be read back as an empty string.
            Assert.Equal("", boleto.Log);
            Assert.False(boleto.ErroProcessamento);

            Assert.Equal("AVULSO-3", boleto.NossoNumero);
        }

        [Fact]
        public void Deve_adicionar_boleto_avulso()
        {
            // Only clears the table without seeding, so the row added below is the only one
            // present.
            Limpar();

            var boleto = DadosDeBoletosDeCobrancaParaTeste.ObterBoletoAvulso(
                codigo: 0,
                parcelaId: 1,
                data: new DateTime(2026, 08, 14),
                statusId: 1,
                tipoId: 0,
                parceiroCodigo: "CLI",
                formaDePagamento: null,
                contratoId: 0,
                contratoDescricao: null,
                empresaId: 1,
                observacoes: null,
                dataVencimento: null,
                valorDaParcela: 100m,
                desconto: 0m);

            // Adicionar returns the generated code, which is the only way this test finds the new
            // row again.
            int id = _repositorio.Adicionar(boleto);

            var resultado = _banco.ObterPor<BoletoAvulso>(x => x.Codigo == id, _bancoAddon);

            Assert.NotNull(resultado);
            Assert.Equal(1, resultado.ParcelaId);
            Assert.Equal(1, resultado.EmpresaId);
            Assert.Equal(1, resultado.StatusId);
            Assert.Equal("CLI", resultado.ParceiroCodigo);
            Assert.Equal(new DateTime(2026, 08, 14), resultado.Data);
            Assert.Equal(100m, resultado.ValorDaParcela);
        }

        [Fact]
        public void Deve_obter_boleto_avulso_por_codigo()
        {
            Limpar();

            // Seeds only the first item of the seed list. Its code is generated, so the next step
            // looks it up by ParcelaId 1 instead of assuming a value.
            _banco.Inserir(Tabela, DadosDeBoletosDeCobrancaParaTeste.ObterBoletosAvulsos()[0], _bancoAddon);

            var codigo = _banco.ObterPor<BoletoAvulso>(
                x => x.ParcelaId == 1,
                _bancoAddon).Codigo;

            var resultado = _repositorio.ObterPor(codigo);

            Assert.Equal(codigo, resultado.Codigo);
            Assert.Equal(1, resultado.ParcelaId);
            Assert.Equal(1, resultado.EmpresaId);
            Assert.Equal(1, resultado.StatusId);
            Assert.Equal(ParceiroCodigoFiltro, resultado.ParceiroCodigo);
            // CodigoBoletoFiltro is used here as the day of the month, 10, so the expected date is
            // 2026-08-10, the same as DataDoBoletoFiltro.
            Assert.Equal(new DateTime(2026, 08, CodigoBoletoFiltro), resultado.Data);
            Assert.Equal(100m, resultado.ValorDaParcela);
        }

        [Fact]
        public void Deve_atualizar_boleto_avulso()
        {
            Limpar();

            _banco.Inserir(Tabela, DadosDeBoletosDeCobrancaParaTeste.ObterBoletosAvulsos()[0], _bancoAddon);

            var boleto = _banco.ObterPor<BoletoAvulso>(
                x => x.ParcelaId == 1,
                _bancoAddon);

            boleto.Observacoes = "Atualizado";

            // Atualizar takes a list, so a single edited boleto is wrapped in a one-item list.
            _repositorio.Atualizar(new List<BoletoAvulso> { boleto });

            var resultado = _banco.ObterPor<BoletoAvulso>(
                x => x.Codigo == boleto.Codigo,
                _bancoAddon);

            Assert.Equal("Atualizado", resultado.Observacoes);
        }

        [Fact]
        public void Deve_remover_boleto_avulso_por_lista()
        {
            Limpar();

            _banco.Inserir(Tabela, DadosDeBoletosDeCobrancaParaTeste.ObterBoletosAvulsos()[0], _bancoAddon);

            var boleto = _banco.ObterPor<BoletoAvulso>(
                x => x.ParcelaId == 1,
                _bancoAddon);

            // This overload removes by entity; the test at the end of the CRUD group uses the
            // overload that takes a list of codes.
            _repositorio.RemoverPor(new List<BoletoAvulso> { boleto });

            var resultado = _banco.ObterPor<BoletoAvulso>(
                x => x.Codigo == boleto.Codigo,
                _bancoAddon);

            Assert.Null(resultado);
        }

        [Fact]
        public void Deve_adicionar_lista_de_boletos_avulsos()
        {
            Limpar();

            // Both boletos leave almost every field zero or null. Only the row count is asserted,
            // so this checks that a batch insert accepts such default values.
            var boletos = new List<BoletoAvulso>
            {
                DadosDeBoletosDeCobrancaParaTeste.ObterBoletoAvulso(
                    codigo: 0,
                    parcelaId: 1,
                    data: null,
                    statusId: 0,
                    tipoId: 0,
                    parceiroCodigo: null,
                    formaDePagamento: null,
                    contratoId: 0,
                    contratoDescricao: null,
                    empresaId: 0,
                    observacoes: null,
                    dataVencimento: null,
                    valorDaParcela: 0m,
                    desconto: 0m),

                DadosDeBoletosDeCobrancaParaTeste.ObterBoletoAvulso(
                    codigo: 0,
                    parcelaId: 2,
                    data: null,
                    statusId: 0,
                    tipoId: 0,
                    parceiroCodigo: null,
                    formaDePagamento: null,
                    contratoId: 0,
                    contratoDescricao: null,
                    empresaId: 0,
                    observacoes: null,
                    dataVencimento: null,
                    valorDaParcela: 0m,
                    desconto: 0m)
            };

            _repositorio.Adicionar(boletos);

            var resultado = _banco.ObterTodos<BoletoAvulso>(_bancoAddon);

            Assert.Equal(2, resultado.Count);
        }

        [Fact]
        public void Deve_remover_boletos_avulsos_por_lista_de_codigos()
        {
            Limpar();

            // Seeds the whole list, then reads the generated codes back, because the seed data
            // does not fix them.
            _banco.Inserir(Tabela, DadosDeBoletosDeCobrancaParaTeste.ObterBoletosAvulsos(), _bancoAddon);

            var codigos = _banco
                .ObterTodos<BoletoAvulso>(_bancoAddon)
                .Select(x => x.Codigo)
                .ToList();

            _repositorio.RemoverPor(codigos);

            var resultado = _banco.ObterTodos<BoletoAvulso>(_bancoAddon);

            Assert.Empty(resultado);
        }

        [Fact]
        public void Deve_filtrar_por_codigo_do_parceiro()
        {
            // The filter tests skip Preparar. They check only the expression each filter builds,
            // not any query.
            var filtro = new FiltraBoletoAvulsoPorCodigoParceiro
            {
                CodigoParceiro = ParceiroCodigoFiltro
            };

            var atendeAoFiltro = AtendeAoFiltro(filtro);

            Assert.True(atendeAoFiltro);
        }

        [Fact]
        public void Deve_filtrar_por_ids()
        {
            var filtro = new FiltraBoletoAvulsoPorIds
            {
                Ids = new List<int>
                {
                    CodigoBoletoFiltro
                }
            };

            var atendeAoFiltro = AtendeAoFiltro(filtro);

            Assert.True(atendeAoFiltro);
        }

        [Fact]
        public void Deve_filtrar_data_do_boleto_por_intervalo()
        {
            // The boleto's date, 2026-08-10, lies between 1 and 31 August, so the expression must
            // return true.
            var filtro = new FiltraBoletoAvulsoPorDataBoleto
            {
                DataDeInicio = new DateTime(2026, 08, 01),
                DataDeTermino = new DateTime(2026, 08, 31),
            };

            var atendeAoFiltro = AtendeAoFiltro(filtro);

            Assert.True(atendeAoFiltro);
        }

        [Fact]
        public void Deve_filtrar_data_do_boleto_ate_a_data_de_termino()
        {
            // With only an end date, the check becomes date ≤ 31 August, and 10 August passes.
            var filtro = new FiltraBoletoAvulsoPorDataBoleto
            {
                DataDeTermino = new DateTime(2026, 08, 31),
            };

            var atendeAoFiltro = AtendeAoFiltro(filtro);

            Assert.True(atendeAoFiltro);
        }

        [Fact]
        public void Deve_filtrar_data_do_boleto_a_partir_da_data_de_inicio()
        {
            // With only a start date, the check becomes date ≥ 1 August, and 10 August passes.
            var filtro = new FiltraBoletoAvulsoPorDataBoleto
            {
                DataDeInicio = new DateTime(2026, 08, 01),
            };

            var atendeAoFiltro = AtendeAoFiltro(filtro);

            Assert.True(atendeAoFiltro);
        }

        [Fact]
        public void Deve_retornar_filtro_nulo_quando_data_do_boleto_nao_foi_informada()
        {
            // With neither bound set, the filter returns a null expression instead of one that
            // always matches. AtendeAoFiltro cannot compile null, so this case is checked
            // directly.
            var filtro = new FiltraBoletoAvulsoPorDataBoleto();

            var expressao = filtro.ObterExpressaoParaFiltro();

            Assert.Null(expressao);
        }

        /// <summary>
        /// The filter is taken as object, and its method is called through dynamic dispatch, so any
        /// filter type with ObterExpressaoParaFiltro works here. A missing method, or a null
        /// expression reaching Compile, fails at run time with a binder exception.
        /// </summary>
        private static bool AtendeAoFiltro(object filtro)
        {
            var expressao = ((dynamic)filtro).ObterExpressaoParaFiltro();

            // Compiling turns the expression tree into a delegate, which is then invoked on the
            // boleto. Its result is converted to bool when returned.
            var funcao = ((dynamic)expressao).Compile();

            var boleto = ObterBoletoParaFiltro();

            return funcao(boleto);
        }

        /// <summary>
        /// Only Codigo, Data and ParceiroCodigo carry the class constants; every other field is
        /// zero or null. So each filter test checks a single one of these three fields.
        /// </summary>
        private static BoletoAvulso ObterBoletoParaFiltro()
        {
            return DadosDeBoletosDeCobrancaParaTeste.ObterBoletoAvulso(
                codigo: CodigoBoletoFiltro,
                parcelaId: 0,
                data: DataDoBoletoFiltro,
                statusId: 0,
                tipoId: 0,
                parceiroCodigo: ParceiroCodigoFiltro,
                formaDePagamento: null,
                contratoId: 0,
                contratoDescricao: null,
                empresaId: 0,
                observacoes: null,
                dataVencimento: null,
                valorDaParcela: 0m,
                desconto: 0m);
        }

        /// <summary>
        /// Clearing must come before inserting, so rows left by other tests in the collection
        /// cannot change the counts asserted afterwards.
        /// </summary>
        private void Preparar()
        {
            Limpar();
            _banco.Inserir(Tabela, DadosDeBoletosDeCobrancaParaTeste.ObterBoletosAvulsos(), _bancoAddon);
        }

        /// <summary>
        /// Empties the shared table in the addon database. Every database test calls this before it
        /// does anything else.
        /// </summary>
        private void Limpar() => _banco.LimparTabela(Tabela, _bancoAddon);
    }
}
