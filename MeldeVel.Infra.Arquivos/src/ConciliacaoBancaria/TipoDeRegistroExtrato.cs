/*
 * Statement record type codes, compared as text; RegistroDez has two characters, so a
 * one-character field never equals it.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria
{
    public class TipoDeRegistroExtrato
    {
        public const string RegistroZero = "0";
        public const string RegistroUm = "1";
        public const string RegistroDois = "2";
        public const string RegistroTres = "3";
        public const string RegistroCinco = "5";
        public const string RegistroNove = "9";
        public const string RegistroDez = "10";
    }
}
