/*
 * Checks the request bodies that RegistroOnlineCobranca builds for several API codes, and its
 * token renewal after a refusal. Visualizar renders a body without any address set and parses it
 * as JSON under pt-BR, where culture-dependent formatting would use a comma for decimals.
 * Documento supplies a fresh document that each case alters. The token case runs an HttpListener
 * that serves both the token endpoint and the registration endpoint and counts calls to each.
 */
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// The online registration through the banks' APIs: the bodies it sends, as the screen shows them
/// through RegistroOnlineCobranca.VisualizarJson under the culture the service runs in, and the
/// resend after the bank refuses the token.
/// </summary>
public class TestesDoRegistroOnlineDeCobranca
{
    [Fact]
    public void Registro_no_sicoob_v30_envia_o_valor_do_boleto_em_reais()
    {
        var corpo = Visualizar("756_V3.0", EnumTipoProcessoWebService.RegistroBoleto, Documento());

        // The value must come back as a JSON number equal to the document value, 1234.50, so a
        // body carrying the amount in cents, 123450, would fail.
        Assert.Equal(1234.50m, corpo.GetProperty("valor").GetDecimal());
    }

    [Fact]
    public void Registro_do_pix_no_santander_envia_valores_com_ponto_decimal_e_sem_milhar()
    {
        var documento = Documento();
        documento.ValorAbatimento = 1500m;

        var valor = Visualizar("033_PIX_V1.0", EnumTipoProcessoWebService.RegistroPixCobranca, documento).GetProperty("valor");

        // Both amounts are strings here: 1234.50 and the 1500 abatement must use a point, two
        // decimals and no thousands separator, although pt-BR would give 1.234,50.
        Assert.Equal(("1234.50", "1500.00"), (valor.GetProperty("original").GetString(), valor.GetProperty("abatimento").GetProperty("valorPerc").GetString()));
    }

    [Fact]
    public void Registro_no_santander_v20_completa_com_zero_o_cep_de_sete_digitos()
    {
        var documento = Documento();
        ((EntidadeBancaria)documento.Sacado).Cep = "1310-100";

        var pagador = Visualizar("033_V2.0", EnumTipoProcessoWebService.RegistroBoleto, documento).GetProperty("payer");

        // The CEP was given with seven digits, 1310-100, so the body must pad it on the left with
        // one zero.
        Assert.Equal("01310-100", pagador.GetProperty("zipCode").GetString());
    }

    [Fact]
    public void Registro_recusado_por_token_vencido_no_banco_renova_o_token_e_reenvia()
    {
        // The bank refuses the token it holds in cache though the local expiry has not come; a
        // fresh token is taken once. Past a few refusals the stand-in answers 400, ending the loop.
        using var banco = new HttpListener();
        // The port is fixed, so this test fails if another process already holds it.
        banco.Prefixes.Add("http://127.0.0.1:55440/");
        banco.Start();
        // Both counters are written by the listener task and read only after ProcessarNoWebService
        // returns.
        var (pedidosDeToken, recusas) = (0, 0);
        _ = Task.Run(() =>
        {
            while (banco.IsListening)
            {
                var contexto = banco.GetContext();
                // Routing: /token hands out novo1, novo2 and so on in order. A registration
                // carrying Bearer novo1 is accepted with 201. Any other authorization, including
                // the stale Bearer velho, gets 401 for refusals one to four and 400 from the
                // fifth.
                var (status, corpo) = contexto.Request.Url!.AbsolutePath == "/token"
                    ? (200, $"{{\"access_token\":\"novo{++pedidosDeToken}\",\"token_type\":\"Bearer\",\"expires_in\":600}}")
                    : contexto.Request.Headers["Authorization"] == "Bearer novo1" ? (201, "{\"numero\":\"000123\",\"linhaDigitavel\":\"1\"}")
                    : (++recusas < 5 ? 401 : 400, "{}");
                contexto.Response.StatusCode = status;
                contexto.Response.OutputStream.Write(Encoding.UTF8.GetBytes(corpo));
                contexto.Response.Close();
            }
        });
        // ValidadeToken an hour ahead makes the cached Bearer velho look valid locally, so the
        // first registration goes out with it instead of asking for a token.
        var registro = new RegistroOnlineCobranca
        {
            CodigoApi = "001_V1.0", TipoDeAmbiente = EnumTipoAmbienteProcessoApi.Producao, LayoutCodigo = "CNAB240", ParametrosApi = new List<IParametroApi>(),
            WsUriToken = "http://127.0.0.1:55440/token", WsUriRegistro = "http://127.0.0.1:55440/boletos",
            Token = "Bearer velho", ValidadeToken = DateTime.Now.AddHours(1),
            ContaCorrenteCobranca = Mock.Of<IContaCorrenteCobranca>(c => c.OutrasInformacoes1 == "19"),
        };
        var documento = Documento();
        documento.Carteira = "17";

        registro.ProcessarNoWebService(new List<IDocumento> { documento }, EnumTipoProcessoWebService.RegistroBoleto);

        // Expected trace: one refusal of velho, one token request returning novo1, then one
        // accepted resend that leaves the document Confirmado.
        Assert.Equal((StatusDeBoletoEnum.Confirmado, "123", 1, 1), (documento.StatusRegistro, documento.NossoNumero, pedidosDeToken, recusas));
    }

    private static JsonElement Visualizar(string codigoApi, EnumTipoProcessoWebService processo, DocumentoCobranca documento)
    {
        // The current culture is saved here and restored in finally, so the pt-BR switch does not
        // leak into later tests on the same thread.
        var cultura = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
        try
        {
            var registro = new RegistroOnlineCobranca { CodigoApi = codigoApi, TipoDeAmbiente = EnumTipoAmbienteProcessoApi.Producao, LayoutCodigo = "CNAB240", ParametrosApi = new List<IParametroApi>() };
            return JsonDocument.Parse(registro.VisualizarJson(documento, processo)).RootElement;
        }
        finally
        {
            CultureInfo.CurrentCulture = cultura;
        }
    }

    /// <summary>
    /// Each call returns a new document, so one case's changes (abatement, CEP, carteira) never
    /// reach another case.
    /// </summary>
    private static DocumentoCobranca Documento() => new()
    {
        NossoNumero = "123",
        NumeroDocumento = "456",
        CodigoConvenio = "789",
        ValorDocumento = 1234.50m,
        DataVencimento = new DateTime(2026, 1, 30),
        DataDocumento = new DateTime(2026, 1, 2),
        DataGeracaoBoleto = new DateTime(2026, 1, 2),
        ContaCorrenteCedente = new IdentificacaoDaContaCorrente { NumeroDaAgencia = "1234", DigitoVerificadorDaAgencia = "5", NumeroDaConta = "67890", DigitoVerificadorDaConta = "1" },
        Cedente = new EntidadeBancaria { CnpjCpf = "11.222.333/0001-81", Nome = "CEDENTE" },
        Sacado = new EntidadeBancaria { CnpjCpf = "123.456.789-09", Nome = "SACADO", Cep = "01310-100", Cidade = "SAO PAULO", Uf = "SP", EnderecoDeEmail = "sacado@exemplo.com" },
    };
}
