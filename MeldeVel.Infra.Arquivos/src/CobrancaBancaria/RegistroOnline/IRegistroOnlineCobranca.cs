/*
 * Contract for registering charge documents online, extending the simulation-capable process with
 * the documents, the account, a Pix QR code flag, API parameters and a method giving a document's
 * JSON.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline
{
	public interface IRegistroOnlineCobranca : IProcessoOnlineComSimulacao
	{
		List<DocumentoCobranca> DocumentosDeCobranca { get; }
		IContaCorrenteCobranca ContaCorrenteCobranca { get; set; }
		bool GerarQrCodePix { get; set; }
		List<IParametroApi> ParametrosApi { get; set; }
		string VisualizarJson(DocumentoCobranca documento, EnumTipoProcessoWebService processoWebService);
	}
}
