using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Projetos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Projetos
{
    /// <summary>
    /// Provê dados de projeto e condições de consulta determinísticos para os testes do repositório de leitura.
    /// Os projetos de sistema recebem o prefixo "PRJ" no código e contêm os termos "Implantacao" ou "Sistema"
    /// no nome; "OBRA-01" representa um projeto fora dessa convenção.
    /// </summary>
    public static class DadosDeSboProjetoParaTeste
    {
        /// <summary>
        /// Projeto de implantação, ativo.
        /// </summary>
        public const string CodigoDoProjetoDeImplantacao = "PRJ-IMPL";

        /// <summary>
        /// Projeto de manutenção, inativo.
        /// </summary>
        public const string CodigoDoProjetoDeManutencao = "PRJ-MANUT";

        /// <summary>
        /// Projeto sem situação gravada e fora da convenção dos projetos de sistema.
        /// </summary>
        public const string CodigoDoProjetoSemSituacao = "OBRA-01";

        /// <summary>
        /// Código que não pertence a nenhum projeto.
        /// </summary>
        public const string CodigoDeProjetoInexistente = "ZZZ99";

        /// <summary>
        /// Prefixo dos códigos dos projetos de sistema — aplicável à coluna PrjCode.
        /// </summary>
        public const string PrefixoDosCodigosDeProjetoDeSistema = "PRJ";

        /// <summary>
        /// Trecho do nome do projeto de implantação — aplicável à coluna PrjName.
        /// </summary>
        public const string TrechoDoNomeDoProjetoDeImplantacao = "Implantacao";

        /// <summary>
        /// Trecho comum aos nomes dos projetos de sistema — aplicável à coluna PrjName.
        /// </summary>
        public const string TrechoDoNomeDosProjetosDeSistema = "Sistema";

        /// <summary>
        /// Valor persistido na PrjMsng.Active de um projeto ativo no SAP Business One.
        /// </summary>
        public const string SituacaoAtivaGravadaNoSap = "Y";

        /// <summary>
        /// Representação devolvida por paraSimOuNao para o valor persistido de um projeto ativo.
        /// </summary>
        public const string SituacaoAtivaDevolvidaPeloRepositorio = "Sim";

        /// <summary>
        /// Valor persistido na PrjMsng.Active de um projeto inativo no SAP Business One.
        /// </summary>
        private const string SituacaoInativaGravadaNoSap = "N";

        /// <summary>
        /// Representação devolvida por paraSimOuNao para o valor persistido de um projeto inativo.
        /// </summary>
        private const string SituacaoInativaDevolvidaPeloRepositorio = "Não";

        /// <summary>
        /// Both PRJ names contain "Sistema" and only the first contains "Implantacao". The third
        /// name contains neither term, so name searches for either term never return it.
        /// </summary>
        private const string NomeDoProjetoDeImplantacao = "Implantacao do Sistema Financeiro";
        private const string NomeDoProjetoDeManutencao = "Manutencao do Sistema Legado";
        private const string NomeDoProjetoSemSituacao = "Obra da Nova Sede";

        /// <summary>
        /// The column names come from nameof on the entity, so row keys, condition properties and
        /// entity properties stay equal. Renaming a property on SboProjeto changes these keys too.
        /// </summary>
        private const string ColunaCodigo = nameof(SboProjeto.PrjCode);
        private const string ColunaNome = nameof(SboProjeto.PrjName);
        private const string ColunaAtivo = nameof(SboProjeto.Active);

        /// <summary>
        /// Retorna os três projetos como linhas devolvidas pelo banco, com a situação gravada como no SAP Business One:
        /// "Y", "N" ou nula na terceira linha. <see cref="ObterTodosOsProjetosEsperados"/> traz as entidades esperadas.
        /// </summary>
        public static List<Dictionary<string, object>> ObterProjetosParaTeste()
        {
            // The row order matches ObterTodosOsProjetosEsperados, so both lists can be compared
            // position by position. The third row uses DBNull.Value rather than null, as a
            // database reader would return it.
            return
            [
                ObterProjetoParaTeste(CodigoDoProjetoDeImplantacao, NomeDoProjetoDeImplantacao, SituacaoAtivaGravadaNoSap),
                ObterProjetoParaTeste(CodigoDoProjetoDeManutencao, NomeDoProjetoDeManutencao, SituacaoInativaGravadaNoSap),
                ObterProjetoParaTeste(CodigoDoProjetoSemSituacao, NomeDoProjetoSemSituacao, DBNull.Value)
            ];
        }

        /// <summary>
        /// The implantação project is expected as active ("Sim").
        /// </summary>
        public static SboProjeto ObterProjetoDeImplantacao()
        {
            return ObterProjeto(CodigoDoProjetoDeImplantacao, NomeDoProjetoDeImplantacao, SituacaoAtivaDevolvidaPeloRepositorio);
        }

        /// <summary>
        /// The manutenção project is expected as inactive ("Não").
        /// </summary>
        public static SboProjeto ObterProjetoDeManutencao()
        {
            return ObterProjeto(CodigoDoProjetoDeManutencao, NomeDoProjetoDeManutencao, SituacaoInativaDevolvidaPeloRepositorio);
        }

        public static SboProjeto ObterProjetoSemSituacao()
        {
            // The third row stores a null situation, yet the expected entity carries "Não", so
            // tests expect a missing stored value to be read as inactive.
            return ObterProjeto(CodigoDoProjetoSemSituacao, NomeDoProjetoSemSituacao, SituacaoInativaDevolvidaPeloRepositorio);
        }

        public static List<SboProjeto> ObterTodosOsProjetosEsperados()
        {
            // The order must match ObterProjetosParaTeste. Each call builds new instances, so
            // callers can change them without affecting other tests.
            return [ObterProjetoDeImplantacao(), ObterProjetoDeManutencao(), ObterProjetoSemSituacao()];
        }

        /// <summary>
        /// With the default criterion, the condition applies to the PrjCode column only.
        /// </summary>
        public static CondicaoListaDeSelecao ObterCondicaoPorCodigo(string valorDaPropriedade, CondicaoOperacaoEnum operacao, CriterioConsultaEnum criterioConsulta = CriterioConsultaEnum.And)
        {
            return ObterCondicao(ColunaCodigo, valorDaPropriedade, operacao, criterioConsulta);
        }

        public static CondicaoListaDeSelecao ObterCondicaoPorNome(string valorDaPropriedade, CondicaoOperacaoEnum operacao, CriterioConsultaEnum criterioConsulta = CriterioConsultaEnum.And)
        {
            return ObterCondicao(ColunaNome, valorDaPropriedade, operacao, criterioConsulta);
        }

        /// <summary>
        /// The value is compared against the Active column, which holds "Y", "N" or null in the
        /// rows. It does not hold the "Sim"/"Não" form.
        /// </summary>
        public static CondicaoListaDeSelecao ObterCondicaoPorSituacao(string valorDaPropriedade, CondicaoOperacaoEnum operacao, CriterioConsultaEnum criterioConsulta = CriterioConsultaEnum.And)
        {
            return ObterCondicao(ColunaAtivo, valorDaPropriedade, operacao, criterioConsulta);
        }

        /// <summary>
        /// Condição por um código inexistente que também carrega esse código nos filtros, para comprovar que a
        /// condição é ignorada quando há filtros.
        /// </summary>
        public static CondicaoListaDeSelecao ObterCondicaoIgnoradaPorPossuirFiltros()
        {
            // QueContenha with "ZZZ99" matches no code in the sample rows.
            CondicaoListaDeSelecao condicao = ObterCondicao(ColunaCodigo, CodigoDeProjetoInexistente, CondicaoOperacaoEnum.Contem, CriterioConsultaEnum.And);
            // The filter repeats the nonexistent code from the condition. If the condition were
            // applied instead of ignored, no project would match and the result would be empty.
            condicao.Filtros.Add(CodigoDeProjetoInexistente);
            return condicao;
        }

        /// <summary>
        /// The situation is typed object so a row can hold DBNull.Value as well as a string.
        /// </summary>
        private static Dictionary<string, object> ObterProjetoParaTeste(string codigo, string nome, object situacao)
        {
            return new Dictionary<string, object>
            {
                [ColunaCodigo] = codigo,
                [ColunaNome] = nome,
                [ColunaAtivo] = situacao
            };
        }

        /// <summary>
        /// The situation here is already in the form the repository returns, "Sim" or "Não".
        /// </summary>
        private static SboProjeto ObterProjeto(string codigo, string nome, string situacao)
        {
            return new SboProjeto
            {
                PrjCode = codigo,
                PrjName = nome,
                Active = situacao
            };
        }

        private static CondicaoListaDeSelecao ObterCondicao(string propriedade, string valorDaPropriedade, CondicaoOperacaoEnum operacao, CriterioConsultaEnum criterioConsulta)
        {
            return new CondicaoListaDeSelecao
            {
                Propriedade = propriedade,
                ValorDaPropriedade = valorDaPropriedade,
                Operacao = operacao,
                CriterioConsulta = criterioConsulta
            };
        }
    }
}
