namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Custom field given by name, with a value of any type, printed on the slip.
    /// </summary>
    public class MeusCampos : IMeusCampos
    {
        public string Nome { get; set; }
        public object Valor { get; set; }
    }
}
