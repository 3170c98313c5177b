using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBS2.Pag_Csv
{
    /// <summary>
    /// Banco BS2 payment layout in ";"-separated text, with Pix. Its purposes and return codes are
    /// taken as the FEBRABAN ones, the codes the transactions carry for every bank.
    /// </summary>
    public class BancoBs2PagCsvLayout : FebrabanCnab240Layout
    {
        public override string CodigoDoLayout => "218_PAGCSV";
        public override string DescricaoDoLayout => "BS2 Pagamentos CSV";
        public override List<string> CodigosDeBanco => new List<string> { "218" };
    }
}
