using System.Xml.Serialization;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBradesco
{
    public partial class LancamentoExtratoBradesco
    {
    }
}
