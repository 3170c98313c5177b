using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240
{
    /// <summary>
    /// Banco ASA payment layout in the 240-column standard, with Pix; its purposes and occurrence
    /// codes are the FEBRABAN ones.
    /// </summary>
    public class BancoAsaPag240Layout : FebrabanCnab240Layout
    {
        public override string CodigoDoLayout => "594_PAG240";
        public override string DescricaoDoLayout => "Banco ASA Pagamentos CNAB 240";
        public override List<string> CodigosDeBanco => new List<string> { "594" };
    }
}
