namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

/// <summary>
/// The Service Layer's answer to a login: the session and its timeout in minutes.
/// </summary>
public record LoginResponse<TSessao, TTempo>(TSessao SessionId, TTempo SessionTimeout);
