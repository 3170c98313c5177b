/*
 * Bank-neutral DDA protest instruction codes.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores
{
    public enum EnumDdaCodigoProtestoGenerico
    {
        ProtestarDiasCorridos = 1,
        PeotestarDiaUtil = 2,
        NaoProtestar = 3,
        ProtestarFimFilamentarDiaUtil = 4,
        ProtestarFimFilamentarDiaCorrido = 5,
        /// <summary>
        /// Values skip 6 and 7, so casting those integers yields an unnamed value.
        /// </summary>
        NegativacaoSemProtesto = 8,
        CancelamentoProtestoAutomatico = 9
    }
}
