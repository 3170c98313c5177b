/*
 * One FluentValidation rule checks the whole filter. It always passes for movement types other
 * than cancellation. For cancellation, both issue dates must be present.
 */
using System;
using FluentValidation;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas
{
    public class ValidadorDeFiltrosRemessaAdminCredito : AbstractValidator<FiltroAdminCreditoRemessaLinha>
    {
        public ValidadorDeFiltrosRemessaAdminCredito()
        {
            RuleFor(c => c)
                .Must(TemFiltroDePeriodoValido)
                .WithMessage("Informar 'Data do Período' para filtrar os Titulos disponiveis para remessa");
        }

        private bool TemFiltroDePeriodoValido(FiltroAdminCreditoRemessaLinha filtro)
        {
            // A null date is coalesced to DateTime.MinValue, so a missing date and MinValue are
            // both rejected. Example: cancellation with EmissaoInicio set and EmissaoFinal null
            // fails. The order of the two dates is not checked.
            return filtro.TipoMovimento != EnumTipoDeMovimentoGenerico.Cancelamento.To<int>()
                    || ((filtro.EmissaoInicio ?? DateTime.MinValue) != DateTime.MinValue
                    && (filtro.EmissaoFinal ?? DateTime.MinValue) != DateTime.MinValue);
        }
    }
}
