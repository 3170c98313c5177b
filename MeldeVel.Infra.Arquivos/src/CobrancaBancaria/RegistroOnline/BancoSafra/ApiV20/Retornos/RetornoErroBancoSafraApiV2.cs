/*
 * Maps the API's error JSON, accepting either codigo/mensagem or code/message and normalizing
 * numeric codes.
 */
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV20.Retornos
{
    public class RetornoErroBancoSafraApiV2
    {
        private string _codigo;
        private string _mensagem;

        public string codigo
        {
            get
            {
                // A numeric code is re-rendered as an int, so "0500" becomes "500"; a non-numeric
                // code is returned unchanged.
                if (!String.IsNullOrEmpty(_codigo))
                {
                    try
                    {
                        var codigo = Convert.ToInt32(_codigo);
                        return codigo.ToString();
                    }
                    catch
                    {
                        return _codigo;
                    }
                }

                // When _codigo is empty, code is used instead; a null code converts to 0 and
                // returns "0", while an empty one fails to parse and returns "".
                try
                {
                    var code = Convert.ToInt32(this.code);
                    return code.ToString();
                }
                catch
                {
                    return code;
                }
            }
            set => _codigo = value;
        }

        public string mensagem { get => !String.IsNullOrEmpty(_mensagem) ? _mensagem : message; set => _mensagem = value; }

        public string code { get; set; }
        public string message { get; set; }

        /// <summary>
        /// Set when the failure comes from the token; the registration flow then discards the
        /// cached token and retries.
        /// </summary>
        public Boolean ErroToken { get; set; }
    }
}
