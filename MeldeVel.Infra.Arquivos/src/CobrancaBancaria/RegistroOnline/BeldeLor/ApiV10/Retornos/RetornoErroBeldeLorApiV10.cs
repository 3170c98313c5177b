using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV10.Retornos
{
    /// <summary>
    /// Error reply: either one error (codigo, mensagem, parametro) or a list of them in Errors;
    /// ErroToken marks a 401, after which the caller renews the token and tries again.
    /// </summary>
    public class RetornoErroBeldeLorApiV10
    {
        public string codigo { get; set; }
        public string mensagem { get; set; }
        public string parametro { get; set; }
        public List<ErroBeldeLorApiV10> Errors { get; set; } = new List<ErroBeldeLorApiV10>();
        public bool ErroToken { get; set; }
    }

    public class ErroBeldeLorApiV10
    {
        public string Codigo { get; set; }
        public string Mensagem { get; set; }
        public string Ocorrencia { get; set; }
    }
}
