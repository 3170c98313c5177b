/*
 * Configures the API host: ConfigureServices registers controllers, Swagger, JSON options, JWT
 * bearer authentication and the domain and infrastructure bindings, and Configure assembles the
 * request pipeline. Token settings bound from configuration serve both bearer validation and the
 * DI container as one singleton instance. The environment returned by ServiceConfiguration feeds
 * the infrastructure bindings, so that call must come first.
 */
using System;
using System.Text;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using TortaRia.InjecaoDependencia;
using TortaRia.Servico.API.Extensions;
using TortaRia.Servico.API.Inicializacao;
using TortaRia.Servico.API.Inicializacao.Configuracoes;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.OData;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Microsoft.OpenApi.Models;

namespace TortaRia.Servico.API;

public class Startup
{
    public Startup(IConfiguration configuration, IWebHostEnvironment environment)
    {
        Configuration = configuration;
        Environment = environment;
    }

    private IConfiguration Configuration { get; }

    private IWebHostEnvironment Environment { get; }

    public void ConfigureServices(IServiceCollection services)
    {
        services.AddControllers(x => x.Filters.Add<ActionFilter>());
        services.AddHealthChecks();
        // Automatic 400 responses for invalid model state are turned off, so ActionFilter and the
        // actions receive requests with invalid models and must handle them.
        services.Configure<ApiBehaviorOptions>(options => { options.SuppressModelStateInvalidFilter = true; });

        services.AddSwaggerGen(c =>
        {
            // The document name v3 must match the /swagger/v3/swagger.json endpoint given to
            // SwaggerUI in Configure.
            c.SwaggerDoc("v3", new OpenApiInfo { Title = "TortaRia.Servico.API", Version = "v3" });
            var securityScheme = new OpenApiSecurityScheme
                                 {
                                     Name = "Authorization",
                                     Description = "Informe o JWT. Ex: Bearer {seu token}",
                                     In = ParameterLocation.Header,
                                     Type = SecuritySchemeType.Http,
                                     Scheme = "bearer",
                                     BearerFormat = "JWT",
                                     Reference = new OpenApiReference
                                                 {
                                                     Type = ReferenceType.SecurityScheme,
                                                     Id = "Bearer"
                                                 }
                                 };
            c.AddSecurityDefinition("Bearer", securityScheme);
            // A global requirement on the Bearer scheme makes Swagger UI send the Authorization
            // header with every operation.
            c.AddSecurityRequirement(new OpenApiSecurityRequirement { { securityScheme, Array.Empty<string>() } });
        });
        // This second AddControllers call only reaches the MVC builder to set JSON options, which
        // leave null properties out of serialized responses.
        services.AddControllers().AddJsonOptions(options =>
                                       options.JsonSerializerOptions.DefaultIgnoreCondition =
                                           JsonIgnoreCondition.WhenWritingNull);

        ConfigureAuthentication(services);
        // The environment returned here is passed to the infrastructure API bindings below, so
        // this call must stay before them.
        var ambiente = ServiceConfiguration.AtribuiaAmbientes(services, Configuration);
        services.CarregarInjecaoDependenciaDominio();
        services.CarregarInjecaoDependenciaParaInfra();

        // servicos da API do TortaRia...
        services.AdicionarBindingsScopedParaDominioServicoApi();
        services.AdicionarBindingsScopedParaInfraServicoApi(ambiente);
    }

    private TokenConfigurations ConfigureToketns(IServiceCollection services)
    {
        var tokenConfigurations = new TokenConfigurations();
        // Binds the TokenConfigurations section into a fresh instance right away instead of
        // through IOptions, so the values are available as a plain object.
        new ConfigureFromConfigurationOptions<TokenConfigurations>(Configuration.GetSection("TokenConfigurations"))
            .Configure(tokenConfigurations);
        // That same instance is registered as a singleton, so injected consumers see exactly the
        // values used for token validation.
        services.AddSingleton(tokenConfigurations);
        return tokenConfigurations;
    }

    private void ConfigureAuthentication(IServiceCollection services)
    {
        // Token settings are loaded first because the bearer options lambda captures them; that
        // lambda runs when the options are first resolved, and a null SymmetricSecurityKey makes
        // Encoding.GetBytes throw there.
        var tokenConfigurations = ConfigureToketns(services);
        services.AddAuthentication(authOptions =>
                {
                    authOptions.DefaultAuthenticateScheme = "Bearer";
                    authOptions.DefaultChallengeScheme = "Bearer";
                })
                .AddJwtBearer(bearerOptions =>
                {
                    var paramsValidation = bearerOptions.TokenValidationParameters;
                    paramsValidation.IssuerSigningKey =
                        new SymmetricSecurityKey(Encoding.UTF8.GetBytes(tokenConfigurations.SymmetricSecurityKey));
                    paramsValidation.ValidAudience = tokenConfigurations.Audience;
                    paramsValidation.ValidIssuer = tokenConfigurations.Issuer;

                    // Valida a assinatura de um token recebido
                    paramsValidation.ValidateIssuerSigningKey = true;

                    // Verifica se um token recebido ainda é válido
                    paramsValidation.ValidateLifetime = true;

                    // Tempo de tolerância para a expiração de um token (utilizado
                    // caso haja problemas de sincronismo de horário entre diferentes
                    // computadores envolvidos no processo de comunicação)
                    paramsValidation.ClockSkew = TimeSpan.Zero;
                    // Both handlers only write to the console and return completed tasks, so they
                    // leave the authentication outcome unchanged.
                    bearerOptions.Events = new JwtBearerEvents { OnAuthenticationFailed = OnAuthenticationFailed, OnTokenValidated = OnTokenValidated };
                });

        // Ativa o uso do token como forma de autorizar o acesso a recursos deste projeto
        services.AddAuthorization(auth =>
        {
            // The default policy authenticates through the Bearer scheme and needs an
            // authenticated user with an SS1_DE claim of any value, so a valid token lacking that
            // claim is refused.
            auth.DefaultPolicy = new AuthorizationPolicyBuilder("Bearer")
                                 .RequireAuthenticatedUser()
                                 .RequireClaim("SS1_DE")
                                 .Build();
        });
    }

    private static Task OnTokenValidated(TokenValidatedContext arg)
    {
        Console.WriteLine(arg);
        return Task.CompletedTask;
    }

    private static Task OnAuthenticationFailed(AuthenticationFailedContext arg)
    {
        Console.WriteLine(arg.Exception);
        return Task.CompletedTask;
    }

    public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
        if (env.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }

        app.UseHealthChecks("/health");
        app.UseSwagger();
        app.UseSwaggerUI(c =>
        {
            c.SwaggerEndpoint("/swagger/v3/swagger.json", "TortaRia.Servico.API v3");
            c.RoutePrefix = "swagger";
        });

        app.UseHttpsRedirection();
        app.UseDefaultFiles();
        // OData batching must come before UseRouting so batch requests are split before individual
        // routes are matched.
        app.UseODataBatching();

        app.UseRouting();

        // CORS sits between UseRouting and UseAuthorization, the order ASP.NET Core requires, and
        // accepts any origin, header and method.
        app.UseCors(x => x.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod().AllowAnyHeader());
        // Authorization follows routing so it can read the selected endpoint's metadata; the
        // exception handler added next only sees exceptions thrown after it, during endpoint
        // execution.
        app.UseAuthorization();

        // Trata as excessões
        app.UseProblemDetailsExceptionHandler();
        app.UseEndpoints(endpoints => { endpoints.MapControllers(); });
    }
}
