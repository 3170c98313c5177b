namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx
{
    public class CarteirasBancoVortxCob
    {
        /// <summary>
        /// Brasileira - Sem Registro
        /// </summary>
        public const string Simples = "21";
    }
}
