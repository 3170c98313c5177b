namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSantander.ApiV22ComPix
{
    /// <summary>
    /// The service's codes of the Pix key type (TITULO.TIPO-CHAVE-DICT); 0 leaves the key out.
    /// </summary>
    public static class TipoDeChavePixApiSantander
    {
        public const int NaoInformado = 0;
        public const int Cpf = 1;
        public const int Cnpj = 2;
        public const int Celular = 3;
        public const int Email = 4;
        public const int ChaveAleatoria = 5;
    }
}
