using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs
{
    /// <summary>
    /// A DDA return file: the layout it is read with, its name and date, and the bills read from
    /// it.
    /// </summary>
    public class DdaArquivo
    {
        public DdaArquivo()
        {
            ListaDdaTransacao = new List<DdaTransacao>();
        }

        /// <summary>
        /// Layout code, as CodigoDoLayout of the DDA layout that reads the file.
        /// </summary>
        public string LayoutDePagamento { get; set; }
        public string NomeArquivo { get; set; }
        public DateTime DataDoArquivo { get; set; }
        public List<DdaTransacao> ListaDdaTransacao { get; set; }

        /// <summary>
        /// Reads the file with the reader of the declared layout, which fills this object.
        /// </summary>
        public void LeiaArquivoDeDda(string nomeELocalDoArquivo)
        {
            var layoutDeclarado = new LayoutsDePagamento().ObterTodosOsLayouts()
                .FirstOrDefault(x => x.CodigoDoLayout == LayoutDePagamento);

            var leitor = FabricaDeLeitoresDeArquivosDeDda.ObtenhaInstancia().CrieManipuladorDeArquivo(layoutDeclarado);
            leitor.DdaArquivo = this;
            NomeArquivo = Path.GetFileName(nomeELocalDoArquivo);
            leitor.LeiaArquivo(nomeELocalDoArquivo);
        }
    }
}
