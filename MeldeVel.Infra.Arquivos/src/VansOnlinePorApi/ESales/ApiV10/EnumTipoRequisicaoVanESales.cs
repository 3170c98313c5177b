/*
 * Request kinds for the ESales VAN API: list, upload, move to backup, download.
 */
namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.ESales.ApiV10
{
    public enum EnumTipoRequisicaoVanESales
    {
        ListaArquivos = 1,
        UploadDeArquivos = 2,
        MoverParaBackup = 3,
        DownloadDeArquivos = 4
    }
}
