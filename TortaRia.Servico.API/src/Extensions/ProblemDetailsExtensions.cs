/*
 * Turns unhandled exceptions into application/problem+json responses. The handler from
 * UseProblemDetailsExceptionHandler picks a status from the exception type and builds the body
 * through GerarProblema. It then logs the problem with log4net and writes it as JSON.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Text.Json;
using TortaRia.Servico.API.Exceptions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using log4net;
using Microsoft.AspNetCore.Diagnostics;
using IApplicationBuilder = Microsoft.AspNetCore.Builder.IApplicationBuilder;

namespace TortaRia.Servico.API.Extensions;

public static class ProblemDetailsExtensions
{
    public static void UseProblemDetailsExceptionHandler(this IApplicationBuilder app)
    {
        app.UseExceptionHandler(builder =>
            builder.Run(async context =>
            {
                var exceptionHandlerFeature = context.Features.Get<IExceptionHandlerFeature>();
                // Without the feature nothing is written, so the response body stays empty.
                if (exceptionHandlerFeature != null)
                {
                    // The logger is named after the path of the request that failed.
                    var _log = LogManager.GetLogger(exceptionHandlerFeature.Path);

                    var exception = exceptionHandlerFeature.Error;

                    // ProblemDetailsException carries its own status. BadHttpRequestException maps
                    // to 400, ValidationException to 409 and anything else to 500.
                    var problemDetails = exception switch
                    {
                        ProblemDetailsException detalhesDoProblemaException => GerarProblema(context, detalhesDoProblemaException.HttpStatus, detalhesDoProblemaException),
                        BadHttpRequestException =>
                            GerarProblema(context, HttpStatusCode.BadRequest, exception),
                        ValidationException =>
                            GerarProblema(context, HttpStatusCode.Conflict, exception),
                        _ => GerarProblema(context, HttpStatusCode.InternalServerError, exception)
                    };

                    context.Response.StatusCode = (int)problemDetails.Status;
                    context.Response.ContentType = "application/problem+json";

                    _log.Error(problemDetails.Detail, exception);

                    var json = JsonSerializer.Serialize(problemDetails);
                    await context.Response.WriteAsync(json);
                }
            })
        );
    }

    /// <summary>
    /// Detail uses the first inner exception's message when there is one. For example,
    /// Exception("a", new Exception("b")) yields Detail "b", and a deeper nesting still shows only
    /// that first inner message. Title comes from ProblemDetailsException.ObterTituloPorStatusHttp
    /// for the chosen status.
    /// </summary>
    public static ProblemDetails GerarProblema(HttpContext context, HttpStatusCode status, Exception exception)
    {
        var errorMessage = exception.InnerException == null ? exception.Message : exception.InnerException.Message;
        var problem = new ProblemDetails
        {
            Instance = context.Request.HttpContext.Request.Path,
            Title = ProblemDetailsException.ObterTituloPorStatusHttp(status),
            Status = (int)status,
            Detail = errorMessage
        };

        return problem;
    }
}
