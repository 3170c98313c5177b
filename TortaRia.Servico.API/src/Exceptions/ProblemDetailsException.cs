/*
 * Carries an HTTP status code alongside an exception message and builds a readable title for a
 * status code.
 */
using TortaRia.Servico.API.Inicializacao.Configuracoes;
using System;
using System.Net;

namespace TortaRia.Servico.API.Exceptions
{
    public class ProblemDetailsException : Exception
    {
        public HttpStatusCode HttpStatus { get; set; }

        public ProblemDetailsException(string mensagem, HttpStatusCode status) : base(mensagem)
        {
            HttpStatus = status;
        }

        public ProblemDetailsException(string mensagem, Exception inner, HttpStatusCode status) : base(mensagem, inner)
        {
            HttpStatus = status;
        }

        /// <summary>
        /// Looks up the configured message table first, then the enum member name, and finally
        /// formats HttpStatusNotFound with the numeric code, as for an undefined code such as 599.
        /// </summary>
        public static string ObterTituloPorStatusHttp(HttpStatusCode status)
        {
            if (HttpErrorMessages.Messages.TryGetValue(status, out var title))
            {
                return title;
            }

            return Enum.GetName(typeof(HttpStatusCode), status) ?? string.Format(HttpErrorMessages.HttpStatusNotFound, (int)status);
        }
    }
}
