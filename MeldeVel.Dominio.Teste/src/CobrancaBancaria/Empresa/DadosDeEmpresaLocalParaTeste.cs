/*
 * Builds in-memory company records for tests. ObterEmpresasParaTeste gives three and
 * ObterEmpresaNovaParaTeste gives one more, and both go through CriarEmpresa, so every record
 * shares the same settings and differs only in code, branch code, name and the two code-based mail
 * fields. Each call builds new objects, so a test that changes one leaves the others as they were.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Emails;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.Empresa;

public static class DadosDeEmpresaLocalParaTeste
{
    /// <summary>
    /// Code and branch code are equal in each of the three (1, 2 and 3) and the names are distinct.
    /// A new list is returned on every call, so adding or removing entries touches only the
    /// caller's copy.
    /// </summary>
    public static List<EmpresaLocal> ObterEmpresasParaTeste()
    {
        return
        [
            CriarEmpresa(1, 1, "Empresa Matriz"),
            CriarEmpresa(2, 2, "Empresa Filial"),
            CriarEmpresa(3, 3, "Empresa Filial Sul")
        ];
    }

    /// <summary>
    /// Code 50 and branch code 5 match none of the three listed companies, so a test can tell the
    /// new company from the list by either value.
    /// </summary>
    public static EmpresaLocal ObterEmpresaNovaParaTeste()
    {
        return CriarEmpresa(50, 5, "Empresa Nova");
    }

    /// <summary>
    /// Every flag here is true and every optional text is filled, so a test sees each feature
    /// switched on. Only codigo varies the mail settings: it is appended into Email and
    /// EmailUsuario, so codigo 2 gives usuario2. The braced names in NomeDoPdfDoBoleto and the
    /// PadraoDeNome fields are stored as plain text and are not filled in here.
    /// </summary>
    private static EmpresaLocal CriarEmpresa(int codigo, int codigoDaFilial, string nomeDaEmpresa)
    {
        return new EmpresaLocal
        {
            Codigo = codigo,
            BancoDeDados = "SBO_TESTE",
            CodigoDaFilial = codigoDaFilial,
            NomeDaEmpresa = nomeDaEmpresa,
            EnviarEmail = true,
            EnviarEmailParceiro = true,
            EnviarEmailContato = true,
            EmailSmtp = "smtp.empresa.com.br",
            EmailPorta = 587,
            Email = $"financeiro{codigo}@empresa.com.br",
            EmailHabilitaTls = true,
            EmailUsuario = $"usuario{codigo}",
            EmailSenha = "senha@123",
            EmailCc = "copia@empresa.com.br",
            EmailTeste = "teste@empresa.com.br",
            EmailCustomizaMensagem = true,
            EmailMensagemCustomizada = "Segue boleto em anexo",
            EmailCustomizaAssunto = true,
            EmailAssuntoCustomizado = "Boleto de cobrança",
            EnviarBoleto = true,
            EnviarXml = true,
            EnviarDanfe = true,
            DiretorioDanfe = @"C:\TortaRia\Danfe",
            DiretorioXml = @"C:\TortaRia\Xml",
            Impressora = "Impressora Financeiro",
            ServicoHabilitado = true,
            ImpressaoBoleto = true,
            ImpressaoDeDanfe = true,
            DiretorioParaBoleto = @"C:\TortaRia\Boletos",
            SalvarBoleto = true,
            UsaTaxNfe = true,
            UsaTaxNfse = true,
            GerarBoletoAposAutorizacaoNf = true,
            FormaDePagamento = "BOLETO",
            TentativaGeracaoBoleto = 3,
            DiretorioDanfeNfse = @"C:\TortaRia\DanfeNfse",
            DiretorioXmlNfse = @"C:\TortaRia\XmlNfse",
            DiretorioNfModel21 = @"C:\TortaRia\Modelo21",
            DiretorioNfModel22 = @"C:\TortaRia\Modelo22",
            EmailNaoEnviarDocumentoEmAnexo = true,
            EnviarEmailProjeto = true,
            NomeDoPdfDoBoleto = "Boleto_{NumeroDocumento}",
            UsarPadraoDeNome = true,
            PadraoDeNomeXmlNfe = "XmlNfe_{Numero}",
            PadraoDeNomeDanfeNfe = "DanfeNfe_{Numero}",
            PadraoDeNomeXmlNfse = "XmlNfse_{Numero}",
            PadraoDeNomeDanfeNfse = "DanfeNfse_{Numero}",
            OrganizarDiretorioPorData = true,
            OrganizarDiretorioPorContrato = true,
            EmailCustomizarQuery = true,
            EmailQueryCustomizada = "SELECT E_Mail FROM OCRD",
            EnviaEmailCopiaClienteSemEmail = true,
            UsarNfeTerceiro = true,
            SoftwareTerceiroNfeEnum = TipoSoftwareTerceiroNfeEnum.SoftwareTerceiroT1,
            EnvioPdfProtegidoPorSenha = true,
            AssuntoEmailNotaCustom = true,
            EmailAssuntoNotaCustom = "Nota fiscal emitida",
            MensagemEmailNotaCustom = true,
            EmailMensagemNotaCustom = "Segue nota fiscal em anexo",
            AssuntoEmailPixCustom = true,
            EmailAssuntoPixCustom = "Cobrança via PIX",
            MensagemEmailPixCustom = true,
            EmailMensagemPixCustom = "Segue QR Code para pagamento",
            AssuntoEmailLinkCustom = true,
            EmailAssuntoLinkCustom = "Link de pagamento",
            MensagemEmailLinkCustom = true,
            EmailMensagemLinkCustom = "Acesse o link para pagamento",
            DiaBuscaDocumento = 7,
            NaoImprimirBoletosRenegociacao = true,
            ImprimirBoletoEmCarne = true,
            DanfeNFSeViaLink = true,
            NaoEnviaCopiaOculta = true,
            EnviarMensagemCelularPrincipal = true,
            EnviarMensagemContatosCliente = true,
            EnviarListaCustomizadaTelefone = true,
            TelefoneQueryCustomizada = "SELECT Cellular FROM OCRD",
            TokenApiWhatsApp = "token-whatsapp",
            ChaveSecretaApiWhatsApp = "chave-secreta-whatsapp",
            NumeroApiWhatsApp = "5548999990000",
            TemplateMensagemBoletoWhatsApp = "template_boleto",
            TipoAmbienteApiWhatsApp = 1,
            EnviarMensagemWatsApp = true,
            TemplateMensagemNotaWhatsApp = "template_nota",
            TelefoneTesteWhatsApp = "5548988880000",
            AcessoTokenApiWhatsApp = "acesso-token-whatsapp",
            DataExpiracaoToken = new DateTime(2026, 12, 31),
            ExportarXml = true,
            XmlEDanfeComSenha = true,
            EmailTipoEnvioEnum = TipoEnvioEmailEnum.GoogleOAuth2,
            EmailAuth2Comunicacao1 = "comunicacao-1",
            EmailAuth2Comunicacao2 = "comunicacao-2",
            EmailAuth2Comunicacao3 = "comunicacao-3",
            EmailAuth2JsonTxt = "{\"client_id\":\"tortaria\"}",
            EmailAuth2AcessToken = "access-token-email",
            EmailAuth2ValidadeAcessToken = new DateTime(2026, 12, 31),
            EnviarWhatsAppServico = true
        };
    }
}
