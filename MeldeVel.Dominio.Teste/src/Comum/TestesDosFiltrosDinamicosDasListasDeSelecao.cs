using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using Xunit;

namespace MeldeVel.Dominio.Teste.Comum;

/// <summary>
/// The conditions of the selection lists, "equal to" and "contains", built for a property that may
/// hold no value, as the lists build them from the value typed in.
/// </summary>
public class TestesDosFiltrosDinamicosDasListasDeSelecao
{
    private static readonly ArquivosAdministracaoDeCredito[] Arquivos =
        [new() { TipoMovimentoId = 2 }, new() { TipoMovimentoId = 12 }, new() { TipoMovimentoId = null }];

    [Fact]
    public void Condicao_igual_em_propriedade_que_aceita_vazio_filtra_pelo_valor()
    {
        var filtro = ExtencoesParaLambdaDinamica.ObterExpressaoDinamicaDeIgualdade<ArquivosAdministracaoDeCredito>("TipoMovimentoId", "2").Compile();

        Assert.Equal([2], Arquivos.Where(filtro).Select(a => a.TipoMovimentoId));
    }

    [Fact]
    public void Condicao_contem_em_propriedade_que_aceita_vazio_filtra_pelo_valor()
    {
        var filtro = ExtencoesParaLambdaDinamica.ObterExpressaoDinamicaQueContenha<ArquivosAdministracaoDeCredito>("TipoMovimentoId", "2").Compile();

        Assert.Equal([2, 12], Arquivos.Where(filtro).Select(a => a.TipoMovimentoId));
    }
}
