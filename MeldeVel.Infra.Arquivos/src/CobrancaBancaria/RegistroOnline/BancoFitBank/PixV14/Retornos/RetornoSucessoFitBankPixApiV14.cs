/*
 * Generic reply shape: Success as text, a Message, a Validation list of strings and a JsonRetorno
 * string.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.PixV14.Retornos
{
    public class RetornoSucessoFitBankPixApiV14
    {
        public string Success { get; set; }
        public string Message { get; set; }
        public List<string> Validation { get; set; }
        public string JsonRetorno { get; set; }
    }
}
