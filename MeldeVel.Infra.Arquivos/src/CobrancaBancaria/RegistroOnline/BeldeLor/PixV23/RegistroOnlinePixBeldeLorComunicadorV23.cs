using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV23
{
    /// <summary>
    /// Same OAuth token and calls as the bank's other APIs. This version keeps the scope in
    /// ChaveAutenticacao3 on every call, so the application key comes from the API parameter
    /// named by ParametroChaveDeAplicacao.
    /// </summary>
    public class RegistroOnlinePixBeldeLorComunicadorV23 : RegistroBoletoOnlineBeldeLorComunicadorV1
    {
        public const string ParametroChaveDeAplicacao = "DEVELOPER APPLICATION KEY";

        public override string AplicacaoId => ParametrosApi?.FirstOrDefault(p => p.Nome == ParametroChaveDeAplicacao)?.Valor;

        protected override object ConverterToken(IRestResponse response)
        {
            return new JsonDeserializer().Deserialize<TokenBeldeLorPixV23>(response);
        }

        protected override object ConverterErroDeToken(IRestResponse response)
        {
            var erro = RemessaRegistroPixBeldeLorV23.coe(response);
            erro.status = ((int)response.StatusCode).ToString();
            return erro;
        }
    }
}
