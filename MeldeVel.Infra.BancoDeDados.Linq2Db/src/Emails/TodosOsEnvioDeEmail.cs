/*
 * Turns the domain message in ParametroEmail into an HTML MailMessage and hands it to the injected
 * SMTP channel. The body gets its bare ampersands escaped and a footer appended, which is the
 * message's own footer or a fixed HTML block when that is empty. To, CC and BCC recipients and the
 * file attachments are copied from their lists in order. The message then goes to IComunicacaoSmtp
 * together with the same parameters, which carry the server settings, and is disposed after
 * sending.
 */
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.Emails;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Emails;

public class TodosOsEnvioDeEmail : ITodosOsEnvioDeEmail
{
    private readonly IComunicacaoSmtp _comunicacaoSmtp;

    public TodosOsEnvioDeEmail(IComunicacaoSmtp comunicacaoSmtp)
    {
        _comunicacaoSmtp = comunicacaoSmtp;
    }

    public void EnviarEmail(ParametroEmail parametroEmail)
    {
        // A null or empty Rodape falls back to the fixed footer below.
        var redape = !string.IsNullOrEmpty(parametroEmail.Mensagem.Rodape) ?
            parametroEmail.Mensagem.Rodape : ObterRedapeFixo();
        // Bare ampersands are escaped; ampersands already written as entities are kept as they are.
        var body = Regex.Replace(parametroEmail.Mensagem.CorpoDaMensagem, "&(?!(?:[a-zA-Z][a-zA-Z0-9]*|#[0-9]+|#[xX][0-9a-fA-F]+);)", "&amp;");
        // Only CRLF pairs are removed from the subject, so a lone CR or LF stays. The footer is
        // appended after escaping, so its markup is kept as written, inside a footer element.
        using var emailMensagem = new MailMessage
        {
            Subject = parametroEmail.Mensagem.Assunto.Replace("\r\n", string.Empty),
            From = ObterEnderecoDeEmail(parametroEmail.Mensagem.De),
            Body = body + "<footer>" + redape + "</footer>",
            BodyEncoding = Encoding.UTF8,
            IsBodyHtml = true,
        };

        // Each list must be non-null. Every entry becomes a MailAddress, which throws
        // FormatException on a malformed address, so one bad recipient stops the whole send.
        PreencherDestinatariosPara(emailMensagem, parametroEmail.Mensagem.Para);
        PreencherDestinatariosCc(emailMensagem, parametroEmail.Mensagem.Copia);
        PreencherDestinatariosCco(emailMensagem, parametroEmail.Mensagem.CopiaOculta);
        // Each entry is a file path opened by Attachment; a missing file throws before anything is
        // sent.
        PreencherAnexos(emailMensagem, parametroEmail.Mensagem.Anexos);
        _comunicacaoSmtp.Enviar(emailMensagem, parametroEmail);
    }

    /// <summary>
    /// Fixed HTML footer used when the message has no footer of its own.
    /// </summary>
    private string ObterRedapeFixo() =>  
                                            "<div style=\"width: 100%; text-align:right; font-family:Helvetica,Arial,sans-serif; color:#888888; font-size:11px!important; margin:0; line-height:120%\">\r\n                                                <p>Enviado por<b> TortaRia - Nortec Sistemas</b></p>\r\n                                              <div>";

    private void PreencherDestinatariosCc(MailMessage emailMensagem, List<EnderecoEmail> copia) => copia.ForEach(e => { emailMensagem.CC.Add(ObterEnderecoDeEmail(e)); });
    
    private void PreencherAnexos(MailMessage emailMensagem, List<string> anexos) => anexos.ForEach(a => { emailMensagem.Attachments.Add(new Attachment(a)); });

    private void PreencherDestinatariosCco(MailMessage emailMensagem, List<EnderecoEmail> emailsCco) => emailsCco.ForEach(e => { emailMensagem.Bcc.Add(ObterEnderecoDeEmail(e)); });
    
    private void PreencherDestinatariosPara(MailMessage emailMensagem, List<EnderecoEmail> emailsPara) => emailsPara.ForEach(e => { emailMensagem.To.Add(ObterEnderecoDeEmail(e)); });
    
    /// <summary>
    /// Nome becomes the display name shown beside the address.
    /// </summary>
    private static MailAddress ObterEnderecoDeEmail(EnderecoEmail enderecoEmail) => new(enderecoEmail.Email, enderecoEmail.Nome);
}
