namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

/// <summary>
/// The Service Layer answer to a document it created: the new DocEntry.
/// </summary>
public record ResponseBody<TNumero>(TNumero DocEntry);
