/*
 * Carries the receiving party's bank, ISPB, account, person type, document, name and key
 * identification as plain strings, and fields absent from the source stay null.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    public class RecebedorSisPagBbV10
    {
        public string banco { get; set; }
        public string ispb { get; set; }
        public string tipo_conta { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
        public string tipo_pessoa { get; set; }
        public string documento { get; set; }
        public string nome { get; set; }
        public string identificacao_chave { get; set; }
    }
}
