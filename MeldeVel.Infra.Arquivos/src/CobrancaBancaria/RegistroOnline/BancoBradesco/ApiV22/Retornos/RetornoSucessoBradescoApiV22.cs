namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV22.Retornos
{
    /// <summary>
    /// Registration reply; Content keeps the JSON as received.
    /// </summary>
    public class RetornoSucessoBradescoApiV22
    {
        public string Content { get; set; }
    }
}
