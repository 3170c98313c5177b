/*
 * Carries the payer's account, person type, document and module fields as plain strings, and
 * nothing here validates or converts them.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class PagadorSisPagBbV10
    {
        public string tipo_conta { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
        public string tipo_pessoa { get; set; }
        public string documento { get; set; }
        public string modulo_sispag { get; set; }
    }
}
