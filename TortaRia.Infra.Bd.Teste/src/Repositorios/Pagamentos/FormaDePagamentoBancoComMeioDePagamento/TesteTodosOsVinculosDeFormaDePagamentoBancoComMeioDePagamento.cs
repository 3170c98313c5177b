using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.FormaDePagamentoBancoComMeioDePagamento
{
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento
    {
        private readonly ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento _todosOsVinculos;
        private readonly IBancoDeDadosParaTeste _banco;

        public TesteTodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento(TesteFixture fixture)
        {
            // Both services come from the shared fixture's provider, and GetRequiredService throws
            // when a service is not registered.
            _todosOsVinculos = fixture.Provider.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>() ?? throw new System.Exception("Serviço ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento não encontrados");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        [Fact]
        public void Deve_ser_possivel_obter_todos_os_vinculos()
        {
            // There is no arrange step, so this passes only when the table already holds links
            // before the test runs.
            var resultado = _todosOsVinculos.Todos();
            Assert.NotEmpty(resultado);
        }

        [Fact]
        public void Deve_ser_possivel_obter_um_vinculo_pelo_codigo()
        {
            // The row read straight from the table is the expected value. ValidarVinculo then
            // compares five of its fields with what ObterPor returns for its code.
            var vinculoExistente = _banco.ObterTodos<VinculoDeFormaDePagamentoBancoComMeioDePagamento>().First();

            var resultado = _todosOsVinculos.ObterPor(vinculoExistente.Codigo);
            
            Assert.NotNull(resultado);
            ValidarVinculo(vinculoExistente, resultado);
        }

        [Fact]
        public void Deve_ser_possivel_obter_vinculos_por_filtro_de_forma_de_pagamento()
        {
            var vinculoExistente = _banco.ObterTodos<VinculoDeFormaDePagamentoBancoComMeioDePagamento>().First();
            
            // Filtering on the reference row's own value guarantees at least one match. NotEmpty
            // checks that the filter is applied, and Assert.All checks that no row with another
            // payment form comes back.
            var filtro = new FiltroFormaDePagamentoBancoComMeioDePagamentoPorFormaDePagamento()
            {
                FormaDePagamentoBanco = vinculoExistente.FormaDePagamentoBanco
            };

            var resultado = _todosOsVinculos.ObterPor(filtro);
            
            Assert.NotEmpty(resultado);
            Assert.All(resultado, v => 
                Assert.Equal(vinculoExistente.FormaDePagamentoBanco, v.FormaDePagamentoBanco));
        }

        [Fact]
        public void Deve_ser_possivel_obter_vinculos_por_filtro_de_meio_de_pagamento()
        {
            var vinculoExistente = _banco.ObterTodos<VinculoDeFormaDePagamentoBancoComMeioDePagamento>().First();
            
            // Same pattern as the payment form test, keyed on the reference row's MeioDePagamento.
            var filtro = new FiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento()
            {
                MeioDePagamento = vinculoExistente.MeioDePagamento
            };

            var resultado = _todosOsVinculos.ObterPor(filtro);
            
            Assert.NotEmpty(resultado);
            Assert.All(resultado, v => 
                Assert.Equal(vinculoExistente.MeioDePagamento, v.MeioDePagamento));
        }

        [Fact]
        public void Deve_ser_possivel_obter_vinculos_por_filtro_de_segmento_do_boleto()
        {
            var vinculoExistente = _banco.ObterTodos<VinculoDeFormaDePagamentoBancoComMeioDePagamento>().First();
            
            // Same pattern, keyed on the reference row's SegmentoDoBoleto.
            var filtro = new FiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto()
            {
                SegmentoDoBoleto = vinculoExistente.SegmentoDoBoleto
            };

            var resultado = _todosOsVinculos.ObterPor(filtro);
            
            Assert.NotEmpty(resultado);
            Assert.All(resultado, v => 
                Assert.Equal(vinculoExistente.SegmentoDoBoleto, v.SegmentoDoBoleto));
        }

        [Fact]
        public void Deve_ser_possivel_obter_vinculos_por_filtro_de_tipo_de_transferencia()
        {
            var vinculoExistente = _banco.ObterTodos<VinculoDeFormaDePagamentoBancoComMeioDePagamento>().First();
            
            // Same pattern, keyed on the reference row's TipoDeTransferencia.
            var filtro = new FiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia()
            {
                TipoDeTransferencia = vinculoExistente.TipoDeTransferencia
            };

            var resultado = _todosOsVinculos.ObterPor(filtro);
            
            Assert.NotEmpty(resultado);
            Assert.All(resultado, v => 
                Assert.Equal(vinculoExistente.TipoDeTransferencia, v.TipoDeTransferencia));
        }

        [Fact]
        public void Deve_ser_possivel_obter_vinculos_combinando_multiplos_filtros()
        {
            var vinculoExistente = _banco.ObterTodos<VinculoDeFormaDePagamentoBancoComMeioDePagamento>().First();
            
            // filtroSegmento holds a payment form filter and filtroTransferencia holds a payment
            // method filter. Both are taken from the same reference row, so that row satisfies
            // each of them.
            var filtroSegmento = new FiltroFormaDePagamentoBancoComMeioDePagamentoPorFormaDePagamento()
            {
                FormaDePagamentoBanco = vinculoExistente.FormaDePagamentoBanco
            };
            
            var filtroTransferencia = new FiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento()
            {
                MeioDePagamento = vinculoExistente.MeioDePagamento
            };

            // The assertions only require the reference row to appear in the result, not that
            // every returned row matches both filters.
            var resultado = _todosOsVinculos.ObterPor(filtroSegmento, filtroTransferencia);
            
            Assert.NotEmpty(resultado);
            Assert.Contains(resultado, v => v.Codigo == vinculoExistente.Codigo);
        }

        /// <summary>
        /// Checks five fields, passing the expected value first, as Assert.Equal reports it.
        /// </summary>
        private static void ValidarVinculo(VinculoDeFormaDePagamentoBancoComMeioDePagamento objetoEsperado, VinculoDeFormaDePagamentoBancoComMeioDePagamento objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
            Assert.Equal(objetoEsperado.MeioDePagamento, objetoDoBanco.MeioDePagamento);
            Assert.Equal(objetoEsperado.TipoDeTransferencia, objetoDoBanco.TipoDeTransferencia);
            Assert.Equal(objetoEsperado.SegmentoDoBoleto, objetoDoBanco.SegmentoDoBoleto);
            Assert.Equal(objetoEsperado.FormaDePagamentoBanco, objetoDoBanco.FormaDePagamentoBanco);
        }
    }
}
