using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    /// <summary>
    /// Process-wide factory of credit-bureau remittance generators, keyed by layout code.
    /// </summary>
    public class RemessaDeAdminCredito : ManipuladorDeArquivos<BaseGerarArquivoRemessaAdminCredito>
    {
        private static RemessaDeAdminCredito _remessaDeAdminCredito;

        public static RemessaDeAdminCredito ObtenhaInstancia()
        {
            return _remessaDeAdminCredito ?? (_remessaDeAdminCredito = new RemessaDeAdminCredito());
        }
    }
}
