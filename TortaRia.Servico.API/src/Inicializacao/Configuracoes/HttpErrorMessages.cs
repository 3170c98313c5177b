/*
 * Lookup of Portuguese titles for HTTP error statuses, plus a format template that names a status.
 */
using System.Collections.Generic;
using System.Net;

namespace TortaRia.Servico.API.Inicializacao.Configuracoes
{
    public static class HttpErrorMessages
    {
        /// <summary>
        /// Composite format string with one placeholder; string.Format(HttpStatusNotFound, 418)
        /// puts 418 into it.
        /// </summary>
        public static string HttpStatusNotFound = "Status Http {0} não foi encontrado";

        /// <summary>
        /// Holds 24 entries, 18 client-error and 6 server-error codes, including the 400, 409 and
        /// 500 statuses the problem-details handler produces. A code that isn't listed, such as
        /// 429, makes the indexer throw KeyNotFoundException, while TryGetValue returns false. A
        /// duplicate key in the initializer would make the type fail to initialize.
        /// </summary>
        public static Dictionary<HttpStatusCode, string> Messages = new()
        {
            { HttpStatusCode.BadRequest, "Solicitação inválida" },
            { HttpStatusCode.Unauthorized, "Não autorizado" },
            { HttpStatusCode.PaymentRequired, "Pagamento necessário" },
            { HttpStatusCode.Forbidden, "Proibido" },
            { HttpStatusCode.NotFound, "Não encontrado" },
            { HttpStatusCode.MethodNotAllowed, "Método não permitido" },
            { HttpStatusCode.NotAcceptable, "Não aceito" },
            { HttpStatusCode.ProxyAuthenticationRequired, "Autenticação de proxy necessária" },
            { HttpStatusCode.RequestTimeout, "Tempo de solicitação esgotado" },
            { HttpStatusCode.Conflict, "Conflito" },
            { HttpStatusCode.Gone, "Perdido" },
            { HttpStatusCode.LengthRequired, "Duração necessária" },
            { HttpStatusCode.PreconditionFailed, "Falha de pré-condição" },
            { HttpStatusCode.RequestEntityTooLarge, "Solicitação da entidade muito extensa" },
            { HttpStatusCode.RequestUriTooLong, "Solicitação de URL muito Longa" },
            { HttpStatusCode.UnsupportedMediaType, "Tipo de mídia não suportado" },
            { HttpStatusCode.RequestedRangeNotSatisfiable, "Solicitação de faixa não satisfatória" },
            { HttpStatusCode.ExpectationFailed, "Falha na expectativa" },
            { HttpStatusCode.InternalServerError, "Erro do servidor interno" },
            { HttpStatusCode.NotImplemented, "Não implementado" },
            { HttpStatusCode.BadGateway, "Porta de entrada ruim" },
            { HttpStatusCode.ServiceUnavailable, "Serviço indisponível" },
            { HttpStatusCode.GatewayTimeout, "Tempo limite da porta de entrada" },
            { HttpStatusCode.HttpVersionNotSupported, "Versão HTTP não suportada" },
        };
    }
}
