/*
 * Maps a bureau enum value to its bank code, then filters the catalogues of file layouts and
 * online APIs by that code, building a new agreement layout for each matching file layout. Nothing
 * is cached: every call builds a new catalogue and new result objects, so callers may change what
 * they get back. ObterApiPor reuses ObterApisPor, so both filter the same way.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis;
using MeldeVel.Infra.Arquivos.Bancos;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts
{
    /// <summary>
    /// A bureau's file layouts and online APIs are those whose bank code is the bureau's
    /// (CodigosDosBancos_Brasil: Assertiva, Serasa, SPC Brasil).
    /// </summary>
    public class ServicoAdminCreditoLayout : IServicoAdminCreditoLayout
    {
        /// <summary>
        /// One new agreement layout per bureau layout, inactive, named after the layout's default
        /// remittance file.
        /// </summary>
        public List<ConvenioAdminCreditoLayout> ObterPorEntidade(EntidadeAdminEnum entidade)
        {
            // Any bureau other than the three mapped ones yields a null code here, which is passed
            // on to the filter unchanged.
            var codigoDaEntidade = ObterCodigoDaEntidade(entidade);
            // Layouts with no bank code list are skipped by the null check before Contains runs.
            return new LayoutsDeAdminCredito().ObterTodosOsLayouts()
                .Where(l => l.CodigosDeBanco != null && l.CodigosDeBanco.Contains(codigoDaEntidade))
                .Select(l => new ConvenioAdminCreditoLayout
                {
                    Layout = l.CodigoDoLayout,
                    Descricao = l.DescricaoDoLayout,
                    TipoMovimento = l.TipoMovimento,
                    NomeDoArquivoDeRemessa = l.ArquivoDeRemessaPadrao
                })
                .ToList();
        }

        public List<IIntegracaoAdminCreditoOnlineApi> ObterApisPor(EntidadeAdminEnum entidade)
        {
            var codigoDaEntidade = ObterCodigoDaEntidade(entidade);
            return new IntegracaoAdminCreditoOnlineApis().ObterTodasAsApis()
                .Where(a => a.BancoCodigo == codigoDaEntidade)
                .ToList();
        }

        /// <summary>
        /// The first API whose code equals the version wins; with no match the result is null.
        /// </summary>
        public IIntegracaoAdminCreditoOnlineApi ObterApiPor(EntidadeAdminEnum entidade, string versaoApi) =>
            ObterApisPor(entidade).FirstOrDefault(a => a.CodigoApi == versaoApi);

        private static string ObterCodigoDaEntidade(EntidadeAdminEnum entidade)
        {
            switch (entidade)
            {
                case EntidadeAdminEnum.Assertiva: return CodigosDosBancos_Brasil.ASSERTIVA;
                case EntidadeAdminEnum.Serasa: return CodigosDosBancos_Brasil.SERASA;
                case EntidadeAdminEnum.SpcBrasil: return CodigosDosBancos_Brasil.SPCBRASIL;
                default: return null;
            }
        }
    }
}
