/*
 * Builds a remittance file name by replacing placeholder tokens in a template with the current
 * date, the file and remittance sequence numbers, the remittance type and the current month.
 * ObternhaUmNomeValido rewrites TeamplateDoArquivo in place and returns it, reading
 * SequenciaDoArquivo, SequenciaDaRemessa and TipoDaRemessa, so those must be set before the call.
 * ObtenhaCaminhoDeArquivoQueNaoExiste then joins a name to a directory.
 */
using System;
using System.IO;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos
{
    /// <summary>
    ///     Representar o Nome definido para as OPs
    /// </summary>
    public class NomeDeArquivoDeRemessa
    {
        public NomeDeArquivoDeRemessa()
        {
            // Defaults to inclusion, so a {TipRem:} token yields INC unless the caller sets
            // another type.
            TipoDaRemessa = TipoDaOrdemDePagamentoEnum.InclusaoDePagamento;
        }

        public int SequenciaDoArquivo { get; set; }

        public int SequenciaDaRemessa { get; set; }

        public string TeamplateDoArquivo { get; set; }

        public TipoDaOrdemDePagamentoEnum TipoDaRemessa { get; set; }


        public string ObternhaUmNomeValido()
        {
            // A null template becomes empty, and the method returns an empty string. The result is
            // written back here, so a second call finds no tokens left to fill.
            TeamplateDoArquivo = TeamplateDoArquivo ?? string.Empty;

            int p, p2;

            // Taken once, so every {Date:} token in the name shows the same instant.
            DateTime data = DateTime.Now;

            // Repeats until no {Date:...} token remains, in any letter case. The text between the
            // colon and the next closing brace is used as a DateTime format string. A token with
            // no closing brace makes p2 -1, and Substring throws.
            while (TeamplateDoArquivo.IndexOf("{Date:", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                p = TeamplateDoArquivo.IndexOf("{Date:", StringComparison.OrdinalIgnoreCase);
                p2 = TeamplateDoArquivo.IndexOf("}", p, StringComparison.OrdinalIgnoreCase);
                var data_formatoStr = TeamplateDoArquivo.Substring(p + "{Date:".Length, p2 - (p + "{Date:".Length));
                var new_data = data.ToString(data_formatoStr);

                TeamplateDoArquivo = TeamplateDoArquivo.Remove(p, (p2 - p) + 1);
                TeamplateDoArquivo = TeamplateDoArquivo.Insert(p, new_data);
            }


            while (TeamplateDoArquivo.IndexOf("{SeqFile:", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                p = TeamplateDoArquivo.IndexOf("{SeqFile:", StringComparison.OrdinalIgnoreCase);
                p2 = TeamplateDoArquivo.IndexOf("}", p, StringComparison.OrdinalIgnoreCase);
                var data_formatoStr = TeamplateDoArquivo.Substring(p + "{SeqFile:".Length, p2 - (p + "{SeqFile:".Length));
                // The width is the format text with every N removed and converted to int. For
                // example, {SeqFile:N5} with SequenciaDoArquivo 42 gives 00042, and a longer
                // number is kept whole.
                var new_data = SequenciaDoArquivo.ToString().PadLeft((data_formatoStr).Replace("N", "").To<int>(), '0');

                TeamplateDoArquivo = TeamplateDoArquivo.Remove(p, (p2 - p) + 1);
                TeamplateDoArquivo = TeamplateDoArquivo.Insert(p, new_data);
            }

            // Contains is case-sensitive here, and only the first {SeqRem:} token is replaced.
            if (TeamplateDoArquivo.Contains("{SeqRem:"))
            {
                p = TeamplateDoArquivo.IndexOf("{SeqRem:", StringComparison.Ordinal);
                p2 = TeamplateDoArquivo.IndexOf("}", p, StringComparison.Ordinal);
                var data_formatoStr = TeamplateDoArquivo.Substring(p + "{SeqRem:".Length, p2 - (p + "{SeqRem:".Length));
                var new_data = SequenciaDaRemessa.ToString().PadLeft((data_formatoStr).Replace("N", "").To<int>(), '0');

                TeamplateDoArquivo = TeamplateDoArquivo.Remove(p, (p2 - p) + 1);
                TeamplateDoArquivo = TeamplateDoArquivo.Insert(p, new_data);
            }

            if (TeamplateDoArquivo.Contains("{TipRem:"))
            {
                p = TeamplateDoArquivo.IndexOf("{TipRem:", StringComparison.OrdinalIgnoreCase);
                p2 = TeamplateDoArquivo.IndexOf("}", p, StringComparison.OrdinalIgnoreCase);
                // The text after the colon is ignored. Only ExclusaoDePagamento gives EXC, and
                // every other type gives INC.
                var new_data = TipoDaRemessa == TipoDaOrdemDePagamentoEnum.ExclusaoDePagamento ? "EXC" : "INC";

                TeamplateDoArquivo = TeamplateDoArquivo.Remove(p, (p2 - p) + 1);
                TeamplateDoArquivo = TeamplateDoArquivo.Insert(p, new_data);
            }
            if (TeamplateDoArquivo.Contains("{MesRem:"))
            {
                p = TeamplateDoArquivo.IndexOf("{MesRem:", StringComparison.Ordinal);
                p2 = TeamplateDoArquivo.IndexOf("}", p, StringComparison.Ordinal);
                
                var mes = DateTime.Today.ToString("MM").To<int>();

                string new_data;
                // Keeps the month to one character: 1 to 9 stay as digits, and 10, 11 and 12
                // become O, N and D.
                switch (mes)
                {
                    case 10:
                        new_data = "O";
                        break;
                    case 11:
                        new_data = "N";
                        break;
                    case 12:
                        new_data = "D";
                        break;
                    default:
                        new_data = mes.ToString();
                        break;
                }

                TeamplateDoArquivo = TeamplateDoArquivo.Remove(p, (p2 - p) + 1);
                TeamplateDoArquivo = TeamplateDoArquivo.Insert(p, new_data);
            }

            return TeamplateDoArquivo;

        }

        /// <summary>
        /// Joins the directory with the name returned by RemovaEspacos. The file system is not
        /// consulted here.
        /// </summary>
        public string ObtenhaCaminhoDeArquivoQueNaoExiste(string diretorioDeGeracao, string nomeDoArquivoDaOrdem)
        {
            string arquivoComCaminho = Path.Combine(diretorioDeGeracao, nomeDoArquivoDaOrdem.RemovaEspacos());
            return arquivoComCaminho;
        }
    }
}
