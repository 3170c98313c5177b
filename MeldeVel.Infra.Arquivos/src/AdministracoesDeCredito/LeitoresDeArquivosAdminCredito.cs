using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    /// <summary>
    /// Process-wide factory of credit-bureau return readers, keyed by layout code.
    /// </summary>
    public class LeitoresDeArquivosAdminCredito : ManipuladorDeArquivos<BaseLeitorDeArquivosAdminCredito>
    {
        private static LeitoresDeArquivosAdminCredito _leitoresDeArquivosAdminCredito;

        public static LeitoresDeArquivosAdminCredito ObtenhaInstancia()
        {
            return _leitoresDeArquivosAdminCredito ?? (_leitoresDeArquivosAdminCredito = new LeitoresDeArquivosAdminCredito());
        }
    }
}
