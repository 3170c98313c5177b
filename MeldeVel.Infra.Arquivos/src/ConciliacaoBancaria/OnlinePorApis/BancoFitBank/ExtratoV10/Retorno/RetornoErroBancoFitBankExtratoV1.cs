/*
 * Holds a FitBank error reply: its code, message and validation texts, plus the raw body copied in
 * by the processor.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoFitBank.ExtratoV10.Retorno
{
    public class RetornoErroBancoFitBankExtratoV1
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string JsonRetorno { get; set; }
        public List<string> Validation { get; set; }
    }
}
