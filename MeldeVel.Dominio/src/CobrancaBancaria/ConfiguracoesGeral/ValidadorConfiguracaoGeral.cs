using FluentValidation;

namespace MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral
{
    /// <summary>
    /// The general settings are one record of on/off flags and choices that all have a valid
    /// default, so there is no rule to check yet.
    /// </summary>
    public class ValidadorConfiguracaoGeral : AbstractValidator<ConfiguracaoGeral>
    {
    }
}
