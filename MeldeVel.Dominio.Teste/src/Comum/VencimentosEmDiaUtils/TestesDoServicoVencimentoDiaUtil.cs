/*
 * Exercises IServicoVencimentoDiaUtil, which decides whether a date is a business day, moves a due
 * date forward to the next business day and counts business days in a range. TesteBase gives each
 * test its own container. The constructor programs the company mock and resolves the service.
 * Tests that use the holiday repository then call PrepararFeriadosNoRepositorio, while the others
 * pass the holiday list straight to the service.
 */
using System;
using System.Linq;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Comum.VencimentosEmDiaUtils;

public class TestesDoServicoVencimentoDiaUtil : TesteBase
{
    private readonly IServicoVencimentoDiaUtil _servico;

    public TestesDoServicoVencimentoDiaUtil()
    {
        // Any argument returns the test company, whose holiday table is "FERIADOS_BR".
        ObterMock<IDetalhesDaEmpresa>()
            .Setup(x => x.Obter(It.IsAny<string>()))
            .Returns(DadosDeDetalheDaEmpresaParaTeste.ObterDetalheDaEmpresaParaTeste());

        // Resolved from the same scope as the mocks, so the service holds the very mock objects
        // that later setups in each test configure.
        _servico = Obter<IServicoVencimentoDiaUtil>();
    }

    [Fact]
    public void Deve_ser_dia_util_quando_data_for_dia_de_semana_sem_feriado()
    {
        PrepararFeriadosNoRepositorio();
        var data = new DateTime(2026, 3, 3);

        var resultado = _servico.EhDiaUtil(data);

        Assert.True(resultado);
    }

    [Theory]
    [InlineData("2026-03-07")]
    [InlineData("2026-03-08")]
    public void Nao_deve_ser_dia_util_no_fim_de_semana(string data)
    {
        PrepararFeriadosNoRepositorio();
        var dataAvaliada = DateTime.Parse(data);

        var resultado = _servico.EhDiaUtil(dataAvaliada);

        Assert.False(resultado);
    }

    [Fact]
    public void Nao_deve_ser_dia_util_quando_for_feriado_da_tabela_da_empresa()
    {
        PrepararFeriadosNoRepositorio();
        var data = new DateTime(2026, 12, 25);

        var resultado = _servico.EhDiaUtil(data);

        Assert.False(resultado);
    }

    [Fact]
    public void Deve_ser_dia_util_quando_feriado_for_de_outra_tabela_de_feriados()
    {
        PrepararFeriadosNoRepositorio();
        // Monday 2 Mar 2026 is a holiday only in "FERIADOS_OUTRA_EMPRESA", so for this company it
        // stays a business day.
        var data = new DateTime(2026, 3, 2);

        var resultado = _servico.EhDiaUtil(data);

        Assert.True(resultado);
    }

    [Fact]
    public void Deve_retornar_data_maxima_quando_vencimento_nao_for_informado()
    {
        // This test prepares no holidays; a null due date is expected to give this fixed
        // far-future date.
        var dataMaxima = new DateTime(2099, 12, 31);

        var resultado = _servico.ObterProximoVencimentoDiaUtil(null);

        Assert.Equal(dataMaxima, resultado);
    }

    [Fact]
    public void Deve_manter_vencimento_quando_ja_for_dia_util()
    {
        PrepararFeriadosNoRepositorio();
        var vencimento = new DateTime(2026, 3, 3);

        var resultado = _servico.ObterProximoVencimentoDiaUtil(vencimento);

        Assert.Equal(vencimento, resultado);
    }

    [Fact]
    public void Deve_prorrogar_vencimento_do_fim_de_semana_para_segunda_feira()
    {
        PrepararFeriadosNoRepositorio();
        var vencimento = new DateTime(2026, 3, 7);
        var esperado = new DateTime(2026, 3, 9);

        var resultado = _servico.ObterProximoVencimentoDiaUtil(vencimento);

        Assert.Equal(esperado, resultado);
    }

    [Fact]
    public void Deve_prorrogar_vencimento_de_feriado_na_sexta_feira_para_segunda_feira()
    {
        PrepararFeriadosNoRepositorio();
        var vencimento = new DateTime(2026, 12, 25);
        // Friday 25 Dec 2026 is a holiday, and Saturday and Sunday follow it, so the first
        // business day is Monday the 28th.
        var esperado = new DateTime(2026, 12, 28);

        var resultado = _servico.ObterProximoVencimentoDiaUtil(vencimento);

        Assert.Equal(esperado, resultado);
    }

    [Fact]
    public void Deve_prorrogar_vencimento_usando_feriados_informados_sem_consultar_o_repositorio()
    {
        var feriados = DadosDeDetalheDoFeriadoParaTeste.ObterFeriadosParaTeste();
        var vencimento = new DateTime(2026, 2, 16);
        // The repository is not prepared here; the list passed in makes Monday 16 and Tuesday 17
        // Feb holidays, so the due date lands on Wednesday the 18th.
        var esperado = new DateTime(2026, 2, 18);

        var resultado = _servico.ObterProximoVencimentoDiaUtil(vencimento, feriados);

        Assert.Equal(esperado, resultado);
    }

    [Fact]
    public void Deve_manter_vencimento_quando_feriado_informado_for_de_outra_tabela_de_feriados()
    {
        var feriados = DadosDeDetalheDoFeriadoParaTeste.ObterFeriadosParaTeste();
        var vencimento = new DateTime(2026, 3, 2);

        var resultado = _servico.ObterProximoVencimentoDiaUtil(vencimento, feriados);

        Assert.Equal(vencimento, resultado);
    }

    [Fact]
    public void Deve_contar_somente_dias_de_semana_no_periodo_sem_feriado()
    {
        PrepararFeriadosNoRepositorio();
        var dataInicial = new DateTime(2026, 3, 9);
        // Monday 9 to Sunday 15 Mar 2026 has no holiday; Monday through Friday give 5, so the
        // start day is counted.
        var dataFinal = new DateTime(2026, 3, 15);

        var resultado = _servico.ObterDiasUtil(dataInicial, dataFinal);

        Assert.Equal(5, resultado);
    }

    [Fact]
    public void Deve_desconsiderar_feriados_do_repositorio_na_contagem_de_dias_uteis()
    {
        PrepararFeriadosNoRepositorio();
        var dataInicial = new DateTime(2026, 2, 16);
        // Monday 16 to Sunday 22 Feb: Carnaval removes Monday and Tuesday, leaving Wednesday to
        // Friday, 3 days.
        var dataFinal = new DateTime(2026, 2, 22);

        var resultado = _servico.ObterDiasUtil(dataInicial, dataFinal);

        Assert.Equal(3, resultado);
    }

    [Fact]
    public void Deve_desconsiderar_feriados_informados_na_contagem_de_dias_uteis()
    {
        var feriados = DadosDeDetalheDoFeriadoParaTeste.ObterFeriadosParaTeste();
        var dataInicial = new DateTime(2026, 12, 21);
        // Monday 21 to Sunday 27 Dec: Christmas on Friday removes one weekday, leaving 4.
        var dataFinal = new DateTime(2026, 12, 27);

        var resultado = _servico.ObterDiasUtil(dataInicial, dataFinal, feriados);

        Assert.Equal(4, resultado);
    }

    [Fact]
    public void Deve_retornar_dias_uteis_negativos_quando_data_inicial_for_maior_que_a_final()
    {
        PrepararFeriadosNoRepositorio();
        var dataInicial = new DateTime(2026, 3, 15);
        var dataFinal = new DateTime(2026, 3, 9);

        var resultado = _servico.ObterDiasUtil(dataInicial, dataFinal);

        // The same week as the 5-day case, with the ends swapped, gives the count negated.
        Assert.Equal(-5, resultado);
    }

    /// <summary>
    /// Makes the repository mock behave like a lookup by table code and date. It returns the first
    /// holiday of that table whose start-to-end range contains the date, or null. For example,
    /// ("FERIADOS_BR", 17 Feb) matches Carnaval, while ("FERIADOS_BR", 2 Mar) gives null because
    /// that holiday belongs to another table.
    /// </summary>
    private void PrepararFeriadosNoRepositorio()
    {
        var feriados = DadosDeDetalheDoFeriadoParaTeste.ObterFeriadosParaTeste();
        ObterMock<ITodosOsDetalhesDoFeriado>()
            .Setup(x => x.ObterPorData(It.IsAny<string>(), It.IsAny<DateTime>()))
            .Returns((string codigoDaTabela, DateTime data) => feriados
                .FirstOrDefault(feriado =>
                    feriado.CodigoDaTabelaDeFeriado == codigoDaTabela &&
                    feriado.DataDeInicio <= data &&
                    feriado.DataDoTermino >= data));
    }
}
