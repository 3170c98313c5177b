/*
 * Builds the on-disk path for a bill of exchange's rendered PDF stream, writes the stream's bytes
 * there and returns the path. Both public methods go through FormatPdfFileName, which picks the
 * base folder and fills the company's file-name template from the bill's fields. It can also nest
 * the file in contract and year/month/day folders, creating each folder on the way. The
 * billing-report variant then adds a prefix to the file name. The write is skipped when
 * VerificaSeOArquivoExisteESaoIguais returns true for the target path, so a repeat call for the
 * same bill only returns the path.
 */
using TortaRia.Infra.Cobranca.Antigo.BillOfExchanges;
using TortaRia.Infra.Cobranca.Antigo.Companies;
using TortaRia.Infra.Cobranca.Antigo.ContractsBanks;
using TortaRia.Infra.Cobranca.Antigo.Servico.Extensions;
using System.Collections.Generic;
using System.IO;

namespace TortaRia.Infra.Cobranca.Antigo.Print
{
    public static class BoeStreamExtensions
    {
        public static string GetPdfNameByBoe(this KeyValuePair<BillOfExchange, MemoryStream> boeWithStream, CompanyLocal companyLocal)
        {
            var filePath = FormatPdfFileName(boeWithStream, companyLocal);

            // Bytes are written only when the check on the stream and the target path returns
            // false; otherwise the existing file is left alone and its path is returned.
            if(!boeWithStream.Value.VerificaSeOArquivoExisteESaoIguais(filePath))
                File.WriteAllBytes(filePath, boeWithStream.Value.ToArray());

            return filePath;
        }

        public static string ObterNomeDoPdfParaRelatorioFaturamento(this KeyValuePair<BillOfExchange, MemoryStream> boeWithStream, CompanyLocal companyLocal,string nomeDoRelatorio)
        {
            var filePath = FormatPdfFileName(boeWithStream, companyLocal);
            var fileName = Path.GetFileName(filePath);

            // A null report name falls back to "RelatorioDeFatura", so a base name X becomes
            // RelatorioDeFatura_X.
            nomeDoRelatorio ??= "RelatorioDeFatura";

            var nomeDoArquivoENomeDoRelatorio = nomeDoRelatorio + "_" + fileName;
            // Swaps the bare file name for the prefixed one inside the full path, keeping the
            // folder chosen by FormatPdfFileName.
            filePath = filePath.Replace(fileName ?? "", nomeDoArquivoENomeDoRelatorio);

            if (!boeWithStream.Value.VerificaSeOArquivoExisteESaoIguais(filePath))
                File.WriteAllBytes(filePath, boeWithStream.Value.ToArray());
            
            return filePath;
        }

        private static string FormatPdfFileName(KeyValuePair<BillOfExchange, MemoryStream> boeWithStream, CompanyLocal companyLocal)
        {
            // Runs before the SaveBoeInPath check, so the configured folder is created even when
            // the file ends up in the temp path; a null or empty path is skipped.
            CreateDirectoryIfNotExists(companyLocal.PathToSaveBoe);

            var filePath = companyLocal.SaveBoeInPath ? companyLocal.PathToSaveBoe : Path.GetTempPath();
            var fieldsBoe = new StringBoeFields().GetBoeFielsValue(boeWithStream.Key, companyLocal);
            // Slashes and ampersands are stripped from the filled template so the result stays a
            // single file name with no extra path separators.
            var fileName = new StringTemplate(fieldsBoe, companyLocal.BoeFileName).GetString()
                .Replace("/", "")
                .Replace("&", "");

            // With SaveBoeInPath off, the file goes straight into the temp folder and the organize
            // flags are ignored; with it on and both flags off, the file goes into PathToSaveBoe
            // itself.
            if (companyLocal.SaveBoeInPath)
            {
                if (companyLocal.OrganizeDirectorysByDate && !companyLocal.OrganizeDirectoryByContract)
                {
                    filePath = GetFileNameWithDateFormat(boeWithStream, filePath);
                }
                else if (!companyLocal.OrganizeDirectorysByDate && companyLocal.OrganizeDirectoryByContract)
                {
                    filePath = GetFileNameWithContract(boeWithStream, filePath);
                }
                else if (companyLocal.OrganizeDirectorysByDate && companyLocal.OrganizeDirectoryByContract)
                {
                    // With both flags on, the contract folder comes first and year, month and day
                    // go under it, giving PathToSaveBoe\<contract>\yyyy\MM\dd\<name>.
                    var contractFilePath = GetFileNameWithContract(boeWithStream, filePath);

                    var ano = boeWithStream.Key.DateCreate.ToString("yyyy");
                    var mes = boeWithStream.Key.DateCreate.ToString("MM");
                    var dia = boeWithStream.Key.DateCreate.ToString("dd");

                    filePath = Path.Combine(contractFilePath, ano, mes, dia);
                    CreateDirectoryIfNotExists(filePath);
                }
            }

            return Path.Combine(filePath, fileName);
        }

        /// <summary>
        /// Nests under the year, then the month, then the day of DateCreate, with two-digit month
        /// and day, and creates the deepest folder.
        /// </summary>
        private static string GetFileNameWithDateFormat(KeyValuePair<BillOfExchange, MemoryStream> boeWithStream, string filePath)
        {
            var year = boeWithStream.Key.DateCreate.ToString("yyyy");
            var mounth = boeWithStream.Key.DateCreate.ToString("MM");
            var day = boeWithStream.Key.DateCreate.ToString("dd");

            var filePathWithMonth = Path.Combine(filePath, year);
            filePathWithMonth = Path.Combine(filePathWithMonth, mounth);

            filePath = Path.Combine(filePathWithMonth, day);
            CreateDirectoryIfNotExists(filePath);

            return filePath;
        }

        /// <summary>
        /// The folder name is the ContractBank value's ToString text.
        /// </summary>
        private static string GetFileNameWithContract(KeyValuePair<BillOfExchange, MemoryStream> boeWithStream, string filePath)
        {
            var contract = boeWithStream.Key.ContractBank;

            filePath = Path.Combine(filePath, contract.ToString());
            CreateDirectoryIfNotExists(filePath);

            return filePath;
        }

        private static void CreateDirectoryIfNotExists(string pathToSaveBoe)
        {
            if (string.IsNullOrEmpty(pathToSaveBoe)) return;

            if (!Directory.Exists(pathToSaveBoe))
                Directory.CreateDirectory(pathToSaveBoe);
        }
    }
}
