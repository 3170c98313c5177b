/*
 * Builds the fixed item data that the item repository tests seed and check against.
 * ObterItensParaTeste gives three rows keyed by column name for insertion, and the ObterItemDe
 * methods give the matching SboItem objects that query results are compared with. The
 * ObterCondicao methods build selection-list conditions over SboItem properties. The row builder
 * and the object builders read the same constants, so changing a code, name or group changes the
 * seeded data and the expected values together.
 */
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Itens;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Itens;

public static class DadosDeSboItemParaTeste
{
    public const string CodigoDoItemDeAdiantamento = "ADIANT01";
    /// <summary>
    /// This is private, yet the code starts with the adiantamento prefix and the item sits in group
    /// 100, so a Contem search on PrefixoDosCodigosDeAdiantamento returns two items, ADIANT01 and
    /// ADIANT02, and so does an Igual search on group 100.
    /// </summary>
    private const string CodigoDoItemDeEmbalagem = "ADIANT02";
    public const string CodigoDoItemDeServico = "SERV01";
    public const string CodigoDeItemInexistente = "ZZZ99";

    /// <summary>
    /// Only "ADIANT01" and "ADIANT02" contain this fragment; "SERV01" does not.
    /// </summary>
    public const string PrefixoDosCodigosDeAdiantamento = "ADIANT";

    private const string NomeDoItemDeAdiantamento = "Adiantamento de Cliente";
    private const string NomeDoItemDeEmbalagem = "Material de Embalagem";
    private const string NomeDoItemDeServico = "Servico de Cobranca";

    /// <summary>
    /// Only the first of the three names contains this fragment, so adding it to a group 100 filter
    /// narrows two items to one.
    /// </summary>
    public const string TrechoDoNomeDoItemDeAdiantamento = "Adiantamento";
    public const string TrechoDoNomeDoItemDeEmbalagem = "Embalagem";

    public const string GrupoDosItensDeAdiantamento = "100";
    private const string GrupoDosItensDeServico = "200";

    /// <summary>
    /// These keys must match the column names of the table the tests insert into, because the
    /// repository's results are compared field by field with Codigo, Nome and GrupoCodigo.
    /// </summary>
    private const string ColunaCodigo = "ItemCode";
    private const string ColunaNome = "ItemName";
    private const string ColunaGrupo = "ItmsGrpCod";

    /// <summary>
    /// Returns a new list on every call. The seeding code inserts entries by index 0 to 2, so a row
    /// added here also needs another insert there.
    /// </summary>
    public static List<Dictionary<string, object>> ObterItensParaTeste()
        => new()
        {
            new Dictionary<string, object>
            {
                // Group codes are stored as strings, the same constants assigned to GrupoCodigo on
                // the expected objects.
                [ColunaCodigo] = CodigoDoItemDeAdiantamento,
                [ColunaNome] = NomeDoItemDeAdiantamento,
                [ColunaGrupo] = GrupoDosItensDeAdiantamento
            },
            new Dictionary<string, object>
            {
                [ColunaCodigo] = CodigoDoItemDeEmbalagem,
                [ColunaNome] = NomeDoItemDeEmbalagem,
                [ColunaGrupo] = GrupoDosItensDeAdiantamento
            },
            new Dictionary<string, object>
            {
                [ColunaCodigo] = CodigoDoItemDeServico,
                [ColunaNome] = NomeDoItemDeServico,
                [ColunaGrupo] = GrupoDosItensDeServico
            }
        };

    public static SboItem ObterItemDeAdiantamento()
        => new()
        {
            Codigo = CodigoDoItemDeAdiantamento,
            Nome = NomeDoItemDeAdiantamento,
            GrupoCodigo = GrupoDosItensDeAdiantamento
        };

    public static SboItem ObterItemDeEmbalagem()
        => new()
        {
            Codigo = CodigoDoItemDeEmbalagem,
            Nome = NomeDoItemDeEmbalagem,
            GrupoCodigo = GrupoDosItensDeAdiantamento
        };

    public static SboItem ObterItemDeServico()
        => new()
        {
            Codigo = CodigoDoItemDeServico,
            Nome = NomeDoItemDeServico,
            GrupoCodigo = GrupoDosItensDeServico
        };

    /// <summary>
    /// nameof keeps the property name in step with SboItem if the property is renamed. The
    /// criterion defaults to And.
    /// </summary>
    public static CondicaoListaDeSelecao ObterCondicaoPorCodigo(string valorDaPropriedade, CondicaoOperacaoEnum operacao, CriterioConsultaEnum criterioConsulta = CriterioConsultaEnum.And)
        => ObterCondicao(nameof(SboItem.Codigo), valorDaPropriedade, operacao, criterioConsulta);

    public static CondicaoListaDeSelecao ObterCondicaoPorNome(string valorDaPropriedade, CondicaoOperacaoEnum operacao, CriterioConsultaEnum criterioConsulta = CriterioConsultaEnum.And)
        => ObterCondicao(nameof(SboItem.Nome), valorDaPropriedade, operacao, criterioConsulta);

    public static CondicaoListaDeSelecao ObterCondicaoPorGrupo(string valorDaPropriedade, CondicaoOperacaoEnum operacao, CriterioConsultaEnum criterioConsulta = CriterioConsultaEnum.And)
        => ObterCondicao(nameof(SboItem.GrupoCodigo), valorDaPropriedade, operacao, criterioConsulta);

    /// <summary>
    /// On its own this condition would match nothing, because no item has code ZZZ99, but its
    /// Filtros list is filled. The test that uses it expects all three seeded items, so a condition
    /// with filtros must be left out of the query.
    /// </summary>
    public static CondicaoListaDeSelecao ObterCondicaoIgnoradaPorPossuirFiltros()
    {
        CondicaoListaDeSelecao condicao = ObterCondicao(nameof(SboItem.Codigo), CodigoDeItemInexistente, CondicaoOperacaoEnum.Igual, CriterioConsultaEnum.And);

        condicao.Filtros.Add(CodigoDeItemInexistente);

        return condicao;
    }

    /// <summary>
    /// Propriedade holds a SboItem property name, not a column name.
    /// </summary>
    private static CondicaoListaDeSelecao ObterCondicao(string propriedade, string valorDaPropriedade, CondicaoOperacaoEnum operacao, CriterioConsultaEnum criterioConsulta)
        => new()
        {
            Propriedade = propriedade,
            ValorDaPropriedade = valorDaPropriedade,
            Operacao = operacao,
            CriterioConsulta = criterioConsulta
        };
}
