namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV22.Retornos
{
    /// <summary>
    /// Error reply of the registration service: HTTP status code and its description.
    /// </summary>
    public class RetornoErroBradescoApiV22
    {
        public string cdErro { get; set; }
        public string msgErro { get; set; }
    }
}
