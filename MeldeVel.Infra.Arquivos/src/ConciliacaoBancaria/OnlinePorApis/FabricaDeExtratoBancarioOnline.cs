/*
 * Lazily creates one shared factory. The base constructor scans the assembly on first use, so that
 * cost is paid only once.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis
{
   public class FabricaDeExtratoBancarioOnline : ManipuladorExtratoBancarioOnline<BaseExtratoBancarioOnline>
    {
        private static FabricaDeExtratoBancarioOnline _fabricaExtratoBancarioOnline;

        public static FabricaDeExtratoBancarioOnline ObtenhaInstancia()
        {
            return _fabricaExtratoBancarioOnline ?? (_fabricaExtratoBancarioOnline = new FabricaDeExtratoBancarioOnline());
        }
    }
}
