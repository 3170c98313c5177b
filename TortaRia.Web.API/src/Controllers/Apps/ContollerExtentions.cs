/*
 * Builds a signed JWT for a logged-in session and wraps it in an authentication result with its
 * creation and expiry times. The token carries the user name as identity and claims for a random
 * id, issuer, audience, expiry and the encrypted session. It is signed with HMAC-SHA256 using the
 * configured symmetric key. That same key string also encrypts the session claim, so one setting
 * both signs the token and protects its payload.
 */
using TortaRia.Web.API.Extensions;
using TortaRia.Web.API.Inicializacao;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Principal;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using System;

namespace TortaRia.Web.API.Controllers.Apps
{
    /// <summary>
    /// Result returned to the client after a token is issued; Token holds the compact serialized
    /// JWT.
    /// </summary>
    public class ResultadoDaAutenticacao
    {
        public bool Authenticated { get; set; }
        public DateTime Created { get; set; }
        public DateTime Expiration { get; set; }
        public string Token { get; set; }
        public string Message { get; set; }
    }

    public static class ContollerExtentions
    {
        public static ResultadoDaAutenticacao ObterToken(this TortaRia.Web.API.Inicializacao.SessionContext session, TokenConfigurations tokenConfigurations)
        {
            var dataCriacao = DateTime.Now;
            // Expiry is local creation time plus the configured lifetime, e.g. created 10:00 with
            // a 30-minute lifetime gives 10:30.
            var dataExpiracao = dataCriacao.AddMinutes(tokenConfigurations.TokenLifetimeInMinutes);

            // GenericIdentity with authentication type "Login" supplies the name claim from the
            // session's user name.
            ClaimsIdentity identity = new ClaimsIdentity(
                new GenericIdentity(session.UsuarioESenha.UserName, "Login"),
                [
                    new Claim("jti", Guid.NewGuid().ToString("N")),
                    new Claim("iss", tokenConfigurations.Issuer),
                    new Claim("aud", tokenConfigurations.Audience),
                    new Claim("exp", dataExpiracao.Ticks.ToString()),
                    new Claim("SS1_DE", session.SerializerCrypt(tokenConfigurations.SymmetricSecurityKey)),
                ]);

            JwtSecurityTokenHandler handler = new JwtSecurityTokenHandler();
            // The key bytes are the UTF-8 encoding of the configured key string.
            var signingConfigurations = new
                SigningCredentials(
                    new SymmetricSecurityKey(Encoding.UTF8.GetBytes(tokenConfigurations.SymmetricSecurityKey)),
                    SecurityAlgorithms.HmacSha256);

            // NotBefore and Expires bound the token's validity to the same window reported in the
            // result.
            var securityToken = handler.CreateToken(new SecurityTokenDescriptor
            {
                Issuer = string.Empty,
                Audience = string.Empty,
                SigningCredentials = signingConfigurations,
                Subject = identity,
                NotBefore = dataCriacao,
                Expires = dataExpiracao,
            });

            string token = handler.WriteToken(securityToken);

            var resultado = new ResultadoDaAutenticacao
            {
                Authenticated = true,
                Created = dataCriacao,
                Expiration = dataExpiracao,
                Token = token,
                Message = "OK",
            };

            return resultado;

        }


    }
}
