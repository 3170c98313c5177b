namespace MeldeVel.Infra.Tipos.Extensoes.Strings
{
    using MeldeVel.Infra.Tipos.Extensoes;

    /// <summary>
    /// Tells a CPF from a CNPJ by its digits, marks ignored: 11 digits are a CPF, 14 a CNPJ.
    /// </summary>
    public static class ExtensoesDeDocumento
    {
        private const int TamanhoCpf = 11;
        private const int TamanhoCnpj = 14;

        public static bool EhCpf(this string documento) => documento.RetornaSomenteNumeros()?.Length == TamanhoCpf;

        public static bool EhCnpj(this string documento) => documento.RetornaSomenteNumeros()?.Length == TamanhoCnpj;
    }
}
