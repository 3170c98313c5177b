/*
 * Returns paths to billing images, one variant extracting custom images for a file id first.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens
{
	public interface ITodasAsImagensCobranca
	{
		string ObterCaminhoDasImagens();
		string ExtrairImagensCustomizadasERetornarCaminho(int arquivoId);
	}
}
