namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

/// <summary>
/// The body of a Service Layer error answer: { "error": ... }, named as the Service Layer writes it.
/// </summary>
public record ErrorEnvelope<TErro>(TErro error);
