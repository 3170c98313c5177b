/*
 * Defines FluentValidation rules for VanOnlineApi in two rule sets. "SALVAR" checks the API
 * version, description, environment, required keys and certificate, and blocks inactivating a VAN
 * still linked to processes, while "Remover" blocks deleting a linked VAN. Required-field checks
 * read flags and labels from the attached IntegracaoVanOnlineApi, so that must be filled before
 * validation, as ServicoVanOnlineApi.Salvar does. Each custom predicate writes its own message
 * into the current validator's options before returning, so the message reflects the object being
 * checked.
 */
using FluentValidation;
using FluentValidation.Resources;
using FluentValidation.Validators;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Vans
{
    public class ValidadorDeVanOnlineApi : AbstractValidator<VanOnlineApi>
    {
        private readonly ITodasAsVanOnlineApi _todasAsVanOnlineApi;

        public ValidadorDeVanOnlineApi(ITodasAsVanOnlineApi todasAsVanOnlineApi)
        {
            _todasAsVanOnlineApi = todasAsVanOnlineApi;
            RuleSet("SALVAR", ()=>
            {
                RuleFor(v => v.VersaoApi)
                    .NotEmpty()
                    .WithMessage("A Versão da API não foi informada")
                    .Must(EhApiValida);
                
                // The rule hangs on Inativo, and the predicate queries the repository for links
                // only when Inativo is true; active VANs pass without a query.
                RuleFor(v => v.Inativo)
                    .Must(EhVanVinculadaNosProcesso);
                
                RuleFor(v => v.DescricaoApi)
                    .NotEmpty()
                    .WithMessage("A Descrição da API não foi informada");

                RuleFor(v => v.TipoAmbienteApi)
                    .NotEmpty()
                    .WithMessage("O Tipo de ambiente da API não foi informado");
                
                RuleFor(v => v.ChaveAutenticacao1Api)
                    .Must(EhChaveAutenticacao1Valida);
                
                RuleFor(v => v.ChaveAutenticacao2Api)
                    .Must(EhChaveAutenticacao2Valida);
                
                RuleFor(v => v.ChaveAutenticacao3Api)
                    .Must(EhChaveAutenticacao3Valida);
                
                RuleFor(v => v.CertificadoApi)
                    .Must(EhChaveCertificadoValida);

            });

            RuleSet("Remover", () =>
            {
                RuleFor(v => v.Inativo)
                    .Must(EhVanVinculadaNosProcessoParaRemover);
            });
        }

        /// <summary>
        /// Deletion is checked regardless of Inativo; any non-blank repository message fails it,
        /// prefixed with "Exclusão não permitida!".
        /// </summary>
        private bool EhVanVinculadaNosProcessoParaRemover(VanOnlineApi vanOnlineApi, bool inativo, PropertyValidatorContext contexto)
        {
            var mensagemPadrao = "Exclusão não permitida!";
            return ValidaVinculoNoProcesso(vanOnlineApi, contexto, mensagemPadrao);
        }

        private bool EhVanVinculadaNosProcesso(VanOnlineApi vanOnlineApi, bool inativo, PropertyValidatorContext contexto)
        {
            var mensagemPadrao = "Inativação não permtida!";
            return !inativo || 
                   ValidaVinculoNoProcesso(vanOnlineApi, contexto, mensagemPadrao);
        }

        /// <summary>
        /// The repository returns a description of existing links, where null, empty or whitespace
        /// means none. The message is set even on success, e.g. an empty result still produces
        /// "Exclusão não permitida! ", but validation passes, so the message is not shown.
        /// </summary>
        private bool ValidaVinculoNoProcesso(VanOnlineApi vanOnlineApi, PropertyValidatorContext contexto, 
            string mensagemPadrao)
        {
            var mensagemDeErro = 
                _todasAsVanOnlineApi.ValidaVanVinculadaProcesso(vanOnlineApi.Id);
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = 
                new StaticStringSource(mensagemPadrao +" "+mensagemDeErro);
            return string.IsNullOrEmpty(mensagemDeErro?.Trim());
        }

        /// <summary>
        /// A certificate is required only when the definition enables it; then a CertificadoApi of
        /// 0 or below fails with the definition's own label in the message.
        /// </summary>
        private bool EhChaveCertificadoValida(VanOnlineApi vanApi, int certificadoId, PropertyValidatorContext contexto)
        {
            if (vanApi.IntegracaoVanOnlineApi == null || !vanApi.IntegracaoVanOnlineApi.HabilitaCertificado)
                return true;
            
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource =
                new StaticStringSource($"O campo [{vanApi.IntegracaoVanOnlineApi.LabelCertificado}] obrigatório não foi prenchido!");
            return vanApi.CertificadoApi > 0;
        }

        /// <summary>
        /// Passes only when the lookup by VersaoApi produced an integration definition; the
        /// versaoApi argument is not consulted at all.
        /// </summary>
        private bool EhApiValida(VanOnlineApi vanApi, string versaoApi, PropertyValidatorContext contexto)
        {
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource =
                new StaticStringSource($"A Api [{vanApi.VersaoApi}] não foi encontrada!");
            return vanApi.IntegracaoVanOnlineApi != null;
        }

        /// <summary>
        /// Key 1 is required only when the definition enables it, and whitespace-only counts as
        /// empty; keys 2 and 3 below follow the same pattern with their own flags and labels.
        /// </summary>
        private bool EhChaveAutenticacao1Valida(VanOnlineApi vanApi, string chaveAutenticacao1, PropertyValidatorContext contexto)
        {
            if (vanApi.IntegracaoVanOnlineApi == null || !vanApi.IntegracaoVanOnlineApi.HabilitaChaveAutenticacao1)
                return true;
            
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource =
                new StaticStringSource($"O campo [{vanApi.IntegracaoVanOnlineApi.LabelChaveAutenticacao1}] obrigatório não foi prenchido!");
            return !string.IsNullOrEmpty(chaveAutenticacao1?.Trim());
        }

        private bool EhChaveAutenticacao2Valida(VanOnlineApi vanApi, string chaveAutenticacao2, PropertyValidatorContext contexto)
        {
            if (vanApi.IntegracaoVanOnlineApi == null || !vanApi.IntegracaoVanOnlineApi.HabilitaChaveAutenticacao2)
                return true;
            
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource =
                new StaticStringSource($"O campo [{vanApi.IntegracaoVanOnlineApi.LabelChaveAutenticacao2}] obrigatório não foi prenchido!");
            return !string.IsNullOrEmpty(chaveAutenticacao2?.Trim());
        }
        
        private bool EhChaveAutenticacao3Valida(VanOnlineApi vanApi, string chaveAutenticacao3, PropertyValidatorContext contexto)
        {
            if (vanApi.IntegracaoVanOnlineApi == null || !vanApi.IntegracaoVanOnlineApi.HabilitaChaveAutenticacao3)
                return true;
            
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource =
                new StaticStringSource($"O campo [{vanApi.IntegracaoVanOnlineApi.LabelChaveAutenticacao3}] obrigatório não foi prenchido!");
            return !string.IsNullOrEmpty(chaveAutenticacao3?.Trim());
        }
    }
}
