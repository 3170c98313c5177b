namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

/// <summary>
/// The "error" object of a Service Layer error answer: its code and its message.
/// </summary>
public record ErrorDetail<TCodigo, TMensagem>(TCodigo code, TMensagem message);
