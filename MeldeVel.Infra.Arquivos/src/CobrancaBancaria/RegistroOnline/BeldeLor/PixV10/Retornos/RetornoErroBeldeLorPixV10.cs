using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.PixV10.Retornos
{
    /// <summary>
    /// Error reply: one error (codigo, mensagem, parametro) or a list in Erros; ErroToken marks
    /// a 401.
    /// </summary>
    public class RetornoErroBeldeLorPixV10
    {
        public string codigo { get; set; }
        public string mensagem { get; set; }
        public string parametro { get; set; }
        public List<ErroBeldeLorPixV10> Erros { get; set; } = new List<ErroBeldeLorPixV10>();
        public bool ErroToken { get; set; }
    }

    public class ErroBeldeLorPixV10
    {
        public string Codigo { get; set; }
        public string Mensagem { get; set; }
        public string Ocorrencia { get; set; }
    }
}
