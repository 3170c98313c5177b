/*
 * Banestes reuses TabelasDoBanco unchanged and defines its own two-digit CPF ("01") and CNPJ
 * ("02") codes for remittance records.
 */
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanestes
{
	public class TabelasDoBancoBanestes : TabelasDoBanco
	{
	}

    public class TipoDeInscricaoBancoBanestes
    {
        public const string Cpf = "01";
        public const string Cnpj = "02";
    }
}
