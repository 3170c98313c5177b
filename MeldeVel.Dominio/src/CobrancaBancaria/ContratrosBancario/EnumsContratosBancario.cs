/*
 * Declares four empty classes, each deriving from BaseParaEnumerador closed over an enum type from
 * the infrastructure layer, so all their behavior comes from that generic base.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
	public class BoletoIdentificadoPor : BaseParaEnumerador<BoletoIdentificadoPorEnum>
	{

	}

	public class CodigoDeBaixaNoRetorno : BaseParaEnumerador<CodigoDeBaixaNoRetornoEnum>
	{

	}

	public class ConfiguracaoDeTelefoneNoParceiro : BaseParaEnumerador<ConfiguracaoDeTelefoneNoParceiroEnum>
	{

	}

	public class ComportamentoDaParcelaFechada : BaseParaEnumerador<ComportamentoDaParcelaFechadaEnum>
	{

	}
}
