/*
 * Builds CondicaoListaDeSelecao values for repository tests. The second method reuses the first,
 * so it keeps the Igual and And defaults, and then adds an extra entry to Filtros.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

public static class DadosDeCondicaoListaDeSelecaoParaTeste
{
    public static CondicaoListaDeSelecao ObterCondicao(
        string propriedade,
        object valorDaPropriedade,
        CondicaoOperacaoEnum operacao = CondicaoOperacaoEnum.Igual,
        CriterioConsultaEnum criterioConsulta = CriterioConsultaEnum.And)
    {
        return new CondicaoListaDeSelecao
        {
            Propriedade = propriedade,
            ValorDaPropriedade = valorDaPropriedade,
            Operacao = operacao,
            CriterioConsulta = criterioConsulta
        };
    }

    public static CondicaoListaDeSelecao ObterCondicaoComFiltroNaoSuportado(string propriedade, object valorDaPropriedade)
    {
        var condicao = ObterCondicao(propriedade, valorDaPropriedade);
        ((List<object>)condicao.Filtros).Add(new object());
        return condicao;
    }
}
