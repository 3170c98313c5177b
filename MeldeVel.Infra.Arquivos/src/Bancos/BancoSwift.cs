/*
 * Looks up banks in a fixed in-memory table, either by exact SWIFT code or by a bank code compared
 * after zero normalization. Both lookups are instance methods, and each call rebuilds the table
 * through ObterBancosIspbs. ObterPorSwift returns null when nothing matches, while ObterPor
 * returns a new entry that carries only the default SWIFT code.
 */
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Bancos
{
    public class BancoSwift
    {
        /// <summary>
        /// Used only as the CodigoSwift of the fallback entry that ObterPor builds when no bank
        /// code matches.
        /// </summary>
        private const string SwiftPadrao = "00000000";

        public string CodigoSwift { get; set; }
        public string CodigoDoBanco { get; set; }
        public string Pais { get; set; }
        public string Nome { get; set; }

        public BancoSwift ObterPorSwift(string codigoSwift)
        {
            // The match is exact and case-sensitive. CITIPEPLXXX occurs twice in the table, so it
            // yields the first entry, code 007.
            return ObterBancosIspbs().FirstOrDefault(x => x.CodigoSwift == codigoSwift);
        }
        public BancoSwift ObterPor(string codigo)
        {
            // Both sides have leading zeros stripped and are then padded to three digits, so "7",
            // "07" and "007" all match 007. An empty code becomes "000" and matches no entry.
            var bancoSawift = ObterBancosIspbs().FirstOrDefault(x => x.CodigoDoBanco.TrimStart('0').PadLeft(3, '0') == codigo.TrimStart('0').PadLeft(3, '0'));
            return bancoSawift ?? new BancoSwift() { CodigoSwift = SwiftPadrao };
        }
        private static List<BancoSwift> ObterBancosIspbs()
        {
            return new List<BancoSwift>()
                {
                    new BancoSwift() {CodigoSwift = "CITIGB2L", Pais="GB", CodigoDoBanco = "499", Nome = "CITIBANK UK"},
                    new BancoSwift() {CodigoSwift = "CITIUS33", Pais="US",CodigoDoBanco = "388", Nome = "CITIBANK US"},
                    new BancoSwift() {CodigoSwift = "CITIFRPP", Pais="FR",CodigoDoBanco = "999", Nome = "CITIBANK França"},
                    new BancoSwift() {CodigoSwift = "CITIESMXSEC", Pais="ES",CodigoDoBanco = "899", Nome = "CITIBANK Espanha"},
                    new BancoSwift() {CodigoSwift = "CITINL2X", Pais="NL",CodigoDoBanco = "799", Nome = "CITIBANK Holanda"},
                    new BancoSwift() {CodigoSwift = "CHASDEFX",  Pais="US",CodigoDoBanco = "363", Nome = "J.P.MORGAN AG"},
                    new BancoSwift() {CodigoSwift = "CITIARBAXXX",  Pais="AR",CodigoDoBanco = "016", Nome = "016"},
                    new BancoSwift() {CodigoSwift = "CITICLRSXXX",   Pais="CL",CodigoDoBanco = "033", Nome = "033"},
                    new BancoSwift() {CodigoSwift = "CITIUSBBXXX",   Pais="CO",CodigoDoBanco = "009", Nome = "009"},
                    new BancoSwift() {CodigoSwift = "CITIMXMMXXX",   Pais="MX",CodigoDoBanco = "002", Nome = "002"},
                    new BancoSwift() {CodigoSwift = "CITIPEPLXXX",   Pais="PE",CodigoDoBanco = "007", Nome = "007"},
                    new BancoSwift() {CodigoSwift = "CITIPEPLXXX",   Pais="PE",CodigoDoBanco = "507", Nome = "507"}
                };
        }
    }

}
