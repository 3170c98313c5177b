/*
 * Carries an error's code and message, both kept as plain strings.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV41.Retornos
{
    public class ErroConsultaBradescoV41
    {
        public string code { get; set; }
        public string message { get; set; }
    }
}
