using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240
{
    /// <summary>
    /// HSBC (269) payment layout in the 240-column standard, with Pix; its purposes and occurrence
    /// codes are the FEBRABAN ones.
    /// </summary>
    public class Hsbc269Cnab240Layout : FebrabanCnab240Layout
    {
        public override string CodigoDoLayout => "269_PAG240";
        public override string DescricaoDoLayout => "HSBC Pagamentos CNAB 240";
        public override List<string> CodigosDeBanco => new List<string> { "269" };
    }
}
