using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc
{
    /// <summary>
    /// Banco ABC (246) payment return layout in the 240-column standard, with Pix; its purposes and
    /// occurrence codes are the FEBRABAN ones.
    /// </summary>
    public class BancoAbcPag240Layout : FebrabanCnab240Layout
    {
        public override string CodigoDoLayout => "246_PAG240PIX";
        public override string DescricaoDoLayout => "Banco ABC Pagamentos CNAB 240 com Pix";
        public override List<string> CodigosDeBanco => new List<string> { "246" };
    }
}
