/*
 * Drives RegistroOnlineCobranca against one-shot local listeners. Banco starts an HttpListener
 * before returning, serves exactly one request with a fixed JSON body, closes itself and gives
 * back the request's method and path as its task result. Processar builds a registration pointed
 * at that port and processes one document, which then carries the outcome. The culture case needs
 * no listener, because VisualizarJson only renders the body.
 */
using System.Globalization;
using System.Net;
using System.Text;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ServicoDeLayouts;

/// <summary>
/// Online registration as the program runs it: the registration of the contract's API processes
/// the documents against the bank's address, here a local listener that answers as the bank.
/// </summary>
public class TestesDosRegistrosOnlinePorApi
{
    private static Task<string> Banco(int porta, string resposta)
    {
        var ouvinte = new HttpListener();
        ouvinte.Prefixes.Add($"http://127.0.0.1:{porta}/");
        // Start runs before the task is returned, so the port is already listening when Processar
        // sends its request.
        ouvinte.Start();
        return Task.Run(() =>
        {
            var contexto = ouvinte.GetContext();
            // Only the method and the path, for example DELETE /paymentLinks/lnk_1, are returned
            // for the test to assert; the request body is not read.
            var caminho = contexto.Request.HttpMethod + " " + contexto.Request.Url!.AbsolutePath;
            var bytes = Encoding.UTF8.GetBytes(resposta);
            contexto.Response.ContentType = "application/json";
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
            ouvinte.Close();
            return caminho;
        });
    }

    private static DocumentoCobranca Processar(string codigoApi, int porta, EnumTipoProcessoWebService processo, DocumentoCobranca documento)
    {
        // Token and ValidadeToken are preset an hour ahead and no token address is given. The
        // document passed in is returned as is, so the caller reads the status that processing
        // wrote on it.
        var registro = new RegistroOnlineCobranca
        {
            CodigoApi = codigoApi, WsUriRegistro = $"http://127.0.0.1:{porta}", Token = "Bearer t", ValidadeToken = DateTime.Now.AddHours(1),
            TipoDeAmbiente = EnumTipoAmbienteProcessoApi.Teste, ParametrosApi = new List<IParametroApi>()
        };
        registro.ProcessarNoWebService(new List<IDocumento> { documento }, processo);
        return documento;
    }

    private static DocumentoCobranca Documento() => new()
    {
        NossoNumero = "123", NumeroControle = "9001", ValorDocumento = 150m, OcorrenciaCobranca = new OcorrenciaCobranca(),
        Cedente = new EntidadeBancaria { CnpjCpf = "12.345.678/0001-95" }, Sacado = new EntidadeBancaria { CnpjCpf = "123.456.789-09" }
    };

    [Fact]
    public void Registro_na_caixa_envia_o_valor_com_ponto_decimal_em_qualquer_cultura()
    {
        var culturaAnterior = CultureInfo.CurrentCulture;
        // The culture is switched for the body rendering and restored in finally. The assertion
        // checks the exact formatted amount, 150 written as 150.00.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        try
        {
            var documento = Documento();
            documento.CodigoConvenio = "1234567";
            documento.NumeroDocumento = "NF-10";
            documento.Sacado = new EntidadeBancaria { CnpjCpf = "123.456.789-09", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cpf, Nome = "Maria", BairroDoFavorecido = "Centro", Cidade = "Recife", Uf = "PE", Cep = "50000-000" };

            var xml = new RegistroOnlineCobranca { CodigoApi = "104_V2.1" }.VisualizarJson(documento, EnumTipoProcessoWebService.RegistroBoleto);

            Assert.Contains("\"VALOR\": \"150.00\"", xml);
        }
        finally
        {
            CultureInfo.CurrentCulture = culturaAnterior;
        }
    }

    [Fact]
    public void Cancelamento_do_link_asaas_vai_ao_recurso_do_link()
    {
        // The listener starts before processing. Its task result is read only after Processar
        // returns, by which time the single request has been served.
        var banco = Banco(55433, "{\"id\":\"lnk_1\",\"deleted\":true}");
        var documento = Documento();
        // TxIdPix carries the link id that must end up in the request path.
        documento.TxIdPix = "lnk_1";

        Processar("594_V3.0", 55433, EnumTipoProcessoWebService.PedidoDeBaixaDeCobranca, documento);

        Assert.Equal("DELETE /paymentLinks/lnk_1", banco.Result);
        // The answer with deleted true leaves the document Cancelado.
        Assert.Equal(StatusDeBoletoEnum.Cancelado, documento.StatusRegistro);
    }
}
