/*
 * Shared factory of BaseRegistroOnlineCobranca handlers, created on first request. Building it
 * runs the base class's assembly scan, so that scan happens once for the shared instance.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline
{
    public class FabricaDeRegistroOnlineCobranca : ManipuladorRegistroOnlineCobranca<BaseRegistroOnlineCobranca>
    {
        static FabricaDeRegistroOnlineCobranca _fabricaRegistroOnlineOnlineCobranca;
        public static FabricaDeRegistroOnlineCobranca ObtenhaInstancia()
        {
            // The first call builds the instance and keeps it in the static field, and later calls
            // return that same object.
            return _fabricaRegistroOnlineOnlineCobranca
                ?? (_fabricaRegistroOnlineOnlineCobranca
                    = new FabricaDeRegistroOnlineCobranca());
        }
    }
}
