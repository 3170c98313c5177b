// Stand-in for FastReport.Export (the report renderer is not served here): writes a prepared
// report to a stream or a file.
using System.IO;

namespace FastReport.Export
{
    public abstract class ExportBase
    {
        public void Export(Report report, string fileName)
        {
            using (var arquivo = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                Export(report, arquivo);
        }

        public void Export(Report report, Stream stream)
        {
            var bytes = Escreva(report);
            stream.Write(bytes, 0, bytes.Length);
        }

        protected abstract byte[] Escreva(Report report);
    }
}
