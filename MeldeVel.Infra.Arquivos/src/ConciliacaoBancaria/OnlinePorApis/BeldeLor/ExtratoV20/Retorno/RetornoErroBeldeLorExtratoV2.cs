using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV20.Retorno
{
    /// <summary>
    /// One shape covers two error formats. The authentication API fills statusCode, error and
    /// message; the other APIs fill erros.
    /// </summary>
    public class RetornoErroBeldeLorExtratoV2
    {
        /// <summary>
        /// Campos da resposta quando o erro acontece na API de autenticação do BB
        /// </summary>
        public string statusCode { get; set; }
        public string error { get; set; }
        public string message { get; set; }

        /// <summary>
        /// Campo que contém a resposta em caso de erro em qualquer API, que não a de autenticação
        /// </summary>
        public List<ErroV2> erros { get; set; } = new List<ErroV2>();
    }

    public class ErroV2
    {
        public string codigo { get; set; }
        public string versao { get; set; }
        public string mensagem { get; set; }
        public string ocorrencia { get; set; }
    }
}
