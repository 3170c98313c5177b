using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240;

namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240
{
    /// <summary>
    /// Sicoob payment layout in the 240-column standard, with Pix; its purposes and occurrence
    /// codes are the FEBRABAN ones.
    /// </summary>
    public class SicoobCnab240Layout : FebrabanCnab240Layout
    {
        public override string CodigoDoLayout => "756_CNAB240";
        public override string DescricaoDoLayout => "Sicoob Pagamentos CNAB 240";
        public override List<string> CodigosDeBanco => new List<string> { "756" };
    }
}
