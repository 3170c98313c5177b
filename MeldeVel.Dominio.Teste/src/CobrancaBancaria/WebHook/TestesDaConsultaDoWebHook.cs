using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.WebHook;

/// <summary>
/// The billing job queries the contract's webhook version as Inbound
/// (ServicoDeBoletoDeCobranca.ConsultarWebHook); the version's reader answers it.
/// </summary>
public class TestesDaConsultaDoWebHook
{
    [Fact]
    public void Consulta_inbound_chega_ao_leitor_da_versao_do_contrato()
    {
        var integracao = new IntegracaoWebHook { CodigoApi = "756_V3.0", TipoAmbienteApi = 2, TipoWebHookEnum = TipoWebHookEnum.Inbound };

        var erro = Assert.Throws<Exception>(() => integracao.ProcessarNoWebService(new List<IDocumento>(), EnumTipoProcessoWebService.ConsultarWebHook));

        // The Sicoob reader's own check of the webhook id, before any request.
        Assert.StartsWith("O parametro [ID DO WEBHOOK] é obrigatório", erro.Message);
        Assert.Equal("https://webhook-relay.example/api", integracao.WsUriRegistro);
    }
}
