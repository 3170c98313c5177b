/*
 * Single-character string codes for Banco Rendimento registration types, such as CPF or CNPJ of
 * the holder or of the sacador.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento
{
    public class TipoInscriacaoBancoRendimento
    {
        public const string NaoInformado = "0";
        public const string Cpf = "1";
        public const string Cnpj = "2";
        public const string CpfSacador = "3";
        public const string CnpjSacador = "4";
        public const string PisPasep = "3";
        public const string Outros = "9";
    }
}
