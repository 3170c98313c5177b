/*
 * Supplies test data for Service Layer payload handling. A factory fills a six-property payload
 * from optional arguments, and a second method returns an empty SimpleJson object.
 */
using SimpleJson;
using DateTime = System.DateTime;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Extencoes
{
    public static class DadosDePayloadDoServiceLayerParaTeste
    {
        /// <summary>
        /// Every argument is optional, so a test sets only the field it checks. The defaults give
        /// zero numbers, empty text, false, and DateTime.MinValue.
        /// </summary>
        public static PayloadDoServiceLayer ObterPayload(
            decimal valorDecimal = default,
            double valorDouble = default,
            string texto = "",
            int numero = default,
            DateTime data = default,
            bool indicador = false)
        {
            return new PayloadDoServiceLayer
            {
                ValorDecimal = valorDecimal,
                ValorDouble = valorDouble,
                Texto = texto,
                Numero = numero,
                Data = data,
                Indicador = indicador
            };
        }

        /// <summary>
        /// Returns a new instance on each call, so one test can change it without affecting
        /// another.
        /// </summary>
        public static JsonObject ObterJsonVazio()
        {
            return new JsonObject();
        }
    }

    public class PayloadDoServiceLayer
    {
        public decimal ValorDecimal { get; set; }
        public double ValorDouble { get; set; }
        /// <summary>
        /// Starts empty rather than null, matching the factory's default for texto. A caller can
        /// still pass null explicitly.
        /// </summary>
        public string Texto { get; set; } = string.Empty;
        public int Numero { get; set; }
        public DateTime Data { get; set; }
        public bool Indicador { get; set; }
    }
}
