/*
 * Moves archive content between records and disk. CreateFile or CreateFileIfNotExists writes an
 * Archive's bytes into a folder only when the file is missing, was just removed, or has a creation
 * time that differs from FileDate. It then saves the new creation time to the record.
 * LoadFileByPath builds an unsaved Archive from a file, and RemoveIfExists deletes a record by
 * key.
 */
using System;
using System.Globalization;
using System.IO;
using TortaRia.Infra.Cobranca.Antigo.Common;
using Nampula.Framework;

namespace TortaRia.Infra.Cobranca.Antigo.Archives
{
    public class ArchiveService
    {
        public static string CreateFile(ref Archive pFile, string pPath, bool pRemove, bool IdOnCreateFile = true)
        {
            ArchiveService service = new ArchiveService();
            return service.CreateFileIfNotExists(ref pFile, pPath, pRemove, IdOnCreateFile);
        }

        public string CreateFileIfNotExists(ref Archive pFile, string pPath, bool pRemove, bool IdOnCreateFile = true)
        {
            try
            {
                // The ?? operator binds tighter than ?:, so it only applies without the ID prefix;
                // with the prefix, ID 7 and "a.pdf" give "7_a.pdf".
                var fileName = IdOnCreateFile ? $"{pFile.ID}_{pFile.FileName}" : pFile.FileName ?? "";
                var pathFile = Path.Combine(pPath, fileName);

                FileInfo fileInfo = new FileInfo(pathFile);

                if (pRemove && fileInfo.Exists)
                {
                    File.Delete(pathFile);
                }

                // Re-created so that Exists reflects the delete instead of the state cached by the
                // earlier FileInfo.
                fileInfo = new FileInfo(pathFile);

                // The times are compared as invariant-culture text, which stops at whole seconds,
                // so sub-second differences don't force a rewrite.
                var diffDate = fileInfo.CreationTime.ToString(CultureInfo.InvariantCulture) != pFile.FileDate.ToString(CultureInfo.InvariantCulture);

                var fileWrite = (!fileInfo.Exists | diffDate);
                if (!fileWrite) return pathFile;

                File.WriteAllBytes(pathFile, pFile.File.ToArray());
                fileInfo = new FileInfo(pathFile);
                // Saving the fresh creation time lets the next call see matching dates and skip
                // the write.
                pFile.FileDate = fileInfo.CreationTime;
                pFile.Update();
                pFile.WasUpdated = true;

                return pathFile;
            }
            finally
            {
                GC.Collect(); //confirmar a coleta do lixo
                GC.WaitForFullGCApproach(1000);
            }
        }

        public static Archive LoadFileByPath(string pPathFileName)
        {
            if (File.Exists(pPathFileName) == false) throw new Exception(ConvertExtentions.Fmt("Arquivo não existe [{0}]", pPathFileName));

            Archive file = DbMeldeVel.CreateObject<Archive>();

            var fileInfo = new FileInfo(pPathFileName);
            file.FileDate = fileInfo.CreationTime;
            // Extension keeps the leading dot, e.g. ".pdf".
            file.FileType = fileInfo.Extension;
            file.FileName = fileInfo.Name;
            file.File = new MemoryStream(File.ReadAllBytes(pPathFileName));
            return file;
        }

        public static void RemoveIfExists(int archiveLogoId)
        {
            var logo = DbMeldeVel.GetByKey<Archive>(archiveLogoId);

            if (logo == null) return;
            logo.Remove();
        }
    }
}
