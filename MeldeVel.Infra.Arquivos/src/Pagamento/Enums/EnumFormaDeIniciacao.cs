/*
 * Pix initiation by one of four key types or by bank details, numbered 1 to 5, no zero.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumFormaDeIniciacao
    {
        ChavePixtipoTelefone = 1,
        ChavePixtipoEmail = 2,
        ChavePixtipoCpfCnpj = 3,
        ChavePixAleatoria = 4,
        DadosBancarios = 5
    }
}
