using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV10
{
    /// <summary>
    /// The bank's Pix charges go through the same OAuth token and application key as its slip
    /// API; only the replies of the token call differ.
    /// </summary>
    public class RegistroOnlinePixBeldeLorComunicadorV10 : RegistroBoletoOnlineBeldeLorComunicadorV1
    {
        protected override object ConverterToken(IRestResponse response)
        {
            return new JsonDeserializer().Deserialize<TokenBeldeLorPixV10>(response);
        }

        protected override object ConverterErroDeToken(IRestResponse response)
        {
            var erro = RemessaRegistroPixBeldeLorV10.ObterRetornoErro(response);
            erro.codigo = ((int)response.StatusCode).ToString();
            return erro;
        }
    }
}
