/*
 * Sends WhatsApp messages through the external messaging API, first obtaining a JWT when the one
 * held in ParametroMensagem is missing or expired. Enviar builds a JSON body for each message
 * (formatted phone, text, contacts and base64 attachments) and posts it. An Unauthorized reply
 * re-checks the token and resends, up to three calls per message, counted in the instance field
 * quantidadeRequisicoes; because that counter belongs to the instance, concurrent Enviar calls on
 * one instance share it. EhAmbienteProducao picks the production or staging host for both the
 * token and message endpoints. ObterAnexosAgrupado merges PDFs into one temporary file that a
 * message can send.
 */
using System.Net;
using MeldeVel.Dominio.WhatsApp;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using SimpleJson;
using Method = RestSharp.Method;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.WhatsApp;

public class TodasAsMensagemWhatsApp : ITodasAsMensagemWhatsApp
{
    public string UriToken => "https://mensageria.example";
    public string UriTokenTeste => "https://mensageria-stg.example";

    public string UriBase => "https://mensageria.example/api";
    public string UriBaseTeste => "https://mensageria-stg.example/api";

    public bool EhAmbienteProducao { get; set; }

    /// <summary>
    /// Both URLs read EhAmbienteProducao on every call, so changing it between calls switches the
    /// target environment.
    /// </summary>
    private string UrlBaseApi => EhAmbienteProducao ? UriBase : UriBaseTeste;
    private string UrlBaseApiToken => EhAmbienteProducao ? UriToken : UriTokenTeste;

    /// <summary>
    /// Number of HTTP calls made for the message currently being sent; it is reset before each
    /// message and incremented after each call.
    /// </summary>
    private int quantidadeRequisicoes = 0;

    private readonly IComunicacaoWhatsApp _comunicacaoWhatsApp;

    public TodasAsMensagemWhatsApp(IComunicacaoWhatsApp comunicacaoWhatsApp)
    {
        _comunicacaoWhatsApp = comunicacaoWhatsApp;
    }


    public void Enviar(ParametroMensagem parametroMensagem)
    {
        // The token is checked once up front and stored back into parametroMensagem, so every
        // message in the loop reuses it.
        ObterEPreencherTokenCasoNecessario(parametroMensagem);


        foreach (var mensagem in parametroMensagem.Mensagens)
        {
            var objCorpo = ObterCorpoMensagem(mensagem);
            // Reset here so that each message gets its own three-call budget for Unauthorized
            // retries.
            quantidadeRequisicoes = 0;
            ExecutarRequisicaoApi(Method.POST, parametroMensagem, objCorpo);
        }
    }

    /// <summary>
    /// Posts one message body and turns any reply other than OK or Created into an exception. On
    /// Unauthorized it recurses while fewer than three calls were made: calls 1 and 2 retry, and a
    /// third Unauthorized throws with the API's status and detail. The retry renews the token only
    /// if it has expired, otherwise it resends with the same token. BadRequest and
    /// InternalServerError throw with the parsed status and detail when the body contains '{'.
    /// Otherwise they, like every other status, reach the generic exception built from the status
    /// code, error message and raw content.
    /// </summary>
    private void ExecutarRequisicaoApi(Method method, ParametroMensagem parametroMensagem, object? objCorpo = null)
    {
        var rota = "/Webhook/enviarMensagem";
        string url = UrlBaseApi + rota;
        var response = _comunicacaoWhatsApp.EnviarMensagem(url, method, parametroMensagem.WhatsAppToken.token, objCorpo);
        quantidadeRequisicoes++;
        
        switch (response.StatusCode)
        {
            case (HttpStatusCode.OK or HttpStatusCode.Created):
                return;
            case HttpStatusCode.Unauthorized:


                var quantidadeMaximaPermitidaDeRequisicao = 3;

                if (quantidadeRequisicoes < quantidadeMaximaPermitidaDeRequisicao)
                {
                    ObterEPreencherTokenCasoNecessario(parametroMensagem);
                    ExecutarRequisicaoApi(method, parametroMensagem, objCorpo);
                    return;
                }

                var informacaoErro =
                    new RestSharp.Deserializers.JsonDeserializer().Deserialize<WhatsAppRetornoApi>(response);
                // Line breaks in detail are replaced with spaces so the exception message stays on
                // one line.
                throw new Exception($"Erro no envio da mensagem para API WhatsApp [{informacaoErro.status} - {informacaoErro.detail.Replace("\n"," ")}]");
            case HttpStatusCode.BadRequest:
                if (response.Content.Contains("{"))
                {
                    var informacaoErroGenericoDaApi =
                        new RestSharp.Deserializers.JsonDeserializer().Deserialize<WhatsAppRetornoApi>(response);
                    throw new Exception($"Erro no envio da mensagem para API WhatsApp [{informacaoErroGenericoDaApi.status} - {informacaoErroGenericoDaApi.detail.Replace("\n"," ")}]");
                }

                break;
            case HttpStatusCode.InternalServerError:
                if (response.Content.Contains("{"))
                {
                    var informacaoErroApiServidor =
                        new RestSharp.Deserializers.JsonDeserializer().Deserialize<WhatsAppRetornoApi>(response);
                    throw new Exception($"Erro no envio da mensagem para API WhatsApp [{informacaoErroApiServidor.status} - {informacaoErroApiServidor.detail.Replace("\n"," ")}]");
                }

                break;
        }

        throw new Exception($"Erro no envio da mensagem para API WhatsApp [{response.StatusCode}] {response.ErrorMessage} {response.Content}"
            .Trim());
    }

    /// <summary>
    /// Builds the payload: numeroDaYvi holds the formatted base phone. contatos is always added,
    /// possibly as an empty list, while anexos is added only when at least one listed file exists.
    /// </summary>
    private object? ObterCorpoMensagem(Mensagem mensagem)
    {
        var objCorpo = new JsonObject
        {
            ["numeroDaYvi"] = ObterNumeroTelefoneFormatado(mensagem.TelefoneBase),
            ["mensagem"] = mensagem.TextoMensagem,
        };

        PreencherContatos(objCorpo, mensagem.Contatos);
        PreencherAnexos(objCorpo, mensagem.Anexos);

        // For a grouped attachment, the first path is the temporary merged PDF. It is deleted
        // here, after PreencherAnexos has already encoded its bytes into the body, so this step
        // must stay after that call.
        if (mensagem.AnexoAgrupado && mensagem.Anexos.Any() && System.IO.File.Exists(mensagem.Anexos.FirstOrDefault()))
        {
            File.Delete(mensagem.Anexos.FirstOrDefault());
        }

        return objCorpo;
    }

    private void PreencherAnexos(JsonObject objCorpo, List<string> caminhoAnexos)
    {
        var jsonAnexos = new List<JsonObject>();
        var anexos = ObterAnexos(caminhoAnexos);

        // When no listed file exists, the anexos key is omitted entirely rather than sent as an
        // empty list.
        if (!anexos.Any()) return;

        foreach (var anexo in anexos)
        {
            var jsonAnexo = new JsonObject
            {
                ["nome"] = anexo.Nome,
                ["base64"] = anexo.Base64,
            };
            jsonAnexos.Add(jsonAnexo);
        }

        objCorpo.Add("anexos", jsonAnexos);
    }

    private List<Anexo> ObterAnexos(List<string> caminhoAnexos)
    {
        var anexos = new List<Anexo>();
        foreach (var caminhoAnexo in caminhoAnexos)
        {
            // Missing files are skipped without error, so a bad path silently drops that
            // attachment.
            if (!System.IO.File.Exists(caminhoAnexo))
            {
                continue;
            }
            var file = new System.IO.FileInfo(caminhoAnexo);
            var fileBytes = System.IO.File.ReadAllBytes(caminhoAnexo);
            // The name keeps only the text before the first dot, so relatorio.final.pdf is sent as
            // relatorio.
            anexos.Add(new Anexo
            {
                Nome = file.Name.Split('.')[0],
                Base64 = Convert.ToBase64String(fileBytes),
            });
        }

        return anexos;
    }

    private void PreencherContatos(JsonObject objCorpo, List<Contato> contatos)
    {
        var jsonContatos = new List<JsonObject>();
        foreach (var contato in contatos)
        {
            var jsonContato = new JsonObject
            {
                ["nome"] = contato.Nome,
                ["numero"] = ObterNumeroTelefoneFormatado(contato.Telefone),
            };
            jsonContatos.Add(jsonContato);
        }

        objCorpo.Add("contatos", jsonContatos);
    }

    /// <summary>
    /// The 55 prefix is added only when missing: 11999990000 becomes 5511999990000, while
    /// 5511999990000 keeps its prefix. Both then pass through RemovaSimbolos and RemovaEspacos.
    /// Null or empty input returns an empty string.
    /// </summary>
    private string ObterNumeroTelefoneFormatado(string telefone)
    {
        if (string.IsNullOrEmpty(telefone))
            return string.Empty;

        return telefone.StartsWith("55")
            ? telefone.RemovaSimbolos().RemovaEspacos()
            : ("55" + telefone).RemovaSimbolos().RemovaEspacos();
    }

    /// <summary>
    /// Returns the stored token while its expiry has not passed. Otherwise it authenticates with
    /// ApiUsuarioNome and ApiChaveSecreta, stores the new token on parametroMensagem and returns
    /// it. A non-OK status, or an OK reply without a token, throws.
    /// </summary>
    public WhatsAppToken ObterEPreencherTokenCasoNecessario(ParametroMensagem parametroMensagem)
    {
        if (TokenEhValido(parametroMensagem.WhatsAppToken?.token ?? string.Empty))
            return parametroMensagem.WhatsAppToken;

        var rota = "/authenticate";
        string url = (UrlBaseApiToken + rota).Trim();

        var corpo = new JsonObject
        {
            ["username"] = parametroMensagem.ApiUsuarioNome,
            ["password"] = parametroMensagem.ApiChaveSecreta,
        };

        var response = _comunicacaoWhatsApp.Autenticar(url, corpo);

        // The error text prefers the response body and falls back to the transport exception's
        // message. Double quotes are replaced with spaces because the text is embedded in the
        // exception message.
        var retorno = (string.IsNullOrEmpty(response.Content) ? response.ErrorException?.Message?.RemovaSimbolos()?.Replace("\"", " ") : response.Content?.RemovaSimbolos()?.Replace("\"", " "));
        object? objRetorno = response.StatusCode is not HttpStatusCode.OK
            ? $"Erro: na tentativa de obtenção do Token [{((int)response.StatusCode)} - {retorno}]"
            : new RestSharp.Deserializers.JsonDeserializer().Deserialize<WhatsAppToken>(response);

        // The ternary yields either the error string or the deserialized token, and only the token
        // passes this pattern.
        if (objRetorno is not WhatsAppToken retornoConvertido)
            throw new Exception(objRetorno.ToString());

        if (string.IsNullOrEmpty(retornoConvertido.token))
            throw new Exception("Não foi possivel Obter o token da API");

        // exp counts seconds since the Unix epoch, so DateTimeOffset converts it into a UTC
        // DataExpiracao; a token without exp leaves DataExpiracao unset here.
        if (LerToken(retornoConvertido.token).Payload.Exp is { } exp)
        {
            var thirdDate = DateTimeOffset.FromUnixTimeSeconds(exp);
            retornoConvertido.DataExpiracao = thirdDate.UtcDateTime;
        }

        parametroMensagem.WhatsAppToken = retornoConvertido;

        return retornoConvertido;
    }

    /// <summary>
    /// Appends the given PDF paths in list order into a single file in the temp folder, named
    /// Documento_ followed by a random number from 0 to 99999, and returns that path. When the path
    /// is sent as a grouped attachment, ObterCorpoMensagem deletes the file afterward.
    /// </summary>
    public string ObterAnexosAgrupado(List<string>? anexos)
    {
        var numero = new Random().Next(0, 100000);
        var nomeDoArquivo = $"Documento_{numero}.pdf";

        string mergedPdfDocument = Path.Combine(Path.GetTempPath(), nomeDoArquivo);

        using (var processor = new DevExpress.Pdf.PdfDocumentProcessor())
        {
            processor.CreateEmptyDocument();
            anexos.ForEach(anexo => processor.AppendDocument(anexo));
            processor.SaveDocument(mergedPdfDocument);
            processor.CloseDocument();

            processor.CreateEmptyDocument();
            processor.LoadDocument(mergedPdfDocument);
            processor.CloseDocument();
        }

        return mergedPdfDocument;
    }

    /// <summary>
    /// Only parses the JWT to read its claims; a malformed string makes ReadJwtToken throw.
    /// </summary>
    private System.IdentityModel.Tokens.Jwt.JwtSecurityToken LerToken(string token)
    {
        var handler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
        return handler.ReadJwtToken(token);
    }

    /// <summary>
    /// Strips a leading Bearer word, then compares ValidTo with the current UTC time; an expiry
    /// equal to now still counts as valid. A token without exp has a ValidTo of DateTime.MinValue
    /// and is treated as expired.
    /// </summary>
    private bool TokenEhValido(string token)
    {
        if (string.IsNullOrEmpty(token)) return false;
        token = token.Replace("Bearer", "").TrimStart(' ');
        var dataExpiracao = ObterDataExpiracao(token);
        return dataExpiracao >= DateTime.UtcNow;
    }

    private DateTime ObterDataExpiracao(string token)
    {

        var jwtSecurityToken = LerToken(token);
        return jwtSecurityToken.ValidTo;
    }


}
