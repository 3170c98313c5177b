using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Process-wide factory of billing return readers, keyed by layout code.
    /// </summary>
    public class LeitoresDeArquivosCobranca : ManipuladorDeArquivos<BaseLeitorDeArquivosCobranca>
    {
        private static LeitoresDeArquivosCobranca _leitoresDeArquivosCobranca;

        public static LeitoresDeArquivosCobranca ObtenhaInstancia()
        {
            return _leitoresDeArquivosCobranca ?? (_leitoresDeArquivosCobranca = new LeitoresDeArquivosCobranca());
        }
    }
}
