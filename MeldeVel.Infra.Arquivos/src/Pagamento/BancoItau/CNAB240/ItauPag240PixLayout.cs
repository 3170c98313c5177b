using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240
{
    /// <summary>
    /// Itaú SISPAG payment layout in the 240-column standard, with Pix; its purposes and occurrence
    /// codes are the FEBRABAN ones.
    /// </summary>
    public class ItauPag240PixLayout : FebrabanCnab240Layout
    {
        public override string CodigoDoLayout => "341_PAG240PIX";
        public override string DescricaoDoLayout => "Itaú SISPAG CNAB 240 com Pix";
        public override List<string> CodigosDeBanco => new List<string> { "341" };
    }
}
