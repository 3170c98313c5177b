/*
 * Describes an online charge API through get-only members: boleto modality, whether parameters are
 * enabled, the parameters, barcode updating and card brands.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline
{
	public interface IRegistroOnlineCobrancaApi : IProcessoOnlineApi
	{
		bool HabilitaAtualizarCodigoDeBarras { get; }
		ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
		bool HabilitaParametros { get; }
		List<IParametroApi> ParametrosApi { get; }
		List<string> BandeirasCartao { get; }
	}
}
