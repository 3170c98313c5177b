/*
 * Issues a signed JWT for a session. It builds a claims identity from the client id plus a
 * serialized copy of the session, then signs the token with HMAC-SHA256 using the configured
 * symmetric key. It returns the token in ResultadoDaAutenticacao together with its creation and
 * expiry times.
 */
using TortaRia.Servico.API.Inicializacao.Configuracoes;
using TortaRia.Web.API.Extensions;
using Microsoft.IdentityModel.Tokens;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;

namespace TortaRia.Servico.API.Controllers.Apps
{
    public static class ContollerExtentions
    {
        public static ResultadoDaAutenticacao ObterToken(this SessionContext session, TokenConfigurations tokenConfigurations)
        {
            // Local time; this same instant becomes both NotBefore and Created.
            var dateTimeCreated = DateTime.Now;
            // For example, a TokenLifetimeInMinutes of 60 makes the token expire one hour after
            // creation.
            var dateTimeExpired = dateTimeCreated.AddMinutes(tokenConfigurations.TokenLifetimeInMinutes);
            // The exp claim carries DateTime ticks as a string, and SS1_DE carries the session
            // output of SerializerCrypt, which is given the same key that signs the token.
            var identity = new ClaimsIdentity(
            new System.Security.Principal.GenericIdentity(session.ClientLogin.ClientId, "Login"),
            new[]
            {
                new Claim("jti", Guid.NewGuid().ToString("N")),
                new Claim("iss", tokenConfigurations.Issuer),
                new Claim("aud", tokenConfigurations.Audience),
                new Claim("exp", dateTimeExpired.Ticks.ToString()),
                new Claim("SS1_DE", session.SerializerCrypt(tokenConfigurations.SymmetricSecurityKey))
            }
            );
            var handler = new JwtSecurityTokenHandler();
            // The signing key bytes are the UTF-8 encoding of the configured key string.
            var signingConfigurationscredentials = new SigningCredentials(
                new SymmetricSecurityKey(
                    Encoding.UTF8.GetBytes(
                        tokenConfigurations.SymmetricSecurityKey)),
                        SecurityAlgorithms.HmacSha256);
            // Issuer and Audience on the descriptor are empty, so the configured values are
            // supplied only through the identity's iss and aud claims.
            var securityToken = handler.CreateToken(new SecurityTokenDescriptor
            {
                Issuer = string.Empty,
                Audience = string.Empty,
                SigningCredentials = signingConfigurationscredentials,
                Subject = identity,
                NotBefore = dateTimeCreated,
                Expires = dateTimeExpired
            });
            var token = handler.WriteToken(securityToken);
            // This method has no failure result: Authenticated is always true and Message is
            // always "OK".
            return new ResultadoDaAutenticacao()
            {
                Authenticated = true,
                Created = dateTimeCreated,
                Expiration = dateTimeExpired,
                Token = token,
                Message = "OK"
            };
        }
    }

    /// <summary>
    /// Response shape for an issued token; Created and Expiration echo the times used for NotBefore
    /// and Expires.
    /// </summary>
    public class ResultadoDaAutenticacao
    {
        public bool Authenticated { get; set; }
        public DateTime Created { get; set; }
        public DateTime Expiration { get; set; }
        public string Token { get; set; }
        public string Message { get; set; }
    }
}
