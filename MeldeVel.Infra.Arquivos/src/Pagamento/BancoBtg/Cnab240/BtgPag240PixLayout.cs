using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBtg.Cnab240
{
    /// <summary>
    /// BTG payment layout in the 240-column standard, with Pix; its purposes and occurrence codes
    /// are the FEBRABAN ones.
    /// </summary>
    public class BtgPag240PixLayout : FebrabanCnab240Layout
    {
        public override string CodigoDoLayout => "208_PAG240PIX";
        public override string DescricaoDoLayout => "BTG Pagamentos CNAB 240 com Pix";
        public override List<string> CodigosDeBanco => new List<string> { "208" };
    }
}
