/*
 * Configures the web API host. ConfigureServices registers controllers with a global action
 * filter, Swagger, null-omitting JSON, JWT bearer authentication, and then the domain and
 * infrastructure dependency sets. Configure builds the pipeline in this order: static files, OData
 * batching, routing, CORS, authorization, controller endpoints. Token settings are bound once from
 * configuration, registered as a singleton and captured by the JWT options.
 */
using TortaRia.Web.API.Extensions;
using TortaRia.Web.API.Inicializacao.Configuracoes;
using TortaRia.Web.API.Inicializacao.ServiceLayers;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.OData;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using TortaRia.InjecaoDependencia;

namespace TortaRia.Web.API.Inicializacao;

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

        // Invalid model state no longer produces an automatic 400 response, so filters and actions
        // still run when validation fails.
        services.Configure<ApiBehaviorOptions>(options => { options.SuppressModelStateInvalidFilter = true; });

        services.AddSwaggerGen(c => { c.SwaggerDoc("v1", new() { Title = "TortaRia.Web.Api", Version = "v1" }); });
        services.AddControllers().AddJsonOptions(options =>
        {
            options.JsonSerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
        });
        ConfigureAuthentication(services);

        WebConfiguration.AtribuiaAmbientes(services, Configuration);

        // Registrations run in this order: domain, shared infrastructure, web-specific. Because
        // the last registration of an interface wins, the web bindings below override earlier
        // ones.
        InjecaoDependenciasParaDominio.CarregarInjecaoDependenciaDominio(services);

        TortaRia.InjecaoDependencia.InjecaoDependenciasParaInfraBanco.CarregarInjecaoDependenciaParaInfra(services);

        services.AdicionarBindingsScopedParaInfraWeb();
        services.AdicionarBindingsScopedParaDominioWeb();
    }

    private TokenConfigurations ConfigureToketns(IServiceCollection services)
    {
        var tokenConfigurations = new TokenConfigurations();
        // Binds the section onto a fresh instance at startup. A missing section leaves the string
        // properties null.
        new ConfigureFromConfigurationOptions<TokenConfigurations>(
            Configuration.GetSection("TokenConfigurations"))
            .Configure(tokenConfigurations);

        services.AddSingleton(tokenConfigurations);
        return tokenConfigurations;
    }

    private void ConfigureAuthentication(IServiceCollection services)
    {
        var tokenConfigurations = ConfigureToketns(services);

        services.AddAuthentication(authOptions =>
        {
            authOptions.DefaultAuthenticateScheme = JwtBearerDefaults.AuthenticationScheme;
            authOptions.DefaultChallengeScheme = JwtBearerDefaults.AuthenticationScheme;
        })
        .AddJwtBearer(bearerOptions =>
        {
            var paramsValidation = bearerOptions.TokenValidationParameters;
            // This lambda runs when the JWT options are first built. If SymmetricSecurityKey is
            // null, GetBytes throws at that point.
            paramsValidation.IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(tokenConfigurations.SymmetricSecurityKey));
            paramsValidation.ValidAudience = tokenConfigurations.Audience;
            paramsValidation.ValidIssuer = tokenConfigurations.Issuer;
            paramsValidation.ValidateIssuerSigningKey = true;
            paramsValidation.ValidateLifetime = true;
            // No clock tolerance: a token is rejected as soon as its expiry passes, instead of
            // after the library's default five-minute allowance.
            paramsValidation.ClockSkew = TimeSpan.Zero;
            bearerOptions.Events = new JwtBearerEvents
            {
                OnAuthenticationFailed = OnAuthenticationFailed,
                OnTokenValidated = OnTokenValidated,
            };
        });

        services.AddAuthorization(auth =>
        {
            // Because the policy names the JWT scheme, authorization authenticates with that
            // scheme itself. A request passes only if it is authenticated and carries a claim
            // named SessionContext.StoredContext, whatever that claim's value.
            auth.DefaultPolicy = new AuthorizationPolicyBuilder()
                .AddAuthenticationSchemes(JwtBearerDefaults.AuthenticationScheme)
                .RequireAuthenticatedUser()
                .RequireClaim(SessionContext.StoredContext)
                .Build();
        });
    }

    private static Task OnTokenValidated(TokenValidatedContext arg)
    {
        System.Console.WriteLine(arg);
        return Task.CompletedTask;
    }

    private static Task OnAuthenticationFailed(AuthenticationFailedContext arg)
    {
        System.Console.WriteLine(arg.Exception);
        return Task.CompletedTask;
    }

    public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
        if (env.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
            app.UseSwagger();
            app.UseSwaggerUI(c => c.SwaggerEndpoint("/swagger/v1/swagger.json", "TortaRia.Api v1"));
        }

        app.UseHttpsRedirection();
        // Default files runs before static files, so a request for a directory is rewritten to its
        // default document, which static files then serves from the same folder.
        app.UseDefaultFiles(new DefaultFilesOptions { FileProvider = new PhysicalFileProvider(ObterDiretoriowwwroot()) });
        // Adds a content type for .properties. Files with that extension are absent from the
        // default mapping and would otherwise not be served.
        app.UseStaticFiles(new StaticFileOptions
        {
            FileProvider = new PhysicalFileProvider(ObterDiretoriowwwroot()),
            ContentTypeProvider = new FileExtensionContentTypeProvider
            {
                Mappings = { [".properties"] = "application/x-msdownload" }
            }
        });

        app.UseODataBatching();
        app.UseRouting();

        app.UseCors(x => x
            .AllowAnyOrigin()
            .AllowAnyHeader()
            .AllowAnyMethod()
            .AllowAnyHeader());

        app.UseAuthorization();
        app.UseProblemDetailsExceptionHandler();
        app.UseEndpoints(endpoints => { endpoints.MapControllers(); });
    }

    private string ObterDiretoriowwwroot()
    {
        // Development resolves wwwroot under the working directory; other environments resolve it
        // next to the executable. If MainModule is null, the directory falls back to empty and the
        // result is the relative path wwwroot.
        return Environment.IsDevelopment()
            ? Path.Combine(Directory.GetCurrentDirectory(), "wwwroot")
            : Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule?.FileName) ?? String.Empty,
                "wwwroot");
    }
}
