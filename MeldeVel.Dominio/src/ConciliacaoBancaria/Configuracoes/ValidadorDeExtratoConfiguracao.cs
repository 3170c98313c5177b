/*
 * FluentValidation rules for an extract configuration, all inside the "SALVAR" rule set, so they
 * run only when that set is requested. Which fields are required depends on the mode: layout and
 * directory without the online API, and version and environment with it. A VAN integration needs a
 * VAN code, and an ESales VAN also needs accounts. The conflict rule reads stored configurations
 * of the same bank from the repository.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    public class ValidadorDeExtratoConfiguracao : AbstractValidator<ExtratoConfiguracao>
    {
        /// <summary>
        /// Looks up VAN records by code to read their description.
        /// </summary>
        private readonly ITodasAsVanOnlineApi _todasAsVanOnlineApi;
        private readonly ITodosOsExtratoConfiguracao _todosOsExtratoConfiguracao;

        public ValidadorDeExtratoConfiguracao(ITodasAsVanOnlineApi todasAsVanOnlineApi, ITodosOsExtratoConfiguracao todosOsExtratoConfiguracao)
        {
            _todasAsVanOnlineApi = todasAsVanOnlineApi;
            _todosOsExtratoConfiguracao = todosOsExtratoConfiguracao;

            RuleSet("SALVAR",()=>
            {
                // Applies to the whole object because the check needs the bank, layout, Id and
                // integration flags together.
                RuleFor(c => c).Must(NaoExisteConfiguracaoConflitanteParaBancoLayoutEIntegracao)
                    .WithMessage("Já existe uma configuração para este banco com o layout informado. Para o mesmo banco e layout, cada configuração deve integrar com uma VAN ou API diferente." );
                RuleFor(c => c.BancoCodigo).NotEmpty().WithMessage("O código do banco não foi informada");

                When(c => c.ExtratoOnlineApi is false, () =>
                {
                    RuleFor(c => c.Layout).Must(EhLayoutValido).WithMessage("O Layout de Retorno não foi informada");
                    RuleFor(c => c.DiretorioRetorno).NotEmpty().WithMessage("O Dirétorio de Retorno não foi informada");
                });
                When(c => c.ExtratoOnlineApi, () =>
                {
                    RuleFor(c => c.VersaoApi).Must(EhVersaoApiValida).WithMessage("A versão da API não pode ser Zero [0] ");
                    RuleFor(c => c.TipoAmbienteApi).NotEmpty().WithMessage("O tipo de ambiente da API não ser Zero [0] ");
                });

                RuleFor(c => c.Categorias).Must(HaCategorias).WithMessage("Não foi informada nenhuma categoria");
                
                When(c => c.IntegracaoVanApi, () =>
                {
                    RuleFor(c => c.VanApiCodigo).NotEmpty().WithMessage("A VAN para integração via API não foi informada ");
                    RuleFor(c => c).Must(EhESalesEContaVazia).WithMessage("Informe pelo menos uma conta para filtro no processo da VAN");
                });
            });
        }

        static bool EhLayoutValido(string layout)
        {
            return !string.IsNullOrEmpty(layout?.Trim());
        }
        
        static bool EhVersaoApiValida(string versaoApi)
        {
            // Apart from blank values, only the exact string "0" is rejected, so "00" passes.
            return !string.IsNullOrEmpty(versaoApi?.Trim()) && versaoApi != "0";
        }

        static bool HaCategorias(List<ExtratoConfiguracaoCategoria> categorias)
        {
            return categorias.Count > 0;
        }

        /// <summary>
        /// Passes when no VAN is chosen, when the VAN is not found, or when its description lacks
        /// "ESales". Only an ESales VAN needs at least one account.
        /// </summary>
        bool EhESalesEContaVazia(ExtratoConfiguracao extratoConfiguracao)
        {
            if (extratoConfiguracao.VanApiCodigo == 0)
                return true;

            var vanApi = _todasAsVanOnlineApi.ObterTodas().FirstOrDefault(x => x.Id == extratoConfiguracao.VanApiCodigo);

            if (vanApi is null || !vanApi.DescricaoApi.Contains("ESales"))
                return true;

            return extratoConfiguracao.Contas.Any();
        }

        bool NaoExisteConfiguracaoConflitanteParaBancoLayoutEIntegracao(ExtratoConfiguracao extratoConfiguracao)
        {
            // Skips the configuration's own Id, so re-saving an existing one does not clash with
            // itself.
            return !_todosOsExtratoConfiguracao
                .ObterTodosPor(extratoConfiguracao.BancoCodigo)
                .Any(c => c.Id != extratoConfiguracao.Id &&
                          c.Layout == extratoConfiguracao.Layout &&
                          CompartilhamAMesmaIntegracao(c, extratoConfiguracao));
        }

        static bool CompartilhamAMesmaIntegracao(ExtratoConfiguracao configuracao, ExtratoConfiguracao outraConfiguracao)
        {
            // A configuration without integration clashes with any other one of the same bank and
            // layout. For example, two online API configurations clash, VAN 3 and VAN 5 do not,
            // and online API with VAN does not.
            if (!PossuiIntegracao(configuracao) || !PossuiIntegracao(outraConfiguracao))
                return true;

            if (configuracao.ExtratoOnlineApi || outraConfiguracao.ExtratoOnlineApi)
                return configuracao.ExtratoOnlineApi == outraConfiguracao.ExtratoOnlineApi;

            // Reached only when both use a VAN, so they clash only if they use the same VAN code.
            return configuracao.VanApiCodigo == outraConfiguracao.VanApiCodigo;
        }

        static bool PossuiIntegracao(ExtratoConfiguracao configuracao)
        {
            return configuracao.ExtratoOnlineApi || configuracao.IntegracaoVanApi;
        }
    }
}
