using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV20.Retornos
{
    /// <summary>
    /// Reply of the query of a period: the titles that moved in it.
    /// </summary>
    public class RetornoSucessoConsultaEmLoteBeldeLorV20
    {
        public string indicadorContinuidade { get; set; }
        public int quantidadeRegistros { get; set; }
        public int proximoIndice { get; set; }
        public List<RetornoSucessoBoletosV20> boletos { get; set; } = new List<RetornoSucessoBoletosV20>();
    }
}
