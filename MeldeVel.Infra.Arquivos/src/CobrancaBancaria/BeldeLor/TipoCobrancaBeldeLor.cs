namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor
{
    /// <summary>
    /// The kind of collection that the wallet code of a CNAB 240 return (segment T) names, as a
    /// <see cref="ModalidadeDeBoletoEnum"/> value.
    /// </summary>
    public static class TipoCobrancaBeldeLor
    {
        public const string CobrancaSimples = "1";
        public const string CobrancaVinculada = "2";
        public const string CobrancaCaucionada = "3";
        public const string CobrancaDescontada = "4";
        public const string CobrancaDiretaEspecial = "7";

        /// <summary>
        /// Simple and special direct collection are normal slips, the pledged wallet is a
        /// guarantee; an unknown or empty code gives <see cref="ModalidadeDeBoletoEnum.NaoDefinido"/>.
        /// </summary>
        public static int ObterModalidade(string codigoCarteira)
        {
            switch (codigoCarteira?.Trim().TrimStart('0'))
            {
                case CobrancaSimples:
                case CobrancaDiretaEspecial:
                    return (int)ModalidadeDeBoletoEnum.Normal;
                case CobrancaVinculada:
                    return (int)ModalidadeDeBoletoEnum.Vinculado;
                case CobrancaCaucionada:
                    return (int)ModalidadeDeBoletoEnum.Garantia;
                case CobrancaDescontada:
                    return (int)ModalidadeDeBoletoEnum.Descontado;
                default:
                    return (int)ModalidadeDeBoletoEnum.NaoDefinido;
            }
        }
    }
}
