namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

/// <summary>
/// An empty Service Layer answer ({}), for the requests that only need to succeed.
/// </summary>
public record EmptyResponse;
