/*
 * Carries the credentials a client sends to log in, plus nullable session details (session id,
 * server version, timeout) marked SwaggerIgnore so the generated API schema documents only
 * ClientId and ClientSecret.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Swashbuckle.AspNetCore.Annotations;

namespace TortaRia.Servico.API.Inicializacao;

public class ClientLogin
{
    /// <summary>
    ///     Identificação do cliente, também conhecida como Token
    /// </summary>
    public string ClientId { get; set; }

    /// <summary>
    ///     Senha para acesso do cliente
    /// </summary>
    public string ClientSecret { get; set; }

    /// <summary>
    ///     Identificador da sessão
    /// </summary>
    [SwaggerIgnore]
    public string? SessionId { get; set; }

    /// <summary>
    /// Versão do Servidor
    /// </summary>
    [SwaggerIgnore]
    public string? Version { get; set; }

    /// <summary>
    /// Tempo Timeout
    /// </summary>
    [SwaggerIgnore]
    public int? SessionTimeout { get; set; }
}
