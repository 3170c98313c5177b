/*
 * Reads the whole return file and checks the bank code in its header line. Only when that code
 * differs from "237" does it move the original to a .BKP backup and rewrite the file with the
 * corrected header, leaving every other line unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;
using System.IO;

namespace TortaRia.Infra.Cobranca.Antigo.ReturnsOfBank.Sifra
{
    // Corrige o código do banco no cabeçalho dos arquivos de retorno da Sifra, mantendo um backup do arquivo original
    class CorrecaoDoArquivoBancoCifra
    {
        internal void CorrigirBancoDoArquivoDeRetorno(string pFileName)
        {
            string[] vLinhas = File.ReadAllLines(pFileName);

            string vHeaderLine = vLinhas.FirstOrDefault();

            if (vHeaderLine == null)
                return;

            // Empty files and headers that are not exactly 400 characters long are left untouched,
            // and no backup is made.
            if (vHeaderLine.Length != 400)
                return;

            string vBancoInformado = vHeaderLine.Substring(76, 3);

            if (vBancoInformado == "237")
                return;


            vHeaderLine = vHeaderLine.InsertWithRemove(77, 79, "237");
           

            // All lines are already in memory, so moving the original away loses nothing. Any
            // earlier .BKP is deleted first, so only the latest original is kept; for example,
            // retorno.txt becomes retorno.txt.BKP before the new retorno.txt is written.
            CrieUmBackupDoArquivo(pFileName);

            List<string> vLinhasProcessadas = new List<string>()
            {
                vHeaderLine
            };

            vLinhasProcessadas.AddRange(vLinhas.Skip(1));

            File.WriteAllLines(pFileName, vLinhasProcessadas);
        }

        private static void CrieUmBackupDoArquivo(string pFileName)
        {
            string vFileBackUp = pFileName + ".BKP";

            if (File.Exists(vFileBackUp))
                File.Delete(vFileBackUp);

            File.Move(pFileName, vFileBackUp);
        }
    }
}
