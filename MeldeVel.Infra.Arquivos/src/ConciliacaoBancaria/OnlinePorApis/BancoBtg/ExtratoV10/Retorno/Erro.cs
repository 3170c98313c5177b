/*
 * Shapes for error replies from the bank statement API. One is an OAuth-style token error carrying
 * error and error_description. The other is a list of coded error entries, with a flag that marks
 * the failure as token related.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg.ExtratoV10.Retorno
{
    public class ErroTokenBancoBtgExtratoApiV14
    {
        public string error { get; set; }
        public string error_description { get; set; }
    }

    public class RetornoErroBancoBtgExtratoV14 {
        public List<Erro> erros { get; set; } 

        public bool ErroToken { get; set; }
    }

    public class Erro{
        public string codigo { get; set; }
        public string versao { get; set; }
        public string mensagem { get; set; }
        public string ocorrencia { get; set; }
    }
}
