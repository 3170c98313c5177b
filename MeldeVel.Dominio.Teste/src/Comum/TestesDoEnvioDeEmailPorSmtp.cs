using System.Net.Mail;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.Emails;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Emails;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Comum;

/// <summary>
/// The HTML mail that goes out through SMTP carries the body of the template as it was written.
/// </summary>
public class TestesDoEnvioDeEmailPorSmtp
{
    [Fact]
    public void Corpo_em_html_mantem_as_entidades_e_escapa_o_e_comercial_solto()
    {
        var smtp = new Mock<IComunicacaoSmtp>();
        string? corpo = null;
        // The callback keeps only the Body of the MailMessage handed to Enviar. If Enviar is never
        // called, corpo stays null and the assertion fails.
        smtp.Setup(s => s.Enviar(It.IsAny<MailMessage>(), It.IsAny<ParametroEmail>())).Callback<MailMessage, ParametroEmail>((m, _) => corpo = m.Body);
        var parametro = new ParametroEmail();
        parametro.Mensagem.Assunto = "Boleto";
        parametro.Mensagem.De = new EnderecoEmail { Email = "cobranca@empresa.com.br" };
        parametro.Mensagem.Para.Add(new EnderecoEmail { Email = "cliente@empresa.com.br" });
        parametro.Mensagem.Rodape = "<p>Rodape</p>";
        // The body mixes a named entity, an already escaped ampersand, a numeric entity and one
        // bare ampersand.
        parametro.Mensagem.CorpoDaMensagem = "<p>Prezado&nbsp;cliente, Silva &amp; Filhos &#8211; Silva & Filhos</p>";

        new TodosOsEnvioDeEmail(smtp.Object).EnviarEmail(parametro);

        // Expected result: the entities pass through unchanged, only the bare ampersand becomes
        // &amp;, and the Rodape text is appended after the body inside a footer element.
        Assert.Equal("<p>Prezado&nbsp;cliente, Silva &amp; Filhos &#8211; Silva &amp; Filhos</p><footer><p>Rodape</p></footer>", corpo);
    }
}
