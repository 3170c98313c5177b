using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.CNAB240
{
    /// <summary>
    /// Banco do Brasil payment layout in the 240-column standard, with Pix; its purposes and
    /// occurrence codes are the FEBRABAN ones.
    /// </summary>
    public class BancoBrasilPag240PixLayout : FebrabanCnab240Layout
    {
        public override string CodigoDoLayout => "001_PAG240PIX";
        public override string DescricaoDoLayout => "Banco do Brasil Pagamentos CNAB 240 com Pix";
        public override List<string> CodigosDeBanco => new List<string> { "001" };
    }
}
