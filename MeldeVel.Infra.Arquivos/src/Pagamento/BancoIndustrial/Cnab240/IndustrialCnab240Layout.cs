using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240
{
    /// <summary>
    /// Banco Industrial payment layout in the 240-column standard; its purposes and occurrence
    /// codes are the FEBRABAN ones.
    /// </summary>
    public class IndustrialCnab240Layout : FebrabanCnab240Layout
    {
        public override string CodigoDoLayout => "604_CNAB240";
        public override string DescricaoDoLayout => "Banco Industrial Pagamentos CNAB 240";
        public override List<string> CodigosDeBanco => new List<string> { "604" };
    }
}
