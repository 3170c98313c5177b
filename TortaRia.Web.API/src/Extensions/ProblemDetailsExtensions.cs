/*
 * Installs an exception-handling endpoint that turns any unhandled exception into an RFC 7807
 * application/problem+json response. The handler reads the failing exception from
 * IExceptionHandlerFeature and chooses a status from the exception type. It builds the body with
 * GerarProblema, logs it under a logger named after the request path, and writes the serialized
 * ProblemDetails. GerarProblema is public, so other code can build the same shape.
 */
using System.Net;
using System.Text.Json;
using TortaRia.Web.API.Exceptions;
using log4net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Web.API.Extensions;

public static class ProblemDetailsExtensions
{
    public static void UseProblemDetailsExceptionHandler(this IApplicationBuilder app)
    {
        app.UseExceptionHandler(builder =>
        {
            builder.Run(async context =>
            {
                var exceptionHandlerFeature = context.Features.Get<IExceptionHandlerFeature>();
                // Without the feature there is no exception to report, so the handler writes
                // nothing.
                if (exceptionHandlerFeature == null)
                {
                    return;
                }

                var _log = LogManager.GetLogger(exceptionHandlerFeature.Path);
                var exception = exceptionHandlerFeature.Error;

                // The first matching arm wins. ProblemDetailsException supplies its own
                // HttpStatus, BadHttpRequestException maps to 400, ValidationException maps to
                // 409, and every other exception maps to 500.
                var problemDetails = exception switch
                {
                    ProblemDetailsException detalhesDoProblemaException => GerarProblema(context, detalhesDoProblemaException.HttpStatus, detalhesDoProblemaException),
                    BadHttpRequestException badHttpRequestException => GerarProblema(context, HttpStatusCode.BadRequest, badHttpRequestException),
                    System.ComponentModel.DataAnnotations.ValidationException validationException => GerarProblema(context, HttpStatusCode.Conflict, validationException),
                    _ => GerarProblema(context, HttpStatusCode.InternalServerError, exception)
                };

                // GerarProblema always sets Status, so the null-forgiving access does not fail
                // here.
                context.Response.StatusCode = problemDetails.Status!.Value;
                context.Response.ContentType = "application/problem+json";

                _log.Error(problemDetails.Detail, exception);
                var json = JsonSerializer.Serialize(problemDetails);
                await context.Response.WriteAsync(json);
            });
        });
    }

    public static ProblemDetails GerarProblema(HttpContext context, HttpStatusCode status, Exception exception)
    {
        // Only one level of nesting is unwrapped: an inner exception's message replaces the outer
        // one, and deeper causes are not followed.
        var messageError = exception.InnerException == null ? exception.Message : exception.InnerException.Message;

        var problem = new ProblemDetails
        {
            Instance = context.Request.HttpContext.Request.Path,
            Title = ProblemDetailsException.ObterTituloPorStatusHttp(status),
            Status = (int)status,
            Detail = messageError
        };
        // The full ToString of the exception, including the stack trace and inner exceptions, is
        // sent in the response body under the stack extension.
        problem.Extensions.Add("stack", exception.ToString());
        return problem;
    }

}
