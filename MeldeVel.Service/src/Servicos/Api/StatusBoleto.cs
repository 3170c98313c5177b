/*
 * A status id together with its text description, with no behaviour.
 */
namespace MeldeVel.Service.Servicos.Api;

#pragma warning disable CS8618 // Non-nullable field must contain a value when exiting constructor. Consider declaring as nullable.

public class StatusBoleto
{
    public int StatusId { get; set; }
    public string Descricao { get; set; }
}
