/*
 * Inherits every call from the version 1 comunicador and replaces only the two conversions of the
 * token reply: a good reply is read as TokenBeldeLorApiV20, and a bad one becomes the error built
 * by ObterErros.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV20.Retornos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV20
{
    /// <summary>
    /// Same token and call rules as version 1; only the replies of the token call differ.
    /// </summary>
    public class RegistroBoletoOnlineBeldeLorComunicadorV20 : RegistroBoletoOnlineBeldeLorComunicadorV1
    {
        protected override object ConverterToken(IRestResponse response)
        {
            return new JsonDeserializer().Deserialize<TokenBeldeLorApiV20>(response);
        }

        protected override object ConverterErroDeToken(IRestResponse response)
        {
            var erro = RemessaRegistroBoletoBeldeLorV20.ObterErros(response);
            // Overwrites codigo with the numeric HTTP status, so for example a 401 reply gives
            // "401" whatever ObterErros set.
            erro.codigo = ((int)response.StatusCode).ToString();
            return erro;
        }
    }
}
