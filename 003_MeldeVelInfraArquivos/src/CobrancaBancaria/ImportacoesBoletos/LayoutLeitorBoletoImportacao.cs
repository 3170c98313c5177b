using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// The slips read from one import CSV and the name of its file. Each read starts from an empty
    /// list.
    /// </summary>
    public class LayoutLeitorBoletoImportacao : ILayoutLeitorBoletoImportacao
    {
        public string NomeAquivo { get; set; }

        public List<BoletoCobracaImportacao> BoletosImportacao { get; } = new List<BoletoCobracaImportacao>();

        public void LeiaArquivoCsv(string nomeELocalDoArquivo, Action<int, int, string> progresso = null)
        {
            BoletosImportacao.Clear();
            NomeAquivo = null;

            var leitor = new LeitorDeArquivoCsvBoletoImportacao { LayoutLeitorBoletoImportacao = this };
            leitor.LeiaArquivo(nomeELocalDoArquivo, progresso);
        }
    }
}
