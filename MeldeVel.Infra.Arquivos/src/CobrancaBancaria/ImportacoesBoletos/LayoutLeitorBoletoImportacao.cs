using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// The slips read from an import file (CSV, one RegistroBoletoImportacaoCsv a line) and the
    /// name of that file.
    /// </summary>
    public class LayoutLeitorBoletoImportacao : ILayoutLeitorBoletoImportacao
    {
        public string NomeAquivo { get; set; }
        public List<BoletoCobracaImportacao> BoletosImportacao { get; } = new List<BoletoCobracaImportacao>();

        public void LeiaArquivoCsv(string nomeELocalDoArquivo, Action<int, int, string> progresso = null)
        {
            BoletosImportacao.Clear();
            new LeitorDeArquivosBoletoImportacaoCsv { LayoutLeitorBoletoImportacao = this }
                .LeiaArquivo(nomeELocalDoArquivo, progresso);
        }
    }
}
