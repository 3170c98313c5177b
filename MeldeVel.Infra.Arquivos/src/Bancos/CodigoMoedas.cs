/*
 * Currency and index codes as integer constants numbered 1 to 15, each with its own name. The
 * class holds only constants, read as CodigoMoedas.Real and so on, with no instance needed.
 */
namespace MeldeVel.Infra.Arquivos.Bancos
{
    public class CodigoMoedas
    {
        public const int ReservadoparaUsoFuturo = 1;
        public const int DollarEua = 2;
        public const int DolarEuaTurismo = 3;
        public const int ITRD = 4;
        public const int IDTR = 5;
        public const int UFIRDiaria = 6;
        public const int UFIRMensal = 7;
        public const int FAJTR = 8;
        public const int Real = 9;
        public const int TR = 10;
        public const int IGPM = 11;
        public const int CDI = 12;
        public const int PercentualDoCDI = 13;
        public const int Euro = 14;
        public const int CubFinance = 15;
    }
}
