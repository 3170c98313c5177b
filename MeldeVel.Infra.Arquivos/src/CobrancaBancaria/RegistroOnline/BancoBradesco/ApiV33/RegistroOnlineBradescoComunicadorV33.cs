/*
 * Talks to the bank's JSON API in two steps. ObterToken signs a JWT with the certificate's private
 * key and exchanges it for an access token over a connection that presents the same certificate.
 * ExecutarRequisicao then sends each call with that token and a per-request RSA signature in
 * X-Brad headers. Token, Identificador, Certificado and WsBaseUri are shared settable state that
 * the caller fills in, and Token must be set before ExecutarRequisicao runs. When Simulacao is
 * set, token requests throw, signing is skipped, and responses come from the simulation instead of
 * the network.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV22;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV33.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using Org.BouncyCastle.Security;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV33;

public class RegistroOnlineBradescoComunicadorV33 : IRegistroOnlineCobrancaComunicador
{
    public SimulacaoDeApi? Simulacao { get; set; }
    public string WsBaseUri { get; set; }
    public string ChaveAutenticacao1 { get; set; }
    public string ChaveAutenticacao2 { get; set; }
    public string ChaveAutenticacao3 { get; set; }
    public DataFormat WsFormat => DataFormat.Json;
    public string Token { get; set; }
    public string Identificador { get; set; }
    public X509Certificate2 Certificado { get; set; }
    public EnumTipoAmbienteProcessoApi TipoDeAmbiente { get; set; }
    public List<IParametroApi> ParametrosApi { get; set; }

    public object? ObterToken(object? obj = null)
    {
        if (this.Simulacao != null) throw SimulacaoDeApi.ErroDeObtencaoDeToken();

        var jwt = ObterJwt();

        // SecurityProtocol on ServicePointManager is process-wide, so this affects every
        // connection in the process, not only this client; ExecutarRequisicao sets it again.
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

        // ObterToken posts to WsBaseUri itself with no path added, while ExecutarRequisicao
        // appends complementoUrl, so WsBaseUri must hold the token endpoint for this call and the
        // API base for the other.
        var client = new RestClient(WsBaseUri)
        {
            ClientCertificates = new X509Certificate2Collection()
        };
        client.ClientCertificates.Add(Certificado);

        var requestApi = new RestRequest
        {
            RequestFormat = WsFormat,
            Method = Method.POST
        };

        requestApi.AddHeader("Content-Type", "application/x-www-form-urlencoded");

        // The two AddObject calls add grant_type and assertion as separate parameters of the
        // urlencoded form; a null JWT would go out as an empty assertion.
        requestApi.AddObject(new
        {
            grant_type = "urn:ietf:params:oauth:grant-type:jwt-bearer"
        });

        requestApi.AddObject(new
        {
            assertion = jwt ?? ""
        });

        var response = client.Execute(requestApi);

        object retorno;

        // Any status other than 200, including other 2xx codes, is read as an error body; the
        // caller receives either ErroBradescoApiV33 or TokenBradescoApiV10 as object and must
        // check which.
        if (response.StatusCode != HttpStatusCode.OK)
            retorno = new JsonDeserializer().Deserialize<ErroBradescoApiV33>(response);
        else
            retorno = new JsonDeserializer().Deserialize<TokenBradescoApiV10>(response);

        return retorno;
    }

    public object? ExecutarRequisicao(Method method, object? corpo, string? complementoUrl = null)
    {
        var baseUri = string.IsNullOrEmpty(complementoUrl) ? WsBaseUri : WsBaseUri + complementoUrl;

        // Token must be non-null or Replace throws; the Authorization header sends it as stored,
        // while the signed text uses it without the "Bearer " prefix.
        var tokenSemBearer = Token.Replace("Bearer ", "");

        // This millisecond count is signed and also sent as X-Brad-Nonce.
        var timestamp = DateTime.Now.ConverteDataEmMilesegundosUtcZona(DateTimeKind.Utc).ToString();
        // Uppercase HH is the 24-hour clock, and the local time is labelled with a zero offset.
        var timestamp2 = DateTime.Now.ConverteDataParaString("yyyy-MM-ddTHH:mm:ss-00:00");
        var algoritmo = "SHA256";

        // Eight newline-separated lines in fixed order, with the headers below reusing the same
        // variables so the signed text and the headers agree. For a POST with complementoUrl "/x",
        // the first two lines are "POST" and "/v1/x". The path always starts with /v1 whatever
        // WsBaseUri holds, and corpo enters through its string form, the same value AddBody sends.
        var payload = string.Format("{0}\n", method) +
                      $"/v1{complementoUrl}\n" +
                      $"{Identificador}\n" +
                      $"{corpo}\n" +
                      $"{tokenSemBearer}\n" +
                      $"{timestamp}\n" +
                      $"{timestamp2}\n" +
                      $"{algoritmo}";

        var assinaturaPayload = ObterAssinaturaDaRequisicao(payload);

        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            
        var requestApi = new RestRequest(method)
        {
            RequestFormat = DataFormat.Json,
        };

        requestApi.AddHeader("Authorization", Token);
        requestApi.AddHeader("X-Brad-Nonce", timestamp);
        requestApi.AddHeader("X-Brad-Timestamp", timestamp2);
        requestApi.AddHeader("X-Brad-Algorithm", algoritmo);
        requestApi.AddHeader("X-Brad-Signature", assinaturaPayload);

        requestApi.AddBody(corpo);

        var response = EnviarRequisicao(baseUri, requestApi);

        return response;
    }

    private string ObterAssinaturaDaRequisicao(string request)
    {
        if (this.Simulacao != null)
            return string.Empty;

        return AssinarRequest(request);
    }

    private IRestResponse EnviarRequisicao(string wsBaseUri, IRestRequest requestApi)
    {
        if (this.Simulacao != null)
            return this.Simulacao.Responder(requestApi);

        // Unlike ObterToken, this client attaches no client certificate; the call relies on the
        // token and the signature headers.
        var client = new RestClient(wsBaseUri);
        return client.Execute(requestApi);
    }


    private string AssinarRequest(string request)
    {
        // ExportParameters(true) needs an RSA private key that allows export, and the
        // null-forgiving operators mean a certificate without an RSA private key fails here with
        // an exception.
        var rsaParameters = Certificado!.GetRSAPrivateKey()!.ExportParameters(true);
        using var rsa = RSA.Create();
        rsa.ImportParameters(rsaParameters);
        var data = Encoding.UTF8.GetBytes(request);
        var algoritmo = HashAlgorithmName.SHA256;
        var padding = RSASignaturePadding.Pkcs1;
        var signature = rsa.SignData(data, algoritmo, padding);
        var base64String = Convert.ToBase64String(signature);
        // Converts to base64url without padding, for example "ab+/cQ==" becomes "ab-_cQ".
        var base64Url = base64String.Replace("=", "").Replace("+", "-").Replace("/", "_");
        return base64Url;
    }

    private string ObterJwt()
    {
        // iat and exp are seconds one hour apart, and jti is the millisecond count limited by
        // MaxLength(18).
        var iat = DateTime.Now.ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);
        var exp = DateTime.Now.AddHours(1).ConverteDataEmSegundosUtcZona(DateTimeKind.Utc);
        // The audience is chosen only by TipoDeAmbiente and is fixed here rather than read from
        // WsBaseUri.
        var aud = TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste
            ? "https://proxy.api.prebanco.com.br/auth/server/v1.1/token"
            : "https://openapi.bradesco.com.br/auth/server/v1.1/token";

        var jti = DateTime.Now.ConverteDataEmMilesegundosUtcZona(DateTimeKind.Utc).ToString().MaxLength(18);

        var header = new Dictionary<string, object>
        {
            { "alg", "RS256" },
            { "typ", "JWT" }
        };

        var headerJson = JsonConvert.SerializeObject(header);

        var payload = new Dictionary<string, object>
        {
            { "aud", aud },
            { "sub", ChaveAutenticacao1 },
            { "iat", iat },
            { "exp", exp },
            { "jti", jti },
            { "ver", "1.1" }
        };

        var payloadJson = JsonConvert.SerializeObject(payload);

        var encodedHeader = Base64UrlEncode(Encoding.UTF8.GetBytes(headerJson));
        var encodedPayload = Base64UrlEncode(Encoding.UTF8.GetBytes(payloadJson));
        var unsignedToken = encodedHeader + "." + encodedPayload;

        // The certificate key is turned into a BouncyCastle key pair, and the cast requires an RSA
        // key with CRT parameters.
        var rsaKeyParameters = DotNetUtilities.GetKeyPair(Certificado!.PrivateKey).Private;
        var rsaPrivateKey = (Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters)rsaKeyParameters;

        // Assinar o JWT usando a chave privada RSA
        var signer = SignerUtilities.GetSigner("SHA256withRSA");
        signer.Init(true, rsaPrivateKey);
        // Using unsignedToken.Length as the byte count is correct because base64url text is ASCII,
        // so its character count equals its UTF-8 byte count.
        signer.BlockUpdate(Encoding.UTF8.GetBytes(unsignedToken), 0, unsignedToken.Length);
        var signature = signer.GenerateSignature();

        // Codificar a assinatura em Base64Url
        var encodedSignature = Base64UrlEncode(signature);

        // Montar o JWT assinado
        var signedToken = unsignedToken + "." + encodedSignature;

        return signedToken;
    }

    private static string Base64UrlEncode(byte[] data)
    {
        var base64String = Convert.ToBase64String(data);
        // Same base64url mapping as AssinarRequest; '=' appears only as trailing padding, so
        // TrimEnd gives the same result as removing every '='.
        var base64Url = base64String.TrimEnd('=').Replace('+', '-').Replace('/', '_');
        return base64Url;
    }
}
