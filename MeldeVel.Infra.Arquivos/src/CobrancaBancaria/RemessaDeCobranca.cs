using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Process-wide factory of billing remittance generators, keyed by layout code.
    /// </summary>
    public class RemessaDeCobranca : ManipuladorDeArquivos<BaseGerarArquivoRemessaCobranca>
    {
        private static RemessaDeCobranca _remessaDeCobranca;

        public static RemessaDeCobranca ObtenhaInstancia()
        {
            return _remessaDeCobranca ?? (_remessaDeCobranca = new RemessaDeCobranca());
        }
    }
}
