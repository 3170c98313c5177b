/*
 * Holds one rejection reason as descriptive text.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau.SisPagV10.Retornos
{
    public class MotivoRejeicaoSisPagItauV10
    {
        public string descricao_motivo { get; set; }
    }
}
