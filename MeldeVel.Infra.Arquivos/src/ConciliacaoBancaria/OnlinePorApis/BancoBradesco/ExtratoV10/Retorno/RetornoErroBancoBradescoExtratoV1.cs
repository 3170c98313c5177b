/*
 * Plain Json.NET shapes for error bodies. The token-error shape is read when a token request
 * fails, and the statement-error shape is filled from the JSON of a failed statement response.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBradesco.ExtratoV10.Retorno
{
    public class ErroTokenBancoBradescoExtratoApiV1
    {
        public string code { get; set; }
        public string message { get; set; }
        public string details { get; set; }
    }

    public class RetornoErroBancoBradescoExtratoV1
    {
        public string codigoErro { get; set; }
        public string descricao { get; set; }
    }

    public class Erro
    {
        public string codigo { get; set; }
        public string versao { get; set; }
        public string mensagem { get; set; }
        public string ocorrencia { get; set; }
    }
}
