/*
 * Pairs a Renegociacao with a text message, for returning a renegotiation result.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;

namespace MeldeVel.Service.Servicos.Api;

#pragma warning disable CS8618 // Non-nullable field must contain a value when exiting constructor. Consider declaring as nullable.

public class RespostaRenegociacao
{
    public Renegociacao Renegociacao { get; set; }
    public string Mensagem { get; set; }
}
