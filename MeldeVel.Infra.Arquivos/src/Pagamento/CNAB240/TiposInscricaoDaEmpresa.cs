/*
 * Integer codes for the registration type of a company or contributor by CPF, CNPJ or CEI.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.CNAB240
{
    public class TiposInscricaoDaEmpresa
    {
        public const int CPF = 1;
        public const int CNPJ = 2;
        public const int CEI = 4;

        /// <summary>
        /// The contributor codes swap the pair: CPFContrinuinte is 2, the value CNPJ has.
        /// </summary>
        public const int CPFContrinuinte = 2;
        public const int CNPJContribuinte = 1;
    }
}
