/*
 * Says who issues a title and who sends it, with e-mail variants, per the DescriptionAttribute
 * texts; implicit values run 0 to 4, making EmpresaEmiteEnvia the default.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums
{
	public enum TipoEmissaoDistribuicaoTituloGenericoEnum
	{
		[Description("Empresa emite e envia")]
		EmpresaEmiteEnvia,

		[Description("Banco emite e envia")]
		BancoEmiteEnvia,

		[Description("Banco emite e envia e-mail")]
		BancoEmiteEnviaEmail,

		[Description("Empresa emite e banco envia e-mail")]
		EmpresaEmiteBancoEnviaEmail,

		[Description("Empresa emite e banco envia")]
		EmpresaEmiteBancoEnvia
	}
}
