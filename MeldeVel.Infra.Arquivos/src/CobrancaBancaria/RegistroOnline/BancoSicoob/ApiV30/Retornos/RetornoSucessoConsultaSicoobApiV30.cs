/*
 * Wraps a successful query's result in a single property.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV30.Retornos
{
    public class RetornoSucessoConsultaSicoobApiV30
    {
        public ResultadoConsultaSicoobApiV30 resultado { get; set; }
    }
}
