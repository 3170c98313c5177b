/*
 * An exception that carries the HTTP status to answer with, plus a helper that gives a status a
 * title. The title is the text from HttpErrorMessages.Messages if there is one, else the
 * HttpStatusCode member name.
 */
using System.ComponentModel.DataAnnotations;
using System.Net;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Web.API.Exceptions;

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

    public static string ObterTituloPorStatusHttp(HttpStatusCode status)
    {
        // A code with neither a message nor an enum member, such as 499, gets HttpStatusNotFound
        // formatted with the number 499.
        return HttpErrorMessages.Messages.TryGetValue(status, out var message)
            ? message
            : Enum.GetName(typeof(HttpStatusCode), status) ?? string.Format(HttpErrorMessages.HttpStatusNotFound, (int)status);
    }
}
