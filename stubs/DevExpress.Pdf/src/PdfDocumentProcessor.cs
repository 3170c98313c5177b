// Stand-in for DevExpress.Pdf (not served here): the document processor, handed on to PDFsharp. It
// builds one document from the pages of others, loads and saves it, encrypted when asked.
using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace DevExpress.Pdf
{
    public class PdfDocumentProcessor : IDisposable
    {
        private PdfDocument _documento;

        public void CreateEmptyDocument() => _documento = new PdfDocument();

        /// <summary>
        /// The file is written when the document is saved to it.
        /// </summary>
        public void CreateEmptyDocument(string fileName) => CreateEmptyDocument();

        public void AppendDocument(string fileName)
        {
            using (var arquivo = File.OpenRead(fileName))
                AppendDocument(arquivo);
        }

        /// <summary>
        /// Adds every page of the given PDF, read from its start, after the pages already there.
        /// </summary>
        public void AppendDocument(Stream stream)
        {
            if (stream.CanSeek) stream.Position = 0;
            using (var origem = PdfReader.Open(stream, PdfDocumentOpenMode.Import))
            {
                foreach (var pagina in origem.Pages)
                    _documento.AddPage(pagina);
            }
        }

        public void LoadDocument(string fileName)
        {
            CloseDocument();
            _documento = PdfReader.Open(fileName, PdfDocumentOpenMode.Modify);
        }

        public void SaveDocument(string fileName) => _documento.Save(fileName);

        public void SaveDocument(string fileName, PdfSaveOptions options, bool detach)
        {
            var criptografia = options?.EncryptionOptions;
            if (criptografia != null)
            {
                var seguranca = _documento.SecuritySettings;
                seguranca.OwnerPassword = criptografia.OwnerPasswordString;
                seguranca.UserPassword = criptografia.UserPasswordString;
                seguranca.PermitPrint = criptografia.PrintingPermissions == PdfDocumentPrintingPermissions.Allowed;
                seguranca.PermitExtractContent = criptografia.DataExtractionPermissions == PdfDocumentDataExtractionPermissions.Allowed;
                seguranca.PermitModifyDocument = criptografia.ModificationPermissions == PdfDocumentModificationPermissions.Allowed;
                seguranca.PermitAssembleDocument = criptografia.ModificationPermissions != PdfDocumentModificationPermissions.NotAllowed;
                seguranca.PermitAnnotations = criptografia.InteractivityPermissions == PdfDocumentInteractivityPermissions.Allowed;
                // AES128 is the one algorithm asked for.
                _documento.SecurityHandler.SetEncryptionToV4UsingAES();
            }
            _documento.Save(fileName);
            if (detach) CloseDocument();
        }

        public void CloseDocument()
        {
            _documento?.Close();
            _documento = null;
        }

        public void Dispose() => CloseDocument();
    }
}
