using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV20.Retornos
{
    /// <summary>
    /// Error reply: one error (codigo, mensagem, parametro) or a list, which some replies name
    /// Errors and others Erros; ErroToken marks a 401.
    /// </summary>
    public class RetornoErroBeldeLorApiV20
    {
        public string codigo { get; set; }
        public string mensagem { get; set; }
        public string parametro { get; set; }
        public List<ErroBeldeLorApiV20> Errors { get; set; } = new List<ErroBeldeLorApiV20>();
        public List<ErroBeldeLorApiV20> Erros { get; set; } = new List<ErroBeldeLorApiV20>();
        public bool ErroToken { get; set; }
    }

    public class ErroBeldeLorApiV20
    {
        public string Codigo { get; set; }
        public string Mensagem { get; set; }
        public string Ocorrencia { get; set; }
    }
}
