namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

/// <summary>
/// The "message" object of a Service Layer error answer: its language and its text.
/// </summary>
public record LocalizedErrorMessage<TIdioma, TTexto>(TIdioma lang, TTexto value);
