/*
 * Statement service code, kept as two-character text so the leading zero survives.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria
{
    public class TipoDeServicoDeExtrato
    {
        public const string ServicoZeroQuatro = "04";
    }
}
