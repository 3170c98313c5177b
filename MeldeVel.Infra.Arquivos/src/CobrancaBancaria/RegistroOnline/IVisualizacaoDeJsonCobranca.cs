/*
 * Builds the object shown as the body for a charge document.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline
{
	public interface IVisualizacaoDeJsonCobranca
	{
		object ObterCorpoParaVisualizacao(DocumentoCobranca documento);
	}
}
