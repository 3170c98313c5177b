namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// An image file with its bytes and, when printed, its size.
    /// </summary>
    public class Imagem : IImagem
    {
        public string Arquivo { get; set; }
        public int Altura { get; set; }
        public int Largura { get; set; }
        public byte[] Conteudo { get; set; }
    }
}
