/*
 * A StringWriter that reports UTF-8 instead of its default UTF-16, so writers that read its
 * Encoding see UTF-8.
 */
using System.IO;
using System.Text;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Finnet.ApiV10
{
    public class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
