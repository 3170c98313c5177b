/*
 * Holds an error reply's Code and Message as strings, along with a separate JsonRetorno string.
 */
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoFitBank.PixV14.Retornos
{
    public class RetornoErroFitBankPixApiV14
    {
        public String Code { get; set; }
        public String Message { get; set; }

        public String JsonRetorno { get; set; }
    }
}
