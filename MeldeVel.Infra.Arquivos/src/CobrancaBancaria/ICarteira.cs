/*
 * A billing portfolio described by code, name and type strings.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public interface ICarteira
    {
        string Codigo { get; set; }
        string Nome { get; set; }
        string Tipo { get; set; }
    }
}
