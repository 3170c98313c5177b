/*
 * Nexxera request kinds, with separate members to request and to perform downloads and uploads.
 */
namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Nexxera.SkylineV10
{
    public enum EnumTipoRequisicaoVanNexxera
    {
        ListaArquivos = 1,
        SolicitarDownloads = 2,
        RealizarDownloads = 3,
        SolicitarUpload = 4,
        RealizarUpload = 5,
        RedisponibilizarDownload = 6
    }
}
