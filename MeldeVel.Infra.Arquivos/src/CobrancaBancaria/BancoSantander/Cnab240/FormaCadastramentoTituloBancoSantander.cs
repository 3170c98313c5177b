/*
 * Holds two single-character string codes as constants: ComRegistro is "1", SemRegistro is "2".
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240
{
    public class FormaCadastramentoTituloBancoSantander
    {
        public const string ComRegistro = "1";

        public const string SemRegistro = "2";

        /// <summary>
        /// The constants are used through the class name, so instances carry no state.
        /// </summary>
        public FormaCadastramentoTituloBancoSantander()
        { }
    }
}
