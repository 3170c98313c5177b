/*
 * An image given by file name, height, width and byte content.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public interface IImagem
    {
        string Arquivo { get; set; } 
        int Altura { get; set; }
        int Largura { get; set; }
        byte[] Conteudo { get; set; }
    }
}
