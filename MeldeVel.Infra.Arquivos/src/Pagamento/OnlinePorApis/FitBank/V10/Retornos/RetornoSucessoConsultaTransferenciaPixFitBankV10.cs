using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.V10.Retornos
{
    /// <summary>
    /// Answer to the query of Pix transfers, in either of two lists.
    /// </summary>
    public class RetornoSucessoConsultaTransferenciaPixFitBankV10 : RetornoFitBankV10
    {
        public List<PixConsultadoFitBankV10> PixOutList { get; set; }
        public List<PixConsultadoFitBankV10> Infos { get; set; }
    }
}
