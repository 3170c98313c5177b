namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

/// <summary>
/// The Service Layer's answer to an added journal entry: the number SAP gave it.
/// </summary>
public record TransactionResultBody<TNumero>(TNumero JdtNum);
