/*
 * Named value of an occurrence, held as a number, as text, or both.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public class DadoOcorrencia
    {
        public string Nome { get; set; }
        public decimal ValorNumerico { get; set; }
        public string ValorTexto { get; set; }
    }
}
