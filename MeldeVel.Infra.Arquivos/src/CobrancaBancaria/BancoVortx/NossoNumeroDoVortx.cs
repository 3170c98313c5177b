/*
 * Splits, computes and formats a bank number with a check digit: the number part is normalized to
 * eleven characters, and the digit is derived from a remainder that an injected modulo calculator
 * returns.
 */
using System;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx
{
    public class NossoNumeroDoVortx
    {
        public const int TamanhoDoNumero = 11;
        private const int RestoSemDigitoVerificador = 1;
        private const int DivisorDoModuloOnze = 11;
        private const string DigitoZero = "0";

        private readonly IModuloCalculo _moduloDeCalculo;

        public NossoNumeroDoVortx()
            : this(new ModuloCalculo())
        {
        }

        public NossoNumeroDoVortx(IModuloCalculo moduloDeCalculo)
        {
            this._moduloDeCalculo = moduloDeCalculo;
        }

        public string CalcularDigito(string numeroSemDigito)
        {
            // The "21" prefix takes part only in the digit calculation and never appears in the
            // returned value.
            var numeroBase = "21" + numeroSemDigito;
            var resto = this._moduloDeCalculo.ObterRestoDoCalculoModulo11Base7(numeroBase, RestoSemDigitoVerificador);
            // Remainders 0 and 1 both yield "0"; any other remainder r yields 11 minus r, so a
            // remainder of 4 gives "7".
            if (resto <= RestoSemDigitoVerificador)
                return DigitoZero;
            return (DivisorDoModuloOnze - resto).ToString();
        }

        public string ObterNumeroSemDigito(string nossoNumero)
        {
            // Keeps the text before the first hyphen, then truncates or left-pads it to eleven
            // characters, so "123-4" gives "00000000123" and null gives eleven zeros.
            var numero = (nossoNumero ?? string.Empty).Split('-')[0].RemovaSimbolos();
            if (numero.Length > TamanhoDoNumero)
                return numero.Substring(0, TamanhoDoNumero);
            return numero.PadLeft(TamanhoDoNumero, '0');
        }

        public string ObterDigito(string nossoNumero)
        {
            var numero = (nossoNumero ?? string.Empty).RemovaSimbolos();
            // With more than eleven characters left after symbol removal, the twelfth is taken as
            // the existing digit; otherwise the digit is recomputed.
            if (numero.Length > TamanhoDoNumero)
                return numero.Substring(TamanhoDoNumero, 1);
            return this.CalcularDigito(this.ObterNumeroSemDigito(nossoNumero));
        }

        public string Formatar(string numeroSemDigito)
        {
            // The input is neither padded nor truncated here, so the digit is computed from it
            // exactly as given.
            return numeroSemDigito + "-" + this.CalcularDigito(numeroSemDigito);
        }
    }
}
