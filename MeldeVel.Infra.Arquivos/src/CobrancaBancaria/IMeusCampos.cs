
/*
 * A custom field pairing a name with an untyped object value.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public interface IMeusCampos
    {
        string Nome { get; set; }
        object Valor { get; set; }
    }
}
