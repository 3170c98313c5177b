/*
 * Groups one-character string codes for who issues and registers the boleto and for the
 * registrant's document type: none, CPF or CNPJ.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN
{
    public class TipoEmissaoBoletoBancoBradescoGenial
    {
        public const string BancoEmiteEProcessaRegistro = "1";
        public const string ClienteEmiteBancoProcessaRegistro = "2";
    }

    public class TipoInscriacaoBancoBradescoGenial
    {
        public const string NaoInformado = "0";
        public const string CpfCedente = "1";
        public const string CnpjCedente = "2";
    }
}
